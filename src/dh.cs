/// <summary>
/// Kind of document that the report controller holds.
/// </summary>
internal enum dh
{
    None = 0
}
