/*
 * Reads a bKGD chunk body, choosing its form by length: one byte as a palette index, one 16-bit
 * value for length 2, or three 16-bit values for length 6. Any other length throws a
 * PngImageException.
 */
using System.Runtime.CompilerServices;
using SelneNo.CoreExceptions.ImageFormats;

internal sealed class PngChunkFactory : PngChunkReader
{
    [SpecialName]
    public override ChunkType GetChunkType()
    {
        return ChunkType.bKGD;
    }

    protected override SerializableBlock LoadImageBody(PngStream stream, int length)
    {
        ResourceDataBase result;
        switch (length)
        {
            case 1:
                result = new IndexedBackgroundChunk();
                ((IndexedBackgroundChunk)result).batd(stream.ReadByte());
                break;

            case 2:
                result = new MetafileRecordHeader();
                ((MetafileRecordHeader)result).SetHandle(stream.ReadUInt16());
                break;

            case 6:
                result = new ResourceDataBlock();
                int r = stream.ReadUInt16();
                int g = stream.ReadUInt16();
                int b = stream.ReadUInt16();
                // The three values are combined as (r << 16) | (g << 8) | b, with the top byte set
                // to 0xFF.
                int color = (unchecked((int)0xFF000000)) | (r << 16) | (g << 8) | b;
                ((ResourceDataBlock)result).SetLabel(color);
                break;

            default:
                throw new PngImageException(StringDecoder.DecodeString(312969036));
        }

        return result;
    }
}
