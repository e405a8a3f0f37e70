/*
 * Handles only the STL format. Convert casts the image to StlImage, so call CanDecode first,
 * because other image types throw.
 */
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Stl;

internal sealed class StlFormatHandler : ImageHandlerBase
{
    public List<FileFormat> GetSupportedFormats()
    {
        return new List<FileFormat> { FileFormat.STL };
    }

    public bool CanDecode(Image image)
    {
        return image is StlImage;
    }

    public IRangeSet Convert(Image image, int index)
    {
        return new StlImageBounds((StlImage)image, index);
    }
}
