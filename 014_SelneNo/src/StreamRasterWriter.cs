/*
 * Writes 64-bit pixels into a destination turned a quarter turn. Source column x goes to
 * destination row height - 1 - x, and source row y goes to destination column y. The 32-bit
 * Process is not supported. With an in-memory pixel cache, columns are written in parallel;
 * otherwise each pixel is written as 8 bytes to the cache stream.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

internal sealed class StreamRasterWriter : PixelLoaderBase
{
    public override void Process(SelneNo.Rectangle area, int[] data, SelneNo.Point sourcePoint, SelneNo.Point destPoint)
    {
        throw new NotSupportedException();
    }

    public override void Process64(SelneNo.Rectangle area, long[] data, SelneNo.Point sourcePoint, SelneNo.Point destPoint)
    {
        int height = this.GetSize().Height;
        int width = this.GetSize().Width;
        int areawidth = area.Width;
        int areaheight = area.Height;
        int top = area.Top;
        int left = area.Left;

        IList<long> output = this.GetPixelCache();

        if (output != null)
        {
            Parallel.For(0, areawidth, n =>
            {
                // For example, height 10, width 4, left 0 and n 2 give startpos (10 - 2 - 1) * 4 =
                // 28, so source row 1 lands at index 29.
                var startpos = (height - (n + left) - 1) * width;

                for (var i = 0; i < areaheight; i++)
                {
                    var coloumnpos = i + top;
                    output[coloumnpos + startpos] = data[n + i * areawidth];
                }
            });
        }
        else
        {
            Parallel.For(0, areaheight, n =>
            {
                var coloumnpos = n + top;
                var positionindata = n * areawidth;

                for (var i = 0; i < areawidth; i++)
                {
                    var startpos = (height - (i + left) - 1) * width;
                    var linepos = (coloumnpos + startpos) * 8;
                    // The lock keeps each Seek and Write together, because the parallel rows share
                    // one stream position. Each byte offset is the pixel index times 8.
                    lock (this.GetCacheStream())
                    {
                        this.GetCacheStream().Seek(linepos, SelneNo.SeekOrigin.Begin);
                        this.GetCacheStream().Write(BitConverter.GetBytes(data[positionindata + i]), 0, 8);
                    }
                }
            });
        }
    }
}
