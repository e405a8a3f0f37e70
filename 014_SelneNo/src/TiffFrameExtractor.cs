/*
 * Returns PSD path resources converted from a TIFF frame, or an empty array for any other raster
 * image; a null image throws.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Tiff;

internal static class TiffFrameExtractor
{
    public static PsdResource[] ExtractFrames(RasterImage image)
    {
        if (image == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312536856));
        if (image is TiffFrame)
            return TiffPathConverter.ConvertPaths((TiffFrame)image);
        return new PsdResource[]
        {
        };
    }
}
