/*
 * Builds the TIFF tag data object matching a numeric tag identifier.
 */
using Aspose.PSD.FileFormats.Tiff.TiffTagTypes;

namespace Aspose.PSD.FileFormats.Tiff.InstanceFactory
{
    public interface ITiffTagCreator
    {
        TiffDataType CreateInstance(ushort tagId);
    }
}
