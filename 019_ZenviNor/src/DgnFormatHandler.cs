/*
 * Advertises DGN V7 as its one format and accepts only DgnImage instances. Convert wraps such an
 * image, with the given options, in a DgnImageInfo. Convert casts without checking, so CanDecode
 * should return true before it is called.
 */
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Dgn;

internal sealed class DgnFormatHandler : ImageHandlerBase
{
    public List<FileFormat> GetSupportedFormats()
    {
        return new List<FileFormat> { FileFormat.DgnV7 };
    }

    public bool CanDecode(Image image)
    {
        return image is DgnImage;
    }

    public IRangeSet Convert(Image image, int options)
    {
        return new DgnImageInfo((DgnImage)image, options);
    }
}
