/// <summary>
/// Replaces the given record with a PointRecord built from it. The PointRecord holds two
/// little-endian Int16 values read in order, and the method returns true after both reads.
/// </summary>
internal sealed class ShortPairReader : HeaderReaderBase
{
    public ShortPairReader()
    {
        ;
    }

    internal override bool ReadRecord(ref RecordBase4 record, System.IO.Stream stream)
    {
        PointRecord point = new PointRecord(record);
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        point.d(reader.ReadInt16());
        point.v(reader.ReadInt16());
        record = point;
        return true;
    }
}
