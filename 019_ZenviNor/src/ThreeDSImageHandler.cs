/*
 * Declares 3DS as supported, accepts only ThreeDSImage instances, and wraps the cast image with
 * the size in ThreeDSBounds.
 */
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.ThreeDS;

internal sealed class ThreeDSImageHandler : ImageHandlerBase
{
    public List<FileFormat> GetSupportedFormats()
    {
        return new List<FileFormat>() { FileFormat.ThreeDS };
    }

    public bool CanDecode(Image image)
    {
        return image is ThreeDSImage;
    }

    public IRangeSet Convert(Image image, int size)
    {
        return new ThreeDSBounds((ThreeDSImage)image, size);
    }
}
