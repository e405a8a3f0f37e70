/*
 * Writes a rectangle of int pixels into the cached raster. The pixels go either into the in-memory
 * pixel list or, when that list is null, into the backing stream at four bytes per pixel.
 */
using ZenviNor;
using System;
using System.Collections.Generic;

internal sealed class RasterRegionWriter : CachedRasterBuffer
{
    public override void FillRegion(
        Rectangle rectangle,
        int[] bmpData,
        Point relativePoint,
        Point imagePoint)
    {
        var containerSize = this.GetSize();

        var indexRow = containerSize.Width;
        var pixelsWidth = rectangle.Width;
        var pixelsHeight = rectangle.Height;
        var top = rectangle.Top;
        var left = rectangle.Left;

        IList<int> pixels = this.GetPixels();

        if (pixels != null)
        {
            // Copy to managed structure
            for (int xPos = 0; xPos < pixelsWidth; xPos++)
            {
                // The target index is (xPos + left) * Width + (yPos + top). For example, with
                // width 100, left 2, top 3, xPos 0 and yPos 1, the index is 204. The source
                // bmpData is read row by row.
                var valX = (xPos + left) * indexRow;
                for (int yPos = 0; yPos < pixelsHeight; yPos++)
                {
                    var valY = yPos + top;
                    pixels[valY + valX] = bmpData[xPos + yPos * pixelsWidth];
                }
            }
        }
        else
        {
            var ctr = 0;
            for (int yPos = 0; yPos < pixelsHeight; yPos++)
            {
                var valY = yPos + top;
                for (int xPos = 0; xPos < pixelsWidth; xPos++)
                {
                    var valX = (xPos + left) * indexRow;
                    // This is the same index scaled by 4 to a byte offset. With yPos as the outer
                    // loop, ctr equals xPos + yPos * pixelsWidth, so it matches the list branch's
                    // source order.
                    var id = (valY + valX) * 4;
                    this.GetStream().Seek(id, ZenviNor.SeekOrigin.Begin);
                    // Each int is written in BitConverter's platform byte order.
                    this.GetStream().Write(BitConverter.GetBytes(bmpData[ctr++]), 0, 4);
                }
            }
        }
    }
}
