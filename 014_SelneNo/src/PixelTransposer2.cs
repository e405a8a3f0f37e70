/*
 * Copies a block of 64-bit pixels into the surface with rows and columns swapped. It writes into
 * the pixel cache array when there is one and otherwise into the cache stream; the 32-bit Process
 * is not supported.
 */
using System;
using System.Threading.Tasks;
using SelneNo;

internal sealed class PixelTransposer2 : PixelLoaderBase
{
    public override void Process(Rectangle bounds, int[] sourceInts, Point topLeft, Point sourceOrigin)
    {
        throw new System.NotSupportedException();
    }

    public override void Process64(Rectangle bounds, long[] sourceInts, Point topLeft, Point sourceOrigin)
    {
        var source = sourceInts;
        var argSurface = this;
        var rowStride = GetSize().Width;
        var width = bounds.Width;
        var height = bounds.Height;
        var offsetY = bounds.Top;
        var left = bounds.Left;
        var targetList = GetPixelCache();
        if (targetList != null)
        {
            Parallel.For(0, width, delegate(int x)
            {
                // Example: with Left 2, GetSize().Width 10 and Top 1, source pixel (x 0, i 3) goes
                // to index 4 + 20 = 24.
                var columnOffset = (x + left) * rowStride;
                for (var i = 0; i < height; i++)
                {
                    var row = i + offsetY;
                    targetList[row + columnOffset] = source[x + (i * width)];
                }
            });
            return;
        }

        Parallel.For(0, height, delegate(int y)
        {
            int x;
            var row = y + offsetY;
            var rowStart = y * width;
            for (x = 0; x < width; x++)
            {
                var columnOffset = (x + left) * rowStride;
                var position = (row + columnOffset) * sizeof(long);
                // Seek and Write share the stream's position, so the pair is locked together;
                // otherwise another row's Seek could move the position between them. Each value
                // takes 8 bytes, which is why the index is scaled by sizeof(long).
                lock (argSurface.GetCacheStream())
                {
                    argSurface.GetCacheStream().Seek(position, SeekOrigin.Begin);
                    argSurface.GetCacheStream().Write(BitConverter.GetBytes(source[rowStart + x]), 0, sizeof(long));
                }
            }
        });
    }
}
