/// <summary>
/// Wraps one string in a readonly field set by the constructor; null is kept as given.
/// </summary>
public sealed class TextValue
{
	public readonly string Text;

	public TextValue(string text)
	{
		Text = text;
	}
}
