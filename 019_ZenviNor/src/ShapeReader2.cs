/*
 * Reads a positioned-items list from the stream into a referent holder that wraps the record, and
 * returns the holder through the ref parameter.
 */
using System.IO;

internal sealed class ShapeReader2 : RecordReaderBase
{
    internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
    {
        ReferentHolder holder = new ReferentHolder(record);
        var reader = new BinaryReader(stream);
        holder.SetReferent((PositionedItems)new ListRecordReader().ReadEntity(reader));
        record = holder;
        return true;
    }
}
