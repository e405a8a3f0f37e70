/// <summary>
/// Parses a resource block into a GlobalAltitudeResource. Its Altitude is the integer that
/// BigEndianConverter.ReadInt32 reads from the first four bytes, and GetBlockCount returns a fixed
/// 1049.
/// </summary>
internal sealed class GlobalAltitudeHandler : IResourceReader {
    
    public GlobalAltitudeHandler()
    {
    }

    public int GetBlockCount()
    {
        return 1049;
    }

    public Aspose.PSD.FileFormats.Psd.ResourceBlock ParseBlock(byte[] data)
    {
        Aspose.PSD.FileFormats.Psd.Resources.GlobalAltitudeResource globalAltitudeResource = new Aspose.PSD.FileFormats.Psd.Resources.GlobalAltitudeResource();
        // Data shorter than four bytes throws; any bytes beyond the fourth are ignored.
        if (data.Length < 4)
        {
            throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageResourceException(StringTable.DecodeString(2109644524), globalAltitudeResource);
        }
        globalAltitudeResource.Altitude = BigEndianConverter.ReadInt32((System.Collections.Generic.IList<byte>)data, 0);
        return globalAltitudeResource;
    }
}
