/// <summary>
/// Kind of the report controller's state.
/// </summary>
internal enum ReportStateKind
{
    None = 0
}
