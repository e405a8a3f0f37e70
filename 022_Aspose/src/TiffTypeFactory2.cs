/*
 * Resolves every TIFF data type code to a TiffAsciiDataType built with that code.
 */
using Aspose.PSD.FileFormats.Tiff;

internal sealed class TiffTypeFactory2 : ITiffTypeResolver
{
    public TiffTypeFactory2() { }

    public TiffDataType GetDataType(ushort code)
    {
        return new TiffAsciiDataType(code);
    }
}
