/// <summary>
/// Type code of a period as the engine sends it in one byte.
/// </summary>
public enum FieldDefinition : byte
{
    None = 0
}
