/*
 * Codec for the Raw compression method. It reports CompressionMethod.Raw, and Decode returns a
 * RawChannelLoader built from the stream, offset, header and palette it receives.
 */
using SelneNo;

internal sealed class RawCompressionFactory : ICompressionCodec
{
    public RawCompressionFactory()
    {
    }

    public SelneNo.FileFormats.Psd.CompressionMethod GetMethod()
    {
        return SelneNo.FileFormats.Psd.CompressionMethod.Raw;
    }

    public ChannelLoader Decode(StreamContainer stream, long offset, PsdHeader header, ColorPalette2 palette)
    {
        return new RawChannelLoader(stream, offset, header, palette);
    }
}
