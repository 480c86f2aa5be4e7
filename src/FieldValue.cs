using System;

/// <summary>
/// One value of a row or of a filter.
/// </summary>
public sealed class FieldValue
{
    public static FieldValue bly(string value)
    {
        throw new NotImplementedException("data layer");
    }

    public static FieldValue blv(int value)
    {
        throw new NotImplementedException("data layer");
    }

    public string blp()
    {
        throw new NotImplementedException("data layer");
    }

    public DateTime blr()
    {
        throw new NotImplementedException("data layer");
    }

    public decimal blo()
    {
        throw new NotImplementedException("data layer");
    }

    public int blm()
    {
        throw new NotImplementedException("data layer");
    }

    public bool blq()
    {
        throw new NotImplementedException("data layer");
    }

    public TimeSpan bls()
    {
        throw new NotImplementedException("data layer");
    }
}
