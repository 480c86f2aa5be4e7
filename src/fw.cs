/// <summary>
/// Kind of the report controller's state.
/// </summary>
internal enum fw
{
    None = 0
}
