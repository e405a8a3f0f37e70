/*
 * Reads the background chunk body of a PNG, choosing its layout by color type. Type 1 reads one
 * byte, type 2 reads a 16-bit index code, and type 6 reads three 16-bit components into one packed
 * color. Any other type throws a PngImageException.
 */
using ZenviNor.CadExceptions.ImageFormats;

internal sealed class PngChunkFactory : PngChunkReader
{
    public override PngChunkType ReadChunkType() => PngChunkType.Background;

    protected override Chunk ReadChunkData(BigEndianStream stream, int colorType)
    {
        ByteHeaderBase chunk;
        switch (colorType)
        {
            case 1:
                var gray = new IntValueHolder4();
                gray.SetValue(stream.ReadByte());
                chunk = gray;
                break;
            case 2:
                var index = new ColorIndexRecord();
                index.SetCode(stream.ReadUInt16());
                chunk = index;
                break;
            case 6:
                var color = new TrailerEncoder();
                int red = stream.ReadUInt16();
                int green = stream.ReadUInt16();
                int blue = stream.ReadUInt16();
                // -16777216 is 0xFF000000, so the packed color always has every alpha bit set
                // whatever components are read.
                color.SetValue(-16777216 | red << 16 | green << 8 | blue);
                chunk = color;
                break;
            default:
                throw new PngImageException(ResourceStrings2.GetString(-923676186));
        }

        return chunk;
    }
}
