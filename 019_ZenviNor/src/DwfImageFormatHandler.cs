/*
 * Declares DWF as its only supported format, accepts only DwfImage instances, and converts an
 * image by wrapping it with a page index in a DwfPageBounds2.
 */
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Dwf;

/// <summary>
/// Provides Dwf file format conversion.
/// </summary>
internal sealed class DwfImageFormatHandler : ImageHandlerBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public List<ZenviNor.FileFormat> GetSupportedFormats()
    {
        return new List<ZenviNor.FileFormat> {ZenviNor.FileFormat.Dwf};
    }
    public bool CanDecode(ZenviNor.Image image)
    {
        
            return image is ZenviNor.FileFormats.Dwf.DwfImage;
        
    }
    public IRangeSet Convert(ZenviNor.Image image, int index)
    {
        

        // The cast throws for any image that is not a DwfImage, so CanDecode should pass first.
        return new DwfPageBounds2((ZenviNor.FileFormats.Dwf.DwfImage) image, index);

    }
}
