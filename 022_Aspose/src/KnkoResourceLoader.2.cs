using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

/// <summary>
/// Implements loading and saving KnkoResource from StreamContainer
/// </summary>
internal sealed class KnkoResourceLoader : ILayerResourceLoader
{
    /// <summary>
    /// Determines whether this instance of Psd.Layers.LayerResources.KnkoResource can load the layer
    /// resource with his key from the specified container
    /// </summary>
    /// <param name="container">Container to load from.</param>
    /// <param name="length">KnkoResource data length.</param>
    /// <returns>
    /// 	<c>true</c> if this instance can load the specified container; otherwise, <c>false</c>.
    /// </returns>
    public bool CanLoad(StreamContainer container, int length)
    {
        // Needs eight bytes to read the signature and tag; a shorter read returns false.
        bool canLoad = false;
        byte[] temp = new byte[8];

        if (container.Read(temp) == 8)
        {
            // Both values are read big-endian and compared with fixed constants.
            int signature = BigEndianConverter.ReadInt32(temp, 0);
            int tag = BigEndianConverter.ReadInt32(temp, 4);

            canLoad = signature == 943868237 && 1802398575 == tag;
        }
        return canLoad;
    }

    /// <summary>
    /// Loads LeyerResource from specified StreamContainer.
    /// </summary>
    /// <param name="container">StreamContainer to load from.</param>
    /// <param name="length">KnkoResource data length.</param>
    /// <returns>Loades instance</returns>
    /// <remarks>At this point we are sure stream position is at key</remarks>
    public LayerResource Load(StreamContainer container, int length)
    {
        // Skips the eight signature and tag bytes checked in CanLoad.
        container.Seek(8, SeekOrigin.Begin);

        byte[] tagBuffer = PsdStringIO.ReadBytes(container, 4);
        // The four bytes after the header are read and the value is not used; only the following
        // four bytes become the resource data.
        BigEndianConverter.ReadInt32(tagBuffer, 0);
        byte[] data = PsdStringIO.ReadBytes(container, 4);
        KnkoResource result = new KnkoResource(data);
        return result;
    }
}
