/// <summary>
/// Writes a PointPosition record as its left value and then its top value through a new
/// BinaryWriter over the stream.
/// </summary>
internal sealed class PairRecordWriter4 : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 record, System.IO.Stream stream)
    {
        PointPosition position = (PointPosition)record;
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        writer.Write(position.GetLeft());
        writer.Write(position.GetTop());
        return true;
    }
}
