using System;
using System.Collections.Generic;

/// <summary>
/// Writes pixel regions into a buffer or stream with both axes mirrored.
/// </summary>
internal sealed class FlippedPixelWriter : ITileSource
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FlippedPixelWriter"/> class.
    /// </summary>
    ///
    /// <param name="width">
    /// The width.
    /// </param>
    ///
    /// <param name="height">
    /// The height.
    /// </param>
    public FlippedPixelWriter(int width, int height)
        : base(new GridPoint(width, height))
    {
    }

    /// <summary>
    /// Writes the pixels of the specified <see cref="ImageRegion"/>, mirrored horizontally and vertically.
    /// </summary>
    /// <param name="bounds">The region of the image to write.</param>
    /// <param name="scan0">The pixels to write, row by row.</param>
    /// <param name="start">The start extent.</param>
    /// <param name="end">The end extent.</param>
    public override void WritePixels(ImageRegion bounds, int[] scan0, Extent start, Extent end)
    {
        // Variables.
        int y, x, dstRow, dstX;
        // Both axes are mirrored, so a pixel at region column x, row y of a 10x4 image with left 0
        // and top 0 lands at column 9 - x, row 3 - y.
        int imageHeight = GetSize().GetY(), imageWidth = GetSize().GetX();
        int regionWidth = bounds.GetWidth(), regionHeight = bounds.GetHeight(), position = 0;

        // Get top and left coord.
        int top = bounds.GetTop();
        int left = bounds.GetLeft();

        // Check if we are writing to a buffer.
        IList<int> buffer = this.GetPixelBuffer();
        if (buffer != null)
        {
            for (y = 0; y < regionHeight; y++)
            {
                // The destination row counts up from the bottom, so the first source row fills the
                // last image row; for height 4 and top 1, y 0 maps to row 2.
                dstRow = (imageHeight - (y + top) - 1) * imageWidth;
                for (x = 0; x < regionWidth; x++)
                {
                    // The destination column counts in from the right edge; for width 10 and left
                    // 2, x 0 maps to column 7.
                    dstX = imageWidth - (x + left) - 1;
                    // The scan0 position runs over the region row by row, so scan0 must hold at
                    // least regionWidth times regionHeight values.
                    buffer[dstX + dstRow] = scan0[position++];
                }
            }
        }
        else
        {
            // No buffer so write to the output stream.
            for (y = 0; y < regionHeight; y++)
            {
                dstRow = (imageHeight - (y + top) - 1) * imageWidth;
                for (x = 0; x < regionWidth; x++)
                {
                    dstX = imageWidth - (x + left) - 1;
                    // Each pixel takes four bytes in the stream, so the byte offset is the pixel
                    // index times 4.
                    int num = (dstX + dstRow) * 4;
                    this.GetOutput().Seek((long)num, SeekMode.Begin);
                    // BitConverter uses the machine byte order, so on a little-endian machine the
                    // lowest color byte is written first.
                    this.GetOutput().Write(BitConverter.GetBytes(scan0[position++]), 0, 4);
                }
            }
        }
    }
}
