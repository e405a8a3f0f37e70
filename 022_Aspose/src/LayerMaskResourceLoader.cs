using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

/// <summary>
/// Layer mask resource loader
/// </summary>
internal sealed class LayerMaskResourceLoader : ILayerResourceLoader
{
    public LayerMaskResourceLoader()
    {
    }

    /// <summary>
    /// Determines whether this instance can load the specified layer resource.
    /// </summary>
    /// <param name="streamContainer">The stream container.</param>
    /// <param name="resourceType">Resource id wich will be processed.</param>
    /// <returns>[T] if this instance can load the specified layer resource; otherwise,false. </returns>
    public bool CanLoad(StreamContainer streamContainer, int resourceType)
    {
        bool res = false;
        var header = new byte[8];
        // Fewer than 8 readable bytes means the stream cannot be loaded.
        if (streamContainer.Read(header) == 8)
        {
            int signature = BigEndianConverter.ReadInt32(header, 0);
            int info = BigEndianConverter.ReadInt32(header, 4);

            // Both 4-byte big-endian tags must match for the resource to be accepted.
            res = signature == 943868237 && 1280144235 == info;
        }

        return res;
    }

    /// <summary>
    /// Loads the specified layer.
    /// </summary>
    /// <param name="streamContainer">The stream container.</param>
    /// <param name="resourceType">Resource id wich will be processed.</param>
    /// <returns>Layer mask resource</returns>
    public LayerResource Load(StreamContainer streamContainer, int resourceType)
    {
        // Skips the 8 signature bytes already checked by CanLoad.
        streamContainer.Seek(8L, SeekOrigin.Begin);
        if (resourceType == 2)
        {
            // Resource type 2 has an extra 4-byte field before the length.
            PsdStringIO.ReadBytes(streamContainer, 4L);
        }

        byte[] bytes = PsdStringIO.ReadBytes(streamContainer, 4L);
        int length = BigEndianConverter.ReadInt32(bytes, 0);
        // A negative length or one past the remaining bytes is rejected before any allocation.
        if (length < 0 || length > streamContainer.Length - streamContainer.Position)
        {
            throw new ImageLoadException("Layer mask resource length is out of range.");
        }

        byte[] data = PsdStringIO.ReadBytes(streamContainer, (long)length);
        return new LmskResource(data);
    }
}
