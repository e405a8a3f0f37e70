/*
 * Reads a PNG header chunk whose body must be exactly 13 bytes: two 32-bit integers followed by
 * five single bytes, each copied into a PngHeader.
 */
using ZenviNor.CadExceptions;
using ZenviNor.FileFormats.Png;

internal sealed class IhdrChunkReader : PngChunkReader
{
    public override PngChunkType ReadChunkType()
    {
        return PngChunkType.Header;
    }

    protected override Chunk ReadChunkData(BigEndianStream stream, int length)
    {
        PngHeader header = new PngHeader();
        if (length != 13)
        {
            throw new ImageLoadException(ResourceStrings2.GetString(-923676194));
        }
        // Signed reads are cast to uint, so large stored values keep their bit pattern instead of
        // going negative.
        header.SetHeight((uint)stream.ReadInt32());
        header.SetWidth((uint)stream.ReadInt32());
        header.SetBitDepth((byte)stream.ReadByte());
        header.SetColorType((PngColorType)stream.ReadByte());
        header.SetCompressionMethod((byte)stream.ReadByte());
        header.SetFilterMethod((byte)stream.ReadByte());
        header.SetInterlaceMethod((byte)stream.ReadByte());
        return header;
    }
}
