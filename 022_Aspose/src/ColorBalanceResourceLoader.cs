/*
 * Recognizes and reads a color balance layer resource. CanLoad checks an eight-byte big-endian
 * signature-and-key header. Load reads the big-endian length that follows the header and wraps
 * that many bytes in a BlncResource.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

/// <summary>
/// Loads the color balance layer resource.
/// </summary>
internal sealed class ColorBalanceResourceLoader : ILayerResourceLoader
{
    public ColorBalanceResourceLoader()
    {
    }

    public bool CanLoad(StreamContainer container, int resourceKey)
    {
        bool canLoad = false;
        byte[] header = new byte[8];
        // A short read leaves canLoad false. The header is read from the current position, and
        // that position is not restored.
        if (container.Read(header) == 8)
        {
            int signature = BigEndianConverter.ReadInt32(header, 0);
            int key = BigEndianConverter.ReadInt32(header, 4);
            // '8BIM' and 'blnc'
            canLoad = signature == 943868237 && 1651273315 == key;
        }

        return canLoad;
    }

    public LayerResource Load(StreamContainer container, int resourceKey)
    {
        // Seeks from the stream start past the eight-byte header, so Load does not depend on where
        // CanLoad left the position.
        container.Seek(8L, SeekOrigin.Begin);
        byte[] lengthBytes = PsdStringIO.ReadBytes(container, 4L);
        int length = BigEndianConverter.ReadInt32(lengthBytes, 0);
        // Rejects negative lengths and lengths larger than the bytes left; e.g. with 100 bytes
        // remaining, a length of 120 throws.
        if (length < 0 || length > container.Stream.Length - container.Stream.Position)
        {
            throw new System.IO.InvalidDataException("The color balance resource length is out of range.");
        }

        byte[] data = PsdStringIO.ReadBytes(container, (long)length);
        BlncResource resource = new BlncResource(data);
        return resource;
    }
}
