/*
 * Writes the record header, then the fields of its Value.
 */
using System.IO;

internal sealed class SetTextColorHandler : BinaryRecord
{
    public SetTextColorHandler()
    {
    }

    internal override bool WriteTo(Record2 record, BinaryWriter writer)
    {
        BinaryRecord.WriteHeader(record, writer);

        // A wrong type throws here, after the header is written.
        ExtendedRecord2 extendedRecord = (ExtendedRecord2)record;
        new QuadRecordWriter().WriteFields(writer, extendedRecord.Value());
        return true;
    }
}
