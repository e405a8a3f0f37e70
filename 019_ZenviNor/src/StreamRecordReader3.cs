/// <summary>
/// Replaces the given record with a BlockInfo built from it. The stream fills its payload and then
/// two 16-bit origin values, in that order. The method returns true whenever no read throws.
/// </summary>
internal sealed class StreamRecordReader3 : RecordReaderBase
{
    internal override bool ReadFrom(ref ShapeRecord5 record, System.IO.Stream stream)
    {
        BlockInfo block = new BlockInfo(record);
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        block.SetPayload((PackedColor5)new RecordReader4().ReadEntity(reader));
        block.SetOriginX(reader.ReadInt16());
        block.SetOriginY(reader.ReadInt16());
        record = block;
        return true;
    }
}
