/// <summary>
/// The value that the engine gives back for ReadValue: the text last written to it.
/// </summary>
public sealed class ValueResult
{
    public readonly string Text;

    public ValueResult(string text)
    {
        Text = text;
    }
}
