/*
 * Writes an image record as two child records in order, first nbt() and then v(), each through a
 * new ChildSerializer into the same binary writer; a record of any other type fails the cast.
 */
using System.IO;

internal sealed class PairRecordWriter : ComponentSerializer
{
    private readonly ImageRecord.ImageRecordSource source;

    internal PairRecordWriter(ImageRecord.ImageRecordSource source)
    {
        this.source = source;
    }

    internal override void WriteRecord(RecordBase recordIn, BinaryWriter binaryWriter)
    {
        var record = (ImageRecord)recordIn;

        new ChildSerializer().WriteRecord(record.nbt(), binaryWriter);
        new ChildSerializer().WriteRecord(record.v(), binaryWriter);
    }
}
