/*
 * Writes an IRecord2 record: its d() value, then ivp() through RecordHelper.d.
 */
using System.IO;

internal sealed class RecordWriter8 : RecordWriterBase2
{
    public RecordWriter8()
    {
    }

    internal override void mUYiFd(Record3 record, BinaryWriter writer)
    {
        IRecord2 item = (IRecord2)record;
        writer.Write(item.d());
        RecordHelper.d(writer, item.ivp());
    }
}
