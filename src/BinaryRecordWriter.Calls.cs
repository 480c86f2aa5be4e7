using System;
using System.Text;

public sealed partial class BinaryRecordWriter
{
    /// <summary>
    /// Raw bytes, as the two blocks of the frame.
    /// </summary>
    public void Write(byte[] value)
    {
        stream.Write(value, 0, value.Length);
    }

    /// <summary>
    /// A string: its UTF-8 length, then its bytes.
    /// </summary>
    public void Write(string value)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
        Write(bytes.Length);
        Write(bytes);
    }

    public void Write(int value)
    {
        Write(BitConverter.GetBytes(value));
    }

    /// <summary>
    /// Puts the frame's length in its first four bytes, sends it and takes the answer, whose
    /// status is read here: an engine error is thrown with the engine's message.
    /// </summary>
    public void Send()
    {
        byte[] request = stream.ToArray();
        BitConverter.GetBytes(request.Length).CopyTo(request, 0);
        pending = loader.Call(request);
        counter = 4;
        if (ReadInt32() != 0)
        {
            throw new InvalidOperationException(ReadString());
        }
    }

    public uint ReadUInt32()
    {
        uint value = BitConverter.ToUInt32(pending, (int)counter);
        counter += 4;
        return value;
    }

    public int ReadInt32()
    {
        return (int)ReadUInt32();
    }

    /// <summary>
    /// A date, sent as text and read as FieldValue reads one.
    /// </summary>
    public DateTime ReadDate()
    {
        return new FieldValue(1, ReadString()).GetDate();
    }

    public byte ReadByte()
    {
        return pending[counter++];
    }

    public string ReadString()
    {
        int length = ReadInt32();
        string value = Encoding.UTF8.GetString(pending, (int)counter, length);
        counter += (uint)length;
        return value;
    }
}
