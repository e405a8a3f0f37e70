/// <summary>
/// Decoder contract keyed by PSD CompressionMethod that produces a ChannelLoader from a stream
/// position, the PsdHeader and a ColorPalette2.
/// </summary>
internal interface ICompressionCodec
{
    SelneNo.FileFormats.Psd.CompressionMethod GetMethod();
    ChannelLoader Decode(SelneNo.StreamContainer stream, long position, PsdHeader header, ColorPalette2 palette);
}
