/// <summary>
/// Reads a pen record whose total byte size is fixed at construction. The handle list, a reserved
/// int and the header are read first, and the brush reader gets whatever remains, so a size of 40
/// with 24 bytes consumed leaves 16.
/// </summary>
internal sealed class SizedRecordReader : RecordParserBase
{
    private readonly int size;
    internal SizedRecordReader(int size)
    {
        this.size = size;
    }
    internal override KindedBase ReadPayload(System.IO.BinaryReader reader)
    {
        PenRecord2 record = new PenRecord2();
        long start = reader.BaseStream.Position;
        record.SetHandle(RecordArrayReaders.ReadIntList(reader));
        record.SetReserved(reader.ReadInt32());
        record.SetHeader((FillSpec)new HeaderReader27().ReadPayload(reader));
        int remaining = size - (int)(reader.BaseStream.Position - start);
        record.SetData((BrushDefinition)new BrushReader(remaining).ReadPayload(reader));
        return record;
    }
}
