/*
 * Decoder for raw-compressed PSD data. GetMethod reports Raw, and Decode passes every argument
 * unchanged to a new BitmapRowReader, which it returns as the image.
 */
using SelneNo;
using SelneNo.FileFormats.Psd;
using SelneNo.Sources;

[Label]
internal sealed class PsdImageFactory : IBlockDecoder
{
    public PsdImageFactory()
    {
    }

    public CompressionMethod GetMethod()
    {
        return CompressionMethod.Raw;
    }

    public PsdImage Decode(StreamContainer data, long baseStreamOffset, PsdHeader _header, IPixelTransform pixelTransform, StreamSource source, StreamSource streamForPartialRead, LoadOptions loadOptions)
    {
        return new BitmapRowReader(data, baseStreamOffset, _header, pixelTransform, source, streamForPartialRead, loadOptions);
    }
}
