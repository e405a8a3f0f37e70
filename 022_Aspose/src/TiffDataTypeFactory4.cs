/*
 * Resolves every tag id to a new TiffSByteArrayTag carrying that id.
 */
using Aspose.PSD.FileFormats.Tiff;

internal sealed class TiffDataTypeFactory4 : ITiffTypeResolver
{
    public TiffDataTypeFactory4() : base() { }

    public TiffDataType GetDataType(ushort tagId) => new TiffSByteArrayTag(tagId);

}
