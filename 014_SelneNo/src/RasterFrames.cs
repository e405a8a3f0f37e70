/*
 * Returns a TiffFrame's path records through PathConverter.ConvertPaths and an empty array for any
 * other raster image, and throws ArgumentNullException on null.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Tiff;

internal static class RasterFrames
{
    public static BinaryRecord[] GetFrames(RasterImage rasterImage)
    {
        if (rasterImage == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522905652));
        }
        if (rasterImage is TiffFrame)
        {
            return PathConverter.ConvertPaths((TiffFrame)rasterImage);
        }
        return new BinaryRecord[0];
    }
}
