/*
 * Reads a length-prefixed message of numbered fields. Field 1 may repeat and appends a FieldItem
 * each time, field 2 sets Version, other fields are skipped by wire type, and field number 0 ends
 * the read.
 */
using System.Collections.Generic;

internal sealed class EntryList8
{
    internal List<FieldItem> Entries;
    internal uint Version;

    internal EntryList8()
    {
        Entries = new List<FieldItem>();
    }

    internal void ReadFrom(ByteReader2 reader)
    {
        reader.ReadLengthPrefix();
        while (true)
        {
            ReadToken token = reader.ReadTagWire();
            switch (token.FieldNumber)
            {
                case 0:
                    return;
                case 1:
                    Entries.Add(FieldItem.Read(reader));
                    break;
                case 2:
                    Version = reader.ReadVarUInt32();
                    break;
                default:
                    reader.SkipField(token.WireType);
                    break;
            }
        }
    }
}
