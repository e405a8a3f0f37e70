/*
 * Converts a raster image into a pixel loader.
 */
using System;
using Aspose.PSD;

internal interface IRasterConverter {
    IPixelLoader Convert(RasterImage image);
}
