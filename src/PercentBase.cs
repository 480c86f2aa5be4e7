/// <summary>
/// The amount that a profit percentage is taken of.
/// </summary>
internal enum PercentBase
{
    Costs = 0,
    Revenues = 1
}
