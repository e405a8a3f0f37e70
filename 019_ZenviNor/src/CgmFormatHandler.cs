/*
 * Declares CGM as the only supported format, recognizes images by type and wraps a CgmImage with a
 * page index in a CgmImageBounds. Convert casts without checking, so a non-CGM image throws
 * InvalidCastException; call CanDecode first.
 */
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Cgm;
using ZenviNor.ImageOptions;

internal sealed class CgmFormatHandler : ImageHandlerBase
{
    public List<FileFormat> GetSupportedFormats()
    {
        return new List<FileFormat>
        {
            FileFormat.CGM
        };
    }

    public bool CanDecode(Image image)
    {
        return image is CgmImage;
    }

    public IRangeSet Convert(Image image, int pageIndex)
    {
        return new CgmImageBounds((CgmImage)image, pageIndex);
    }
}
