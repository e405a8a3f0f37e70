/*
 * Copies a column-major block of pixels into a bottom-up raster. When an in-memory destination
 * buffer is attached, it writes straight into that buffer. Otherwise it writes 4-byte values into
 * the raster's stream.
 */
using System;
using System.Threading.Tasks;

internal sealed class ParallelPixelWriter : BlockOperation
{
    public ParallelPixelWriter(int width, int height)
        : base(new Bitmap3(width, height))
    {
    }

    /// <summary>
    /// Writes the pixels of a region into the destination buffer, or into the raster stream when no buffer is attached
    /// </summary>
    /// <param name="region">Region to write</param>
    /// <param name="pixels">Source pixels, stored column by column</param>
    public override unsafe void WritePixels(BlockRegion region, int[] pixels, ColorBuffer foreground, ColorBuffer background)
    {
        var rasterHeight = this.GetRaster().GetHeight();
        var stride = this.GetRaster().GetStride();
        var height = region.GetHeight();
        var width = region.GetWidth();
        var left = region.GetLeft();
        var top = region.GetTop();
        var destination = this.GetDestination();
        // Pinning keeps the source pointer valid while the parallel loops read through it. The pin
        // is released when the method returns.
        using var ptrSource = new PinnedArray<int>(pixels);
        int* source = ptrSource.GetPointer();
        if (destination != null)
        {
            // Each iteration writes its own raster row, so the buffer path needs no lock.
            Parallel.For(0, height, i =>
            {
                // Rows are stored bottom-up. With rasterHeight 10, top 2 and i 0, the row start is
                // (10-2-0-1)*stride, which is row 7.
                var destIndex = (rasterHeight - (i + top) - 1) * stride;
                for (var j = 0; j < width; j++)
                {
                    var index = j + left;
                    // The source is column-major, so pixel (row i, column j) sits at i + j*height.
                    destination[index + destIndex] = source[i + j * height];
                }
            });
        }
        else
        {
            Parallel.For(0, width, j =>
            {
                var index = j + left;
                var columnStart = j * height;
                for (var i = 0; i < height; i++)
                {
                    var destIndex = (rasterHeight - (i + top) - 1) * stride;
                    // The stream offset is the pixel index times 4 bytes, one int per pixel.
                    var dest = (index + destIndex) * 4;
                    // Seek and Write must happen together, because parallel columns share one
                    // stream position.
                    lock (this.GetStream().GetSyncRoot())
                    {
                        this.GetStream().Seek((long)dest, SeekMode.Begin);
                        this.GetStream().Write(BitConverter.GetBytes(source[columnStart + i]), 0, 4);
                    }
                }
            });
        }
    }
}
