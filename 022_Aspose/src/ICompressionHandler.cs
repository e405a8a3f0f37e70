/*
 * One DecodeImage overload reports a CompressionMethod; the other decodes image data from a
 * container at an offset.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;

internal interface ICompressionHandler
{
    CompressionMethod DecodeImage();

    DecodedData DecodeImage(StreamContainer container, long offset, PsdImage2 image, CompressionOptions options);
}
