/// <summary>
/// Level of a parent row in the profit report. Account rows themselves are type 0, so every
/// parent level is above 0.
/// </summary>
internal enum GroupByCinnostTyp
{
    Total = 1,
    Group = 2,
    Account = 3
}
