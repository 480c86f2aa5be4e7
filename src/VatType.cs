/// <summary>
/// Five price tax kinds, 0 to 4, cast from read price-type numbers.
/// </summary>
internal enum VatType
{
    WithoutVat = 0,
    SDPH_Old = 1,
    VatOnly = 2,
    JenZaklad = 3,
    WithVat = 4
}
