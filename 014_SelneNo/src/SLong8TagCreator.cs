/*
 * Factory that creates a TiffSLong8Type for whatever TIFF tag type code it is given.
 */
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.InstanceFactory;
using SelneNo.FileFormats.Tiff.TiffTagTypes;

internal sealed class SLong8TagCreator : ITiffTagCreator
{
    public TiffDataType CreateInstance(ushort type)
    {
        return new TiffSLong8Type(type);
    }
}
