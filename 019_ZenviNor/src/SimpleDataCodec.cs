using System.IO;

/// <summary>
/// Reads a width and a height as two 32-bit integers into a SizeInfo built from the incoming item,
/// replacing the caller's reference, and Write emits them in the same order.
/// </summary>
internal sealed class SimpleDataCodec : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 item, BinaryReader reader, DecoderTables3 tables)
    {
        var size = new SizeInfo(item);

        size.SetWidth(reader.ReadInt32());
        size.SetHeight(reader.ReadInt32());

        item = size;
        return true;
    }

    public override void Write(ImageWrapper2 item, BinaryWriter writer, ResourceHolder7 resources)
    {
        var size = item as SizeInfo;
        writer.Write(size.GetWidth());
        writer.Write(size.GetHeight());
    }
}
