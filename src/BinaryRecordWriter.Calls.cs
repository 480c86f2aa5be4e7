using System;
using System.Text;

public sealed partial class BinaryRecordWriter
{
    /// <summary>
    /// Raw bytes, as the two blocks of the frame.
    /// </summary>
    public void aod(byte[] value)
    {
        stream.Write(value, 0, value.Length);
    }

    /// <summary>
    /// A string: its UTF-8 length, then its bytes.
    /// </summary>
    public void aod(string value)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
        aod(bytes.Length);
        aod(bytes);
    }

    public void aod(int value)
    {
        aod(BitConverter.GetBytes(value));
    }

    /// <summary>
    /// Puts the frame's length in its first four bytes, sends it and takes the answer, whose
    /// status is read here: an engine error is thrown with the engine's message.
    /// </summary>
    public void bnt()
    {
        byte[] request = stream.ToArray();
        BitConverter.GetBytes(request.Length).CopyTo(request, 0);
        pending = loader.Call(request);
        counter = 4;
        if (bnb() != 0)
        {
            throw new InvalidOperationException(bng());
        }
    }

    public uint bnk()
    {
        uint value = BitConverter.ToUInt32(pending, (int)counter);
        counter += 4;
        return value;
    }

    public int bnb()
    {
        return (int)bnk();
    }

    /// <summary>
    /// A date, sent as text and read as FieldValue reads one.
    /// </summary>
    public DateTime bnh()
    {
        return new FieldValue(1, bng()).blr();
    }

    public byte bna()
    {
        return pending[counter++];
    }

    public string bng()
    {
        int length = bnb();
        string value = Encoding.UTF8.GetString(pending, (int)counter, length);
        counter += (uint)length;
        return value;
    }
}
