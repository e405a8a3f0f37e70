using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

/// <summary>
/// Loads vmsk layer resources in Photoshop files.
/// </summary>
internal sealed class VmskResourceLoader : ILayerResourceLoader
{
    /// <summary>
    /// Checks if this loader can load a resource.
    /// </summary>
    /// <param name="dataStream">Source stream.</param>
    /// <param name="blockLength">Resource length.</param>
    /// <returns>Returns True if this loader can load a resource.</returns>
    public bool CanLoad(StreamContainer dataStream, int blockLength)
    {
        bool result = false;
        byte[] typeAndTag = new byte[8];
        if (dataStream.Read(typeAndTag) == 8)
        {
            int type = BigEndianConverter.ReadInt32(typeAndTag, 0);
            int tag = BigEndianConverter.ReadInt32(typeAndTag, 4);
            result = (type == 0x3842494D) && (tag == 0x766D736B);
        }

        return result;
    }

    /// <summary>
    /// Loads resource from the source stream.
    /// </summary>
    /// <param name="dataStream">Source stream.</param>
    /// <param name="blockLength">Resource length.</param>
    /// <returns>Return layer resource.</returns>
    public LayerResource Load(StreamContainer dataStream, int blockLength)
    {
        // skipping signature and key
        dataStream.Seek(8L, SeekOrigin.Begin);

        byte[] lengthBytes = PsdStringIO.ReadBytes(dataStream, 4L);
        int length = BigEndianConverter.ReadInt32(lengthBytes, 0);
        if (length < 0 || length > blockLength)
        {
            throw new PsdImageResourceException("Invalid vmsk resource length", null);
        }

        byte[] rawData = PsdStringIO.ReadBytes(dataStream, (long)length);
        VmskResource layerResource = new VmskResource(rawData);
        return layerResource;
    }
}
