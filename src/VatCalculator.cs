/*
 * Converts a price between net, VAT and gross forms at a percentage rate. CalculateAmounts first
 * derives a rate coefficient. It then fills net, VAT and gross from the input price by its
 * VatType, rounding one component and deriving the other by subtraction. Finally it returns the
 * component named by the requested VatType, and ConvertAmount fixes rounding at two decimal
 * places.
 */
using System;

internal static class VatCalculator
{
    #region Radek

    public static decimal ConvertAmount(decimal decCena, VatType enum_typCeny, decimal decSazDPH, VatType enum_zadCeny, bool isCelni)
    {
        // decimal
        return CalculateAmounts(decCena, enum_typCeny, decSazDPH, enum_zadCeny, 2, isCelni);
    }

    public static decimal CalculateAmounts(decimal decCena, VatType enum_typCeny, decimal decSazDPH, VatType enum_zadCeny, int intDecCount, bool isCelni)
    {

        // prom.
        decimal decResult = 0;

        decimal dCenaBezDPH = 0;
        decimal dDPH = 0;
        decimal dCenaSDPH = 0;

        decimal dLokSazDPH = 0;

        // For a gross price outside customs, the coefficient is rate/(rate+100) rounded to four
        // places; for example, 21 gives 0.17355… → 0.1736. Otherwise it is rate/100, such as 0.21.
        // A rate of -100 on the first branch divides by zero.
        if (enum_typCeny == VatType.WithVat && !isCelni)
        {
            // koeficient DPH z ceny s DPH
            dLokSazDPH = decSazDPH / (decSazDPH + 100);
            dLokSazDPH = Math.Round(dLokSazDPH, 4, MidpointRounding.AwayFromZero);
        }
        else
            dLokSazDPH = decSazDPH / 100;

        switch (enum_typCeny)
        {
            case VatType.WithoutVat:

                dCenaBezDPH = decCena;

                // Net 100 at a rate of 21 gives VAT 21.00 and gross 121.00.
                dDPH = Math.Round(decCena * dLokSazDPH, intDecCount, MidpointRounding.AwayFromZero);

                // BezDPH + dDPH
                dCenaSDPH = dCenaBezDPH + dDPH;

                break;

            case VatType.VatOnly:

                // Only VAT is known, so requesting net or gross returns 0.
                dDPH = decCena;

                break;

            case VatType.JenZaklad:

                dCenaBezDPH = decCena;

                dDPH = 0;

                dCenaSDPH = decCena;

                break;

            case VatType.SDPH_Old:
            case VatType.WithVat:

                if (enum_typCeny == VatType.WithVat && isCelni == false)
                {
                    dCenaSDPH = decCena;

                    // Gross 121 with coefficient 0.1736 gives VAT 21.0056 → 21.01 and net 99.99,
                    // because the coefficient was already rounded.
                    dDPH = Math.Round(decCena * dLokSazDPH, intDecCount, MidpointRounding.AwayFromZero);

                    // dCenaSDPH - dDPH
                    dCenaBezDPH = dCenaSDPH - dDPH;
                }
                else
                {
                    dCenaSDPH = decCena;

                    // For customs or SDPH_Old, 121 / 1.21 gives net 100.00, and VAT is 21.00 by
                    // subtraction.
                    dCenaBezDPH = Math.Round(decCena / (dLokSazDPH + 1), intDecCount, MidpointRounding.AwayFromZero);

                    // dCenaSDPH - dCenaBezDPH
                    dDPH = dCenaSDPH - dCenaBezDPH;
                }

                break;
        }

        // An unlisted input or output type leaves the result at 0.
        switch (enum_zadCeny)
        {
            case VatType.WithoutVat:
            case VatType.JenZaklad:

                decResult = dCenaBezDPH;
                break;

            case VatType.VatOnly:

                decResult = dDPH;
                break;

            case VatType.SDPH_Old:
            case VatType.WithVat:

                decResult = dCenaSDPH;
                break;
        }

        return decResult;
    }

    #endregion

    #region GetVatTypeName

    public static string GetVatTypeName(VatType enum_typCeny)
    {
        switch (enum_typCeny)
        {
            case VatType.WithoutVat:

                return StringResources.acq(-798631692);

            case VatType.VatOnly:

                return StringResources.acq(-798631710);

            case VatType.JenZaklad:

                return StringResources.acq(-798631664);

            case VatType.SDPH_Old:
            case VatType.WithVat:

                return StringResources.acq(-798631679);

        }

        // Values outside the handled cases return an empty string.
        return string.Empty;
    }

    #endregion
}
