/*
 * Writes the shared record header through MetaWriterBase.d, then one further value from the cast
 * record, and reports success.
 */
using System.IO;

internal sealed class IdRecordWriter : MetaWriterBase
{
    public IdRecordWriter()
    {
    }

    internal override bool WriteRecord(FileHeader3 d, BinaryWriter v)
    {
        MetaWriterBase.d(d, v);
        var g = (g1)d;
        v.Write(g.d());
        return true;
    }
}
