/*
 * Writes a solid brush record as one value from the record followed by its brush part.
 */
using System.IO;

internal sealed class BrushWriter : RecordWriterBase2
{
    public BrushWriter()
    {
    }

    internal override void mUYiFd(Record3 universalMetaRecordBase, BinaryWriter writer)
    {
        SolidBrush2 theRecord = (SolidBrush2) universalMetaRecordBase;

        writer.Write(theRecord.jum());

        BrushPartWriter.d(theRecord.d(), writer);
    }
}
