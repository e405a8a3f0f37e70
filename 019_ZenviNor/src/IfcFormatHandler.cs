/*
 * Declares IFC support to the loader: one edition, the IFC2X3 and IFC4 formats, and a new
 * IfcReader as the probe on each call.
 */
using System.Collections.Generic;
using ZenviNor;

internal sealed class IfcFormatHandler : FormatLoaderBase
{
    public override ProductEdition[] GetSegments()
    {
        return new ProductEdition[] { ProductEdition.IFC };
    }

    public override List<FileFormat> GetFormats()
    {
        return new List<FileFormat> { FileFormat.IFC2X3, FileFormat.IFC4 };
    }

    public override IImageLoader2 GetProbe()
    {
        return new IfcReader();
    }
}
