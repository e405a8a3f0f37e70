/*
 * Reports RLE as its compression method. Each CreateWriter call returns a new CachedRasterImage
 * built from the given stream, position, header and block reader.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;

internal sealed class CompressionReaderFactory : ICompressionWriter
{
    public CompressionReaderFactory()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public CompressionMethod GetCompression()
    {
        return CompressionMethod.RLE;
    }

    public ImageDataReader CreateWriter(StreamContainer stream, long position, PsdHeader2 header, IBlockReader blockReader)
    {
        return new CachedRasterImage(stream, position, header, blockReader);
    }
}
