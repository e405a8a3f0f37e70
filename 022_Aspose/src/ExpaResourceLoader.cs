/*
 * Recognizes one kind of layer resource block and reads its payload from a StreamContainer.
 * CanLoad checks an 8-byte big-endian header for two fixed values. Load then seeks to absolute
 * offset 8 and reads a 4-byte big-endian length. It copies that many bytes into an ExpaResource.
 * Load does not check the header again, so it relies on CanLoad having accepted the same
 * container, and the container's start must be the start of the block.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class ExpaResourceLoader : ILayerResourceLoader
{
    public ExpaResourceLoader()
    {
    }

    public bool CanLoad(StreamContainer container, int key)
    {
        bool canLoad = false;
        byte[] header = new byte[8];
        // If fewer than 8 bytes are available, the block is rejected instead of throwing. This
        // read moves the container forward, but Load seeks to an absolute position, so it does not
        // depend on where CanLoad stopped.
        if (container.Read(header) == 8)
        {
            int signature = BigEndianConverter.ReadInt32(header, 0);
            int resourceKey = BigEndianConverter.ReadInt32(header, 4);
            canLoad = signature == 0x3842494D && resourceKey == 0x65787041;
        }

        return canLoad;
    }

    public LayerResource Load(StreamContainer container, int key)
    {
        container.Seek(8, SeekOrigin.Begin);
        byte[] lengthBytes = PsdStringIO.ReadBytes(container, 4);
        int length = BigEndianConverter.ReadInt32(lengthBytes, 0);
        byte[] data = ReadResourceData(container, length);
        return new ExpaResource(data);
    }

    private static byte[] ReadResourceData(StreamContainer container, int length)
    {
        if (length < 0)
        {
            throw new System.IO.InvalidDataException();
        }

        // A length up to 81920 is read in one call. A longer one is read in chunks, so 200000
        // becomes 81920 + 81920 + 36160.
        const int ChunkSize = 81920;
        if (length <= ChunkSize)
        {
            return PsdStringIO.ReadBytes(container, length);
        }

        using (System.IO.MemoryStream buffer = new System.IO.MemoryStream())
        {
            int remaining = length;
            while (remaining > 0)
            {
                int requested = System.Math.Min(remaining, ChunkSize);
                byte[] chunk = PsdStringIO.ReadBytes(container, requested);
                buffer.Write(chunk, 0, chunk.Length);
                remaining -= chunk.Length;
                // A short chunk means the container ran out, so the loop stops and the returned
                // array is shorter than length instead of failing.
                if (chunk.Length < requested)
                {
                    break;
                }
            }

            return buffer.ToArray();
        }
    }
}
