/*
 * Reads and writes a PointRecord's points. Both methods reject any other element type with an
 * ArgumentException that names this class and the element's type.
 */
using ZenviNor;

internal sealed class PayloadSerializer4 : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        PointRecord pointRecord = (object)element as PointRecord;
        if (pointRecord == null)
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }
        // The leading Int16 is stored as the version and decides how ReadPoints reads the points.
        pointRecord.SetVersion(reader.ReadInt16());
        pointRecord.SetPoints(reader.ReadPoints(pointRecord.GetVersion()));
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        PointRecord pointRecord = (object)element as PointRecord;
        if (pointRecord == null)
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }
        // The point count is written as the leading Int16.
        writer.WriteInt16((short)pointRecord.GetPoints().Length);
        writer.WritePoints(pointRecord.GetPoints());
    }
}
