/*
 * Creates a TIFF ASCII tag data type object and passes the caller's flags straight to its
 * constructor.
 */
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.InstanceFactory;
using ZenviNor.FileFormats.Tiff.TiffTagTypes;

internal sealed class AsciiTagCreator : ITiffTagCreator
{
    public TiffDataType CreateInstance(ushort flags)
    {
        return new TiffASCIIType(flags);
    }
}
