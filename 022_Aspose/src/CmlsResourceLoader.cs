/*
 * Recognises and reads one layer resource. CanLoad checks two fixed big-endian 32-bit values at
 * the current position, and Load reads a length-prefixed block and wraps it in a CmlsResource.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class CmlsResourceLoader : ILayerResourceLoader
{
    public CmlsResourceLoader()
    {
    }

    /// <summary>
    /// Returns false when fewer than 8 bytes can be read; Load does not depend on where this leaves
    /// the stream, as it seeks to absolute offsets.
    /// </summary>
    public bool CanLoad(StreamContainer streamContainer, int length)
    {
        bool canLoad = false;

        byte[] data = new byte[8];
        if (streamContainer.Read(data) == 8)
        {
            int sig = BigEndianConverter.ReadInt32(data, 0);
            int vault = BigEndianConverter.ReadInt32(data, 4);
            canLoad = (sig == 943868237) && (1668115571 == vault);
        }

        return canLoad;
    }

    public LayerResource Load(StreamContainer streamContainer, int length)
    {
        // Bytes 8 to 15 are read, the block size is their second int, and the block data begins at
        // offset 16.
        streamContainer.Seek(8, SeekOrigin.Begin);
        byte[] data = PsdStringIO.ReadBytes(streamContainer, 8L);
        byte[] rawData;
        long initialPosition;
        int rawDataSize;
        int size = BigEndianConverter.ReadInt32(data, 4);
        initialPosition = streamContainer.Position;
        if (size < 0 || size > streamContainer.Length - initialPosition)
        {
            throw new PsdImageException(StringTable.DecodeString(2109657879));
        }

        rawData = PsdStringIO.ReadBytes(streamContainer, (long)size);
        streamContainer.Seek(initialPosition, SeekOrigin.Begin);

        data = PsdStringIO.ReadBytes(streamContainer, 4L);

        rawDataSize = BigEndianConverter.ReadInt32(data, 0);
        // The block's first int must be 16, or 1 when the block itself is exactly 16 bytes long;
        // anything else throws.
        if (rawDataSize != 16)
        {
            if (rawDataSize != 1 || rawData.Length != 16)
            {
                throw new PsdImageException(StringTable.DecodeString(2109657879));
            }
        }

        LayerResource layerResource = new CmlsResource(rawData);
        // Leaves the stream just after the block, at 16 + size.
        streamContainer.Seek(initialPosition + rawData.Length, SeekOrigin.Begin);
        return layerResource;
    }
}
