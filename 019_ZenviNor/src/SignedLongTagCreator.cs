/*
 * Builds a new TiffSLongType, the TIFF signed 32-bit integer field type, for the given tag id on
 * each call.
 */
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.InstanceFactory;
using ZenviNor.FileFormats.Tiff.TiffTagTypes;

internal sealed class SignedLongTagCreator : ITiffTagCreator
{
    public TiffDataType CreateInstance(ushort id)
    {
        return new TiffSLongType(id);
    }
}
