using System;

public sealed class RemoteDataChannel : ConnectionInfo
{
    public void WriteText(String fieldsKindaAsXML)
    {
        BinaryRecordWriter writer;

        // The call is sent only by Send after the payload is written.
        writer = this.CreateCall(StringResources.acq(-798634445), false);
        writer.Write(fieldsKindaAsXML);
        writer.Send();
    }

    public ValueResult ReadValue()
    {
        BinaryRecordWriter fiReader;

        fiReader = this.CreateCall(StringResources.acq(-798634461), false);
        fiReader.Send();

        return this.ReadResult(fiReader);
    }

    public RecordList ReadRecords()
    {
        RecordList vysledek;
        BinaryRecordWriter readerVS;
        UInt32 pocetPeriody;

        readerVS = this.CreateCall(StringResources.acq(-798634419), false);
        readerVS.Send();
        // The count arrives first, then the five fields for each record, read in this order: int,
        // start, end, kind and name.
        pocetPeriody = readerVS.ReadUInt32();
        vysledek = new RecordList();
        // A count above Int32.MaxValue would turn negative here and throw.
        vysledek.Capacity = (Int32)pocetPeriody;
        for (Int32 a = 0; a < pocetPeriody; a++)
        {
            Int32 uloha = readerVS.ReadInt32();
            DateTime casOd = readerVS.ReadDate();
            DateTime casDo = readerVS.ReadDate();
            FieldDefinition typPeriody = (FieldDefinition)readerVS.ReadByte();
            String nazev = readerVS.ReadString();

            TimeSlot svatek = new TimeSlot(uloha, casOd, casDo, typPeriody, nazev);

            vysledek.Add(svatek);
        }

        return vysledek;
    }
}
