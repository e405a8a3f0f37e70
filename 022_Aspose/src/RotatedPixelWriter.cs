/*
 * Writes incoming pixel rectangles rotated a quarter turn. They go into the loader's pixel list
 * when one exists, and otherwise into its backing stream as 4-byte values.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.Sources;
using System.Collections.Generic;

internal sealed class RotatedPixelWriter : Argb32PixelLoader
{
    public RotatedPixelWriter(int width, int height) : base(new Size(width, height))
    {
    }
    public override void Process(Rectangle rectangle, int[] values, Point source, Point destination)
    {
        int width = this.GetSize().Width;
        int regionWidth = rectangle.Width;
        int height = rectangle.Height;
        int top = rectangle.Top;
        int left = rectangle.Left;
        IList<int> list = this.GetPixelBuffer();
        if (list != null)
        {
            for (int i = 0; i < regionWidth; i++)
            {
                int columnOffset = (i + left) * width;
                for (int j = 0; j < height; j++)
                {
                    // Source row y lands in column width - y - 1 of row x, so with width 4, pixel
                    // x 1, y 0 goes to index 3 + 4 = 7.
                    int rowIndex = width - (j + top) - 1;
                    list[rowIndex + columnOffset] = values[i + j * regionWidth];
                }
            }
        }
        else
        {
            int valueIndex = 0;
            for (int k = 0; k < height; k++)
            {
                int rowIndex = width - (k + top) - 1;
                for (int l = 0; l < regionWidth; l++)
                {
                    int columnOffset = (l + left) * width;
                    // The stream holds 4 bytes per pixel, so each value is written at its index
                    // times 4, in BitConverter byte order.
                    int position = (rowIndex + columnOffset) * 4;
                    this.GetBackingStream().Seek((long)position, SeekOrigin.Begin);
                    this.GetBackingStream().Write(BitConverter.GetBytes(values[valueIndex++]), 0, 4);
                }
            }
        }
    }
}
