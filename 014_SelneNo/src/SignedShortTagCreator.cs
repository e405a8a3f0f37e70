/*
 * Creates a new TiffSShortType for the given tag type value on every request.
 */
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.InstanceFactory;
using SelneNo.FileFormats.Tiff.TiffTagTypes;

internal sealed class SignedShortTagCreator : ITiffTagCreator
{
    /// <inheritdoc />
    public TiffDataType CreateInstance(ushort type)
    {
        return new TiffSShortType(type);
    }
}
