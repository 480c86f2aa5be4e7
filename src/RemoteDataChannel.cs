using System;

public sealed class RemoteDataChannel : ConnectionInfo
{
    public void WriteText(String fieldsKindaAsXML)
    {
        BinaryRecordWriter writer;

        // The call is sent only by bnt after the payload is written.
        writer = this.afp(StringResources.acq(-798634445), false);
        writer.aod(fieldsKindaAsXML);
        writer.bnt();
    }

    public ValueResult ReadValue()
    {
        BinaryRecordWriter fiReader;

        fiReader = this.afp(StringResources.acq(-798634461), false);
        fiReader.bnt();

        return this.afp(fiReader);
    }

    public RecordList ReadRecords()
    {
        RecordList vysledek;
        BinaryRecordWriter readerVS;
        UInt32 pocetPeriody;

        readerVS = this.afp(StringResources.acq(-798634419), false);
        readerVS.bnt();
        // The count arrives first, then the five fields for each record, read in this order: int,
        // start, end, kind and name.
        pocetPeriody = readerVS.bnk();
        vysledek = new RecordList();
        // A count above Int32.MaxValue would turn negative here and throw.
        vysledek.Capacity = (Int32)pocetPeriody;
        for (Int32 a = 0; a < pocetPeriody; a++)
        {
            Int32 uloha = readerVS.bnb();
            DateTime casOd = readerVS.bnh();
            DateTime casDo = readerVS.bnh();
            FieldDefinition typPeriody = (FieldDefinition)readerVS.bna();
            String nazev = readerVS.bng();

            TimeSlot svatek = new TimeSlot(uloha, casOd, casDo, typPeriody, nazev);

            vysledek.Add(svatek);
        }

        return vysledek;
    }
}
