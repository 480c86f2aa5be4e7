/*
 * Tests helpers that run without the engine: the VAT calculator's split of a price into net, VAT
 * and gross for each price type, and encryption of text and files that reads back to the input. It
 * also checks that XTEA combined with gzip round-trips, and runs lookups in two list types. Each
 * test builds its own inputs and touches only a temporary file.
 */
using System;
using System.IO;
using Xunit;

public class CalculationTests
{
    /// <summary>
    /// Each row gives a price type, a price and a customs flag, then the expected net, VAT and
    /// gross at a 21% rate. For a gross price of 121, the row without the flag expects 99.99 and
    /// 21.01, while the row with it expects 100 and 21.
    /// </summary>
    [Theory]
    [InlineData((int)VatType.WithoutVat, 100, false, 100, 21, 121)]
    [InlineData((int)VatType.WithVat, 121, false, 99.99, 21.01, 121)]
    [InlineData((int)VatType.WithVat, 121, true, 100, 21, 121)]
    [InlineData((int)VatType.SDPH_Old, 121, false, 100, 21, 121)]
    [InlineData((int)VatType.VatOnly, 21, false, 0, 21, 0)]
    [InlineData((int)VatType.JenZaklad, 100, false, 100, 0, 100)]
    public void VatCalculatorGivesNetVatAndGrossOfEachPriceType(int priceKind, double price, bool customs, double net, double vat, double gross)
    {
        VatType priceType = (VatType)priceKind;
        decimal amount = (decimal)price;
        // One CalculateAmounts call returns net or VAT depending on the requested type, with 2
        // decimals. ConvertAmount takes no decimals argument and gives the gross, which the
        // VAT-only row expects to be 0.
        Assert.Equal((decimal)net, VatCalculator.CalculateAmounts(amount, priceType, 21m, VatType.WithoutVat, 2, customs));
        Assert.Equal((decimal)vat, VatCalculator.CalculateAmounts(amount, priceType, 21m, VatType.VatOnly, 2, customs));
        Assert.Equal((decimal)gross, VatCalculator.ConvertAmount(amount, priceType, 21m, VatType.WithVat, customs));
    }

    [Fact]
    public void CryptoUtilRoundTripsTextAndFilesAndRefusesBadInput()
    {
        string encrypted;
        string decrypted;
        // Accented letters and an en dash check that the round trip keeps characters outside
        // ASCII.
        Assert.True(CryptoUtil.TryEncrypt("Účet 311 – 1 500,50 Kč", out encrypted));
        Assert.NotEqual("Účet 311 – 1 500,50 Kč", encrypted);
        Assert.True(CryptoUtil.TryDecrypt(encrypted, out decrypted));
        Assert.Equal("Účet 311 – 1 500,50 Kč", decrypted);

        string path = Path.GetTempFileName();
        try
        {
            Assert.True(CryptoUtil.TryWriteEncryptedFile(path, "line one\nline two"));
            // The file must not contain the plain text, so the write is shown to encrypt rather
            // than copy.
            Assert.DoesNotContain("line one", File.ReadAllText(path));
            Assert.True(CryptoUtil.TryReadEncryptedFile(path, out decrypted));
            Assert.Equal("line one\nline two", decrypted);
        }
        finally
        {
            File.Delete(path);
        }

        // Three failures must come back as false, not as exceptions: text that is not Base64,
        // Base64 of eight bytes that do not decrypt, and a file path that does not exist.
        Assert.False(CryptoUtil.TryDecrypt("not base64 at all!", out decrypted));
        Assert.False(CryptoUtil.TryDecrypt(Convert.ToBase64String(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }), out decrypted));
        Assert.False(CryptoUtil.TryReadEncryptedFile(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()), out decrypted));
    }

    [Fact]
    public void XteaWithGzipRoundTripsAndAWrongKeyGivesNull()
    {
        string json = "{\"rows\":[{\"Popis\":\"Faktura č. 1\",\"CenaCelkemSDPH\":1210.50}]}";
        // The JSON is compressed before encryption, so reading it back means decrypting first and
        // then decompressing. Decrypt with a different key of the same length must return null
        // instead of throwing.
        string sent = XteaCipher.EncryptTextToBase64ByTextKey(GzipText.Compress(json), "0123456789abcdef");

        Assert.Equal(json, GzipText.Decompress(XteaCipher.DecryptTextToTextByTextKey(sent, "0123456789abcdef")));
        Assert.Null(XteaCipher.Decrypt(sent, "another key 0000"));
    }

    [Fact]
    public void ItemListsFindByCodeNameAndState()
    {
        ItemList columns = new ItemList();
        NamedColumnSet invoices = new NamedColumnSet("Faktury", FieldDefinition.None, FieldDefinition.None, FieldDefinition.None);
        columns.Add(new NamedColumnSet("Sklad", FieldDefinition.None, FieldDefinition.None, FieldDefinition.None));
        columns.Add(invoices);
        // FindByCode ignores case: the upper-case code finds the set that was added in mixed case,
        // and an unknown code gives null.
        Assert.Same(invoices, columns.FindByCode("FAKTURY"));
        Assert.Null(columns.FindByCode("banka"));

        ItemList2 entries = new ItemList2();
        ReportEntry inactive = new ReportEntry { State = EntryState.Inactive, LowerName = "mesicni" };
        ReportEntry active = new ReportEntry { State = EntryState.Active, LowerName = "rocni" };
        // FindActive gives null on an empty list and otherwise the entry in the Active state.
        // FindByName also ignores case, since the capitalised name finds the lower-case entry.
        Assert.Null(entries.FindActive());
        entries.Add(inactive);
        entries.Add(active);
        Assert.Same(active, entries.FindActive());
        Assert.Same(inactive, entries.FindByName("Mesicni"));
        Assert.Null(entries.FindByName("ctvrtletni"));
    }
}
