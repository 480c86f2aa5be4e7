/// <summary>
/// Kind of a dated period, mapped from the stored codes 0, 1 and 2.
/// </summary>
internal enum PeriodKind
{
    None = 0,
    Regular = 1,
    Special = 2
}
