/*
 * Recognises and loads a resource stream whose first 8 bytes are two fixed big-endian signature
 * integers. Probe reads those 8 bytes and reports whether both match. Open skips them, reads a
 * big-endian 32-bit payload size and then reads that many bytes. It hands the bytes to a new
 * PsdLayerData and loads a TextStyleCache from that object before returning it.
 */
using ZenviNor;

[StringValue]
internal sealed class ImageHeaderReader : IStreamProbe
{
    /// <summary>
    /// Determines whether the specified stream starts with the expected signature.
    /// </summary>
    /// <param name="obj">The stream.</param>
    public bool Probe(StreamContainer obj, int ver)
    {
        bool hasSig = false;
        // check signature
        byte[] data = new byte[8];
        // A short read of fewer than 8 bytes reports no match.
        if (obj.Read(data) == 8)
        {
            int id = BigEndianConverter.ReadInt32BigEndian(data, 0);
            int type = BigEndianConverter.ReadInt32BigEndian(data, 4);
            hasSig = id == 0x3842494D && type == 0x54787432;
        }
            
        return hasSig;
    }

    /// <summary>
    /// Loads the resource data from the specified <paramref name="obj" />.
    /// </summary>
    /// <param name="obj">The specified stream.</param>
    /// <returns>The loaded resource.</returns>
    public ChunkDescriptor Open(StreamContainer obj, int ver)
    {
        obj.Seek(8, SeekOrigin.Begin);
        byte[] data = PsdStreamHelper.ReadExactBytes(obj, 4);
        int size = BigEndianConverter.ReadInt32BigEndian(data, 0);
        // A negative size throws PsdImageException before any payload is read.
        if (size < 0)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException("Invalid resource size");
        }

        data = ReadResourceData(obj, size);
        PsdLayerData layerData = new PsdLayerData();
        layerData.SetPayload(data);
        TextStyleCache cache = new TextStyleCache();
        cache.Load(layerData);

        return layerData;
    }

    private static byte[] ReadResourceData(StreamContainer obj, int size)
    {
        // Payloads above 81920 bytes are read in chunks of at most that size into a MemoryStream.
        // An empty chunk ends the loop early, so the result can be shorter than size.
        const int ChunkSize = 81920;
        if (size <= ChunkSize)
        {
            return PsdStreamHelper.ReadExactBytes(obj, size);
        }

        using (System.IO.MemoryStream buffer = new System.IO.MemoryStream(ChunkSize))
        {
            int remaining = size;
            while (remaining > 0)
            {
                byte[] chunk = PsdStreamHelper.ReadExactBytes(obj, System.Math.Min(remaining, ChunkSize));
                if (chunk.Length == 0)
                {
                    break;
                }

                buffer.Write(chunk, 0, chunk.Length);
                remaining -= chunk.Length;
            }

            return buffer.ToArray();
        }
    }
}
