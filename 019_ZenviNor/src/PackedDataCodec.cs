using System.IO;

/// <summary>
/// Serializes a DataBlock3 as a 32-bit kind, a 32-bit byte count and the raw bytes, and Read
/// rebuilds it in that same order.
/// </summary>
internal sealed class PackedDataCodec : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 item, BinaryReader reader, DecoderTables3 tables)
    {
        var block = new DataBlock3(item);

        block.SetParent((DataKind)reader.ReadInt32());
        block.SetSize(reader.ReadInt32());
        // The size read just before decides how many bytes are taken; at stream end BinaryReader
        // may return fewer.
        block.SetData(reader.ReadBytes(block.GetSize()));

        item = block;
        return true;
    }

    public override void Write(ImageWrapper2 item, BinaryWriter writer, ResourceHolder7 resources)
    {
        var block = item as DataBlock3;
        writer.Write((int)block.GetParent());
        writer.Write(block.GetSize());
        writer.Write(block.GetData());
    }
}
