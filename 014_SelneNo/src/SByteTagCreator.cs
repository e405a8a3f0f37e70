using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.InstanceFactory;
using SelneNo.FileFormats.Tiff.TiffTagTypes;

/// <summary>
/// Factory that creates a TIFF signed-byte tag for a given tag id.
/// </summary>
internal sealed class SByteTagCreator : ITiffTagCreator
{
    /// <summary>Initializes a new instance of the <see cref="SByteTagCreator" /> class.</summary>
    public SByteTagCreator() : base()
    {
    }

    public TiffDataType CreateInstance(ushort tagId)
    {
        return new TiffSByteType(tagId);
    }
}
