/// <summary>
/// Flat style of a SeparatorLine.
/// </summary>
internal enum FlatKind
{
    None = 0
}
