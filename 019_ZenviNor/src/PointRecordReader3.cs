/// <summary>
/// Reads a record payload as two 32-bit integers, width first and then height, into a new
/// ImageSize.
/// </summary>
internal sealed class PointRecordReader3 : RecordParserBase
{
    internal override KindedBase ReadPayload(System.IO.BinaryReader reader)
    {
        ImageSize size = new ImageSize();
        size.SetWidth(reader.ReadInt32());
        size.SetHeight(reader.ReadInt32());
        return size;
    }
}
