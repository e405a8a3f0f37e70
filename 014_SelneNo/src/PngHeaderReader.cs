/// <summary>
/// Reads an IHDR chunk body: any declared length other than 13 is rejected, then width, height and
/// five single-byte fields are read into a new HeaderChunk.
/// </summary>
internal sealed class PngHeaderReader : PngChunkReader
{
    public override ChunkType GetChunkType()
    {
        return ChunkType.IHDR;
    }

    protected override SerializableBlock LoadImageBody(PngStream a, int b)
    {
        HeaderChunk c = new HeaderChunk();
        // 13 bytes is 4 for the width, 4 for the height and 1 for each of the five byte fields.
        if (b != 13)
        {
            throw new SelneNo.CoreExceptions.ImageLoadException(StringDecoder.DecodeString(312969074));
        }
        c.SetWidth((uint)a.ReadInt32());
        c.SetHeight((uint)a.ReadInt32());
        c.SetBitDepth((byte)a.ReadByte());
        c.SetColorType((SelneNo.FileFormats.Png.PngColorType)a.ReadByte());
        c.SetInterlaceMethod((byte)a.ReadByte());
        c.SetCompressionMethod((byte)a.ReadByte());
        c.SetFilterMethod((byte)a.ReadByte());
        return c;
    }
}
