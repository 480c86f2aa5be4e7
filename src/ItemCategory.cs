/// <summary>
/// Category of one line of a period: the two fixed lines, or an amount or percent line.
/// </summary>
internal enum ItemCategory
{
    None = 0,
    Primary = 1,
    Secondary = 2,
    Amount = 3,
    Percent = 4
}
