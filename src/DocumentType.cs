/// <summary>
/// Kind of document that the report controller holds.
/// </summary>
internal enum DocumentType
{
    None = 0
}
