/*
 * Reports Raw as its compression and, on each CreateWriter call, returns a new
 * SynchronizedStreamWriter over the given stream, offset, header and block reader.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;

internal sealed class RawCompressionProvider : ICompressionWriter
{
    public RawCompressionProvider()
    {
    }

    public CompressionMethod GetCompression()
    {
        return CompressionMethod.Raw;
    }

    public ImageDataReader CreateWriter(StreamContainer stream, long offset, PsdHeader2 header, IBlockReader reader)
    {
        return new SynchronizedStreamWriter(stream, offset, header, reader);
    }
}
