/// <summary>
/// Three account kinds with the explicit values 0, 1 and 2.
/// </summary>
internal enum AccountKind
{
    Nakladovy = 0,
    Revenue = 1,
    HospodarskyVysledek = 2
}
