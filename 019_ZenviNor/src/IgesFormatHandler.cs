/*
 * Handles IGES as its single supported format. It accepts only IgesImage instances and wraps a
 * chosen frame of one in an IgesLineSegment.
 */
using ZenviNor;
using ZenviNor.FileFormats.Iges;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
internal sealed class IgesFormatHandler : ImageHandlerBase
{
    [SpecialName]
    public List<FileFormat> GetSupportedFormats()
    {
        return new List<FileFormat>
        {
            FileFormat.IGES
        };
    }
    public bool CanDecode(Image image)
    {
        return image is IgesImage;
    }
    public IRangeSet Convert(Image image, int frameIndex)
    {
        // The direct cast throws InvalidCastException for any other image type, so CanDecode
        // should be checked first.
        IgesImage igesImage = (IgesImage)image;
        int frameId = frameIndex;
        return new IgesLineSegment(igesImage, frameId);
    }
}
