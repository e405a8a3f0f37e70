/*
 * Writes the common record part through BinaryRecord.d, then the record cast to ZH writes two
 * values through EUF and HUF, in that order.
 */
using System.IO;

internal sealed class RecordWriter : BinaryRecord
{
    public RecordWriter()
    {
    }

    internal override bool Write(Record2 record, BinaryWriter writer)
    {
        BinaryRecord.d(record, writer);
        ZH zh = (ZH)record;
        new EUF().LUFiFd(writer, zh.d());
        new HUF().LUFiFd(writer, zh.krj());
        return true;
    }
}
