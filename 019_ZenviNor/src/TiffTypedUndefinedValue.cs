/*
 * Extends TiffUndefinedType with a settable TiffDataType array, stored and returned as the same
 * array reference.
 */
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.TiffTagTypes;

internal sealed class TiffTypedUndefinedValue : TiffUndefinedType
{
    private TiffDataType[] dataTypes;

    public TiffDataType[] GetDataTypes()
    {
        return this.dataTypes;
    }

    public void SetDataTypes(TiffDataType[] value)
    {
        this.dataTypes = value;
    }
}
