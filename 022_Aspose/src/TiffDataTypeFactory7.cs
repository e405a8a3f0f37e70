/*
 * Maps every tag ID to a new TiffLongArrayTag created for that ID.
 */
using Aspose.PSD.FileFormats.Tiff;

internal sealed class TiffDataTypeFactory7 : ITiffTypeResolver
{
    public TiffDataType GetDataType(ushort tagId)
    {
        return new TiffLongArrayTag(tagId);
    }
}
