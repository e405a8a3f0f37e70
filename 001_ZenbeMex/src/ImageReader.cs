/*
 * Wraps a byte array or stream in a reader whose OpenPayload reads one package entry and returns
 * its header value and a new stream as a DecodedImage.
 */
using System.IO;

internal sealed class ImageReader : StreamReaderBase
{
    /// <summary>
    /// The MemoryStream over the array is created with writable set to false.
    /// </summary>
    public ImageReader(byte[] bytes) : this(new MemoryStream(bytes, false)) { }

    public ImageReader(Stream stream) : base(stream) { }

    public DecodedImage OpenPayload()
    {
        try
        {
            // 2 << 3 evaluates to 16.
            PackageReader reader = new PackageReader(PackageFactory.Create(2 << 3));
            PackageEntry entry = reader.ReadEntry();
            Stream stream = StreamFactory.Create(entry.GetHandle(4).GetSize(), false);
            return new DecodedImage(entry.GetHeader().GetValue(), stream);
        }
        catch (IOException e)
        {
            // The IOException is kept as the inner exception.
            throw new ImageException(ErrorMessages.GetMessage(-1278310513), e);
        }
    }
}
