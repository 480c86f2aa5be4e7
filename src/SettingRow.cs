/// <summary>
/// A row of the Settings report as uploaded; its fields come with the report.
/// </summary>
internal sealed class SettingRow
{
}
