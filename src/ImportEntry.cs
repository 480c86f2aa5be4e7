/// <summary>
/// A row of the Import report as uploaded; its fields come with the report.
/// </summary>
internal sealed class ImportEntry
{
}
