/*
 * Recognises Draco data by comparing the stream's leading bytes with a fixed signature. It loads
 * the data by reading the whole stream into memory and converting those bytes into a DracoImage.
 */
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Draco;

/// <summary>
/// Loads Draco images.
/// </summary>
internal sealed class DracoImageLoader : IImageLoader2
{
    private static readonly byte[] Signature;

    public bool CanLoad(StreamContainer container, LoadOptions options)
    {
        bool matches = true;
        // One byte is read per signature entry, stopping at the first mismatch. End of stream
        // gives -1, which never equals a byte.
        for (int i = 0; matches && i < Signature.Length; i++)
        {
            matches = container.Stream.ReadByte() == Signature[i];
        }

        return matches;
    }

    public Image Load(StreamContainer container, LoadOptions options)
    {
        HandlerRegistry2.DisposeStream<DracoImage>(container, 22);
        return new DracoImage(ImageBytesConverter.ReadImage(ReadAllBytes(container.Stream)));
    }

    private static byte[] ReadAllBytes(Stream input)
    {
        // A null stream gives a null array rather than an exception.
        byte[] result = null;
        if (input != null)
        {
            using (MemoryStream buffer = new MemoryStream())
            {
                // Seeks to the start before copying, so the result holds the whole stream whatever
                // its current position. The stream must support seeking.
                input.Seek(0L, SeekOrigin.Begin);
                input.CopyTo(buffer);
                result = buffer.ToArray();
            }
        }

        return result;
    }
}
