/// <summary>
/// Contract for decoders that report their PSD CompressionMethod and build a PsdImage. The image is
/// read from a stream at a given position, using the header, a pixel transform, separate colour and
/// profile stream sources, and load options.
/// </summary>
[Label]
internal interface IBlockDecoder
{
    SelneNo.FileFormats.Psd.CompressionMethod GetMethod();
    PsdImage Decode(SelneNo.StreamContainer stream, long position, PsdHeader header, IPixelTransform transform, SelneNo.Sources.StreamSource colorSource, SelneNo.Sources.StreamSource profileSource, SelneNo.LoadOptions loadOptions);
}
