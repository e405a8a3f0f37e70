using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.InstanceFactory;
using SelneNo.FileFormats.Tiff.TiffTagTypes;

/// <summary>
/// Implements <see cref="T:SelneNo.FileFormats.Tiff.InstanceFactory.ITiffTagCreator" /> to create <see cref="T:SelneNo.FileFormats.Tiff.TiffTagTypes.TiffDoubleType" /> instances.
/// </summary>
internal sealed class DoubleTagCreator : ITiffTagCreator
{
    public DoubleTagCreator()
    {
    }

    /// <summary>
    /// Creates a new instance of <see cref="T:SelneNo.FileFormats.Tiff.TiffDataType" /> of required type.
    /// </summary>
    /// <param name="tagid">The tag id of <see cref="T:SelneNo.FileFormats.Tiff.TiffDataType" /> instance to create.</param>
    /// <returns>
    /// The created instance of <see cref="T:SelneNo.FileFormats.Tiff.TiffDataType" />.
    /// </returns>
    public TiffDataType CreateInstance(ushort tagid)
    {
        // The tag id is passed through unchanged and gets no validation here.
        return new TiffDoubleType(tagid);
    }
}
