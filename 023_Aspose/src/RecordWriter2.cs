/*
 * Writes a RecordData2 in three parts: first the address through RecordSerializer, then the value
 * from d(), then every kgu() point through a new ItemWriter.
 */
using System.IO;

internal sealed class RecordWriter2 : RecordWriterBase2
{
    internal override void mUYiFd(Record3 origin, BinaryWriter output)
    {
        RecordData2 data = (RecordData2)origin;
        RecordSerializer.WriteCellAddress(((CapEntryBase)data).d(), output);
        output.Write(data.d());
        foreach (PointData current in data.kgu())
        {
            new ItemWriter().mUYiFd(current, output);
        }
    }
}
