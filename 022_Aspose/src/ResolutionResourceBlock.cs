/// <summary>
/// Parses a resolution resource of at least 16 big-endian bytes. Offsets 0 and 8 hold 32-bit
/// fixed-point horizontal and vertical resolutions, each followed by two 16-bit unit codes at 4, 6,
/// 12 and 14. Shorter data throws a PsdImageResourceException carrying the partly built resource,
/// and bytes past 16 are ignored.
/// </summary>
internal sealed class ResolutionResourceBlock : IResourceReader {
    public ResolutionResourceBlock() {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public int GetBlockCount() {
        return 1005;
    }
    public Aspose.PSD.FileFormats.Psd.ResourceBlock ParseBlock(byte[] data) {
        Aspose.PSD.FileFormats.Psd.Resources.ResolutionInfoResource resource = new Aspose.PSD.FileFormats.Psd.Resources.ResolutionInfoResource();
        if (data.Length < 16) {
            throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageResourceException(StringTable.DecodeString(2109643789), (Aspose.PSD.FileFormats.Psd.ResourceBlock)resource);
        }
        resource.HDpi = new Aspose.PSD.FileFormats.Psd.Resources.FixedPointDecimal((long)BigEndianConverter.ReadUInt32(data, 0L));
        resource.HResDisplayUnit = (Aspose.PSD.FileFormats.Psd.Resources.ResolutionEnums.ResolutionUnit)BigEndianConverter.ReadInt16(data, 4);
        resource.WidthDisplayUnit = (Aspose.PSD.FileFormats.Psd.Resources.ResolutionEnums.PhysicalUnit)BigEndianConverter.ReadInt16(data, 6);
        resource.VDpi = new Aspose.PSD.FileFormats.Psd.Resources.FixedPointDecimal((long)BigEndianConverter.ReadUInt32(data, 8L));
        resource.VResDisplayUnit = (Aspose.PSD.FileFormats.Psd.Resources.ResolutionEnums.ResolutionUnit)BigEndianConverter.ReadInt16(data, 12);
        resource.HeightDisplayUnit = (Aspose.PSD.FileFormats.Psd.Resources.ResolutionEnums.PhysicalUnit)BigEndianConverter.ReadInt16(data, 14);
        return resource;
    }
}
