using System;

public sealed partial class BinaryRecordWriter
{
    public void aod(byte[] value)
    {
        throw new NotImplementedException("data layer");
    }

    public void aod(string value)
    {
        throw new NotImplementedException("data layer");
    }

    public void bnt()
    {
        throw new NotImplementedException("data layer");
    }

    public uint bnk()
    {
        throw new NotImplementedException("data layer");
    }

    public int bnb()
    {
        throw new NotImplementedException("data layer");
    }

    public DateTime bnh()
    {
        throw new NotImplementedException("data layer");
    }

    public byte bna()
    {
        throw new NotImplementedException("data layer");
    }

    public string bng()
    {
        throw new NotImplementedException("data layer");
    }
}
