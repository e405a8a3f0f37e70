/*
 * Copies a rectangular block of pixels into the raster with rotated addressing: the region's x
 * picks a row counted up from the bottom, and its y picks a column counted in from the right. When
 * the base exposes an in-memory pixel list, values go straight into it. Otherwise each pixel is
 * written as four bytes at its computed offset in the stream.
 */
using System;
using System.Collections.Generic;

internal sealed class BitmapPixelWriter2 : CachedRasterBuffer
{
    public override void FillRegion(ZenviNor.Rectangle region, int[] pixels, ZenviNor.Point sourcePoint, ZenviNor.Point targetPoint)
    {
        int height = GetSize().Height;
        int width = GetSize().Width;
        int regionWidth = region.Width;
        int regionHeight = region.Height;
        int top = region.Top;
        int left = region.Left;
        IList<int> list = GetPixels();
        if (list != null)
        {
            for (int x = 0; x < regionWidth; x++)
            {
                // Example: height 10, width 8, left 2, x 0 gives row 10-2-1=7 and offset 56; with
                // top 1 and y 0 the column is 8-1-1=6, so the target index is 62.
                int rowOffset = (height - (x + left) - 1) * width;
                for (int y = 0; y < regionHeight; y++)
                {
                    int column = width - (y + top) - 1;
                    // Source pixels are laid out row by row with stride regionWidth.
                    list[column + rowOffset] = pixels[x + y * regionWidth];
                }
            }
            return;
        }
        int pixelIndex = 0;
        for (int y = 0; y < regionHeight; y++)
        {
            // Loops run y outer and x inner, so reading pixels sequentially with pixelIndex
            // matches the x + y*regionWidth order of the list branch.
            int column = width - (y + top) - 1;
            for (int x = 0; x < regionWidth; x++)
            {
                int rowOffset = (height - (x + left) - 1) * width;
                // Multiplied by 4 because each pixel occupies four bytes in the stream.
                int position = (column + rowOffset) * 4;
                GetStream().Seek(position, ZenviNor.SeekOrigin.Begin);
                // BitConverter emits the int in the machine's byte order.
                GetStream().Write(BitConverter.GetBytes(pixels[pixelIndex++]), 0, 4);
            }
        }
    }
}
