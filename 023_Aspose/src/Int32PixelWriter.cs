/*
 * Writes a block of int pixels either directly into the list from d() or, when that list is null,
 * as four BitConverter bytes per value at seek positions in llr().
 */
using System.Collections.Generic;
using System;

internal sealed class Int32PixelWriter : ITileSource
{
    public Int32PixelWriter(int width, int height)
        : base(new GridPoint(width, height))
    {
    }

    public override void WriteInts(ImageRegion region, int[] values, Extent sourceExtent, Extent destinationExtent)
    {
        int i;
        int j;
        int k;
        int l;
        int widthCache = lls().GetX();
        int height = region.c();
        int intX = region.t();
        int intY = region.B();
        int basey = region.n();
        IList<int> rgbData = this.d();
        if (rgbData != null)
        {
            for (i = 0; i < height; i++)
            {
                // values is column-major, so entry (row i, column j) is at i + j*height. With
                // height 2, row 1 column 0 is index 1 and row 0 column 1 is index 2.
                var basey2 = (i + basey) * widthCache;
                for (j = 0; j < intX; j++)
                {
                    var xPlusIntX = j + intY;
                    rgbData[xPlusIntX + basey2] = values[i + (j * height)];
                }
            }

            return;
        }

        var step = 0;
        for (k = 0; k < intX; k++)
        {
            var xPlusIntX = k + intY;
            for (l = 0; l < height; l++)
            {
                var basey2 = (l + basey) * widthCache;
                // The outer loop runs over columns, so reading values in sequence matches the same
                // column-major order. Each element takes 4 bytes, hence the multiply.
                var offset = (xPlusIntX + basey2) * 4;
                llr().KziFd(offset, default(SeekMode));
                llr().KziFd(BitConverter.GetBytes(values[step++]), 0, 4);
            }
        }
    }
}
