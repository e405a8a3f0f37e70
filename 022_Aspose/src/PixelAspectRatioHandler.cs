/// <summary>
/// Parses a pixel aspect ratio resource block: a big-endian 32-bit version at offset 0, then a
/// big-endian double at offset 4.
/// </summary>
internal sealed class PixelAspectRatioHandler : IResourceReader
{
    public PixelAspectRatioHandler()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetBlockCount()
    {
        // Returns the constant 1064 for every instance.
        return 1064;
    }

    public Aspose.PSD.FileFormats.Psd.ResourceBlock ParseBlock(byte[] data)
    {
        Aspose.PSD.FileFormats.Psd.Resources.PixelAspectRatioResource resource = new Aspose.PSD.FileFormats.Psd.Resources.PixelAspectRatioResource();
        // Four bytes of version plus eight of double make 12, the minimum; shorter data throws
        // with the empty resource attached, and any extra bytes are ignored.
        if (data.Length < 12)
        {
            throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageResourceException(StringTable.DecodeString(2109644124), (Aspose.PSD.FileFormats.Psd.ResourceBlock)resource);
        }

        resource.Version = BigEndianConverter.ReadInt32((System.Collections.Generic.IList<byte>)data, 0);
        resource.AspectRatio = BigEndianConverter.ReadDouble(data, 4);
        return resource;
    }
}
