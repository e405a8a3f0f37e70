namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures
{
    /// <summary>
    /// The units of a descriptor's unit value, as their four-character codes.
    /// </summary>
    public enum UnitTypes
    {
        Angle = 0x23416E67,
        Millimeters = 0x234D6C6D,
        None = 0x234E6E65,
        Points = 0x23506E74,
        Percent = 0x23507263,
        Pixels = 0x23506C78
    }
}
