/*
 * Wraps three remote calls on the inherited connection: sending a text, reading one value, and
 * reading a list of time slots. Each one builds a call with CreateCall, sends it, and reads any
 * reply from the same writer object.
 */
using System;

public sealed class RemoteDataChannel : ConnectionInfo
{
    public void WriteText(String text)
    {
        BinaryRecordWriter writer;

        // The call is sent only by Send after the payload is written.
        writer = this.CreateCall(StringResources.acq(-798634445), false);
        writer.Write(text);
        writer.Send();
    }

    public ValueResult ReadValue()
    {
        BinaryRecordWriter reader;

        reader = this.CreateCall(StringResources.acq(-798634461), false);
        reader.Send();

        return this.ReadResult(reader);
    }

    public RecordList ReadRecords()
    {
        RecordList records;
        BinaryRecordWriter reader;
        UInt32 count;

        reader = this.CreateCall(StringResources.acq(-798634419), false);
        reader.Send();
        // The reply is a UInt32 count and then that many records, read field by field in the
        // sender's order: id, start, end, a byte cast to FieldDefinition, and a label.
        count = reader.ReadUInt32();
        records = new RecordList();
        records.Capacity = (Int32)count;
        for (Int32 i = 0; i < count; i++)
        {
            Int32 id = reader.ReadInt32();
            DateTime start = reader.ReadDate();
            DateTime end = reader.ReadDate();
            FieldDefinition zone = (FieldDefinition)reader.ReadByte();
            String label = reader.ReadString();

            TimeSlot slot = new TimeSlot(id, start, end, zone, label);

            records.Add(slot);
        }

        return records;
    }
}
