/*
 * Reads one length-prefixed data block from a PSD stream and wraps it in a block type chosen by
 * the reader's bits per channel. The length field is 8 bytes for version 2 files whose tag is a
 * known id, and 4 bytes otherwise. The length is checked against the remaining stream before any
 * payload is read.
 */
using ZenviNor.CadExceptions.ImageFormats;

[StringValue]
class PsdLayerReader2
{
    readonly int bitsPerChannel;
    public PsdLayerReader2(int bitsPerChannel)
    {
        this.bitsPerChannel = bitsPerChannel;
    }
    protected ChunkDescriptor ReadImageData(ZenviNor.StreamContainer imageStream, int psdVersion)
    {
        byte[] array = PsdStreamHelper.ReadExactBytes(imageStream, 8L);
        // Bytes 4 to 7 of the 8-byte header are read as a big-endian id, so a version 1 file
        // always reads 12 bytes before its payload.
        bool isLarge = ChunkDescriptor.IsKnownId(BigEndianConverter.ReadInt32BigEndian(array, 4)) && psdVersion == 2;
        ChunkDescriptor block;
        if (isLarge)
        {
            array = PsdStreamHelper.ReadExactBytes(imageStream, 8);
        }
        else
        {
            array = PsdStreamHelper.ReadExactBytes(imageStream, 4);
        }
        long bboxLen = isLarge ? BigEndianConverter.ReadInt64BigEndian(array, 0) : ((long)BigEndianConverter.ReadInt32BigEndian(array, 0));
        if (bboxLen < 0 || bboxLen > int.MaxValue || bboxLen > imageStream.Length - imageStream.Position)
        {
            throw new PsdImageException("Corrupted PSD file: 'Length' field contains invalid value.");
        }
        // The block type is chosen only after the length has been read and checked, so an
        // unsupported depth still consumes the header.
        switch (bitsPerChannel)
        {
            case 16:
                block = new LayerBlock2();
                break;
            case 32:
                block = new ChildrenBlock((int)bboxLen);
                break;
            default:
                throw new PsdImageException("Corrupted PSD file: 'Channel number' field contains invalid value.");
        }
        ((IBinaryPayload)block).SetPayload(PsdStreamHelper.ReadExactBytes(imageStream, bboxLen));
        return block;
    }
}
