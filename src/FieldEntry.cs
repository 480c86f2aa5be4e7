/// <summary>
/// A column name with the value to write into it.
/// </summary>
public sealed class FieldEntry
{
    public readonly string Name;
    public readonly FieldValue Value;

    public FieldEntry(string name, FieldValue value)
    {
        Name = name;
        Value = value;
    }
}
