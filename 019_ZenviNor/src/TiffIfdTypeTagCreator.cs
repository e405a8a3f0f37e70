using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.InstanceFactory;
using ZenviNor.FileFormats.Tiff.TiffTagTypes;

/// <summary>
/// Class to create single instance of TIFF_TAG_TYPES.
/// </summary>
internal sealed class TiffIfdTypeTagCreator : ITiffTagCreator
{
    /// <summary>
    /// A new instance is created on each call, keyed by the given tag.
    /// </summary>
    public TiffDataType CreateInstance(ushort tag) => new TiffIfdType(tag);
}
