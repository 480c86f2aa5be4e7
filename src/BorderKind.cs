/// <summary>
/// Border drawn around a SeparatorLine.
/// </summary>
internal enum BorderKind
{
    None = 0
}
