/*
 * Turns a raw resource block into a LayerStateInformationResource whose LayerIndex is the
 * big-endian 16-bit integer at the start of the data.
 */
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Resources;

/// <summary>
/// Reads the layer state information resource.
/// </summary>
internal sealed class LayerStateResourceFactory : IResourceReader
{
    public LayerStateResourceFactory()
    {
    }

    public int GetBlockCount()
    {
        return 1024;
    }

    public ResourceBlock ParseBlock(byte[] data)
    {
        LayerStateInformationResource resource = new LayerStateInformationResource();
        // Fewer than two bytes throws, carrying the still-empty resource; bytes after the first
        // two are ignored.
        if (data.Length < 2)
        {
            throw new PsdImageResourceException(StringTable.DecodeString(2109644046), resource);
        }

        resource.LayerIndex = BigEndianConverter.ReadInt16(data, 0);
        return resource;
    }
}
