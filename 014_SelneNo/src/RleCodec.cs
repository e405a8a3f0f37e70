/*
 * Reports RLE as its method and reads image data as a PixelCacheStream over the given stream
 * position, header and decoder.
 */
using SelneNo;
using SelneNo.FileFormats.Psd;

internal sealed class RleCodec : IPsdCompressionReader
{
    public CompressionMethod GetCompressionMethod()
    {
        return CompressionMethod.RLE;
    }

    public DecodedImage ReadImageData(StreamContainer streamContainer, long position, PsdHeader header, IBlockDecoder decoder)
    {
        return new PixelCacheStream(streamContainer, position, header, decoder);
    }
}
