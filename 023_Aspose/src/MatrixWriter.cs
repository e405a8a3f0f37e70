/*
 * Copies a rectangle of colour values into a grid as wide as the stride, mirroring columns so that
 * column x lands at stride - x - 1. It writes into the pixel list when one exists. Otherwise it
 * seeks in the output and writes 4 bytes per pixel.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class MatrixWriter : ITileSource
{
    public MatrixWriter(int w, int h) : base(new GridPoint(w, h))
    {
    }
    public override void WriteMatrix(ImageRegion image, int[] colors, Extent x, Extent y)
    {
        int stride = GetSize().GetX();
        int h = image.Height();
        int w = image.Width();
        int left = image.Left();
        int top = image.Top();
        IList<int> pixels = this.GetPixels();
        if (pixels != null)
        {
            for (int i = 0; i < h; i++)
            {
                int tj = (i + top) * stride;
                for (int j = 0; j < w; j++)
                {
                    // colors is column-major, with row i of column j at i + j * h. With stride 10
                    // and left 2, column 0 goes to x = 7.
                    int add = stride - (j + left) - 1;
                    pixels[add + tj] = colors[i + j * h];
                }
            }
            return;
        }

        int index = 0;
        for (int i = 0; i < w; i++)
        {
            int add = stride - (i + left) - 1;
            for (int j = 0; j < h; j++)
            {
                int tj = (j + top) * stride;
                // Byte offset of the pixel at 4 bytes each. The loops run column by column, so
                // index follows the same order as colors.
                int pos = (add + tj) * 4;
                this.GetOutput().Seek(pos, SeekMode.Begin);
                this.GetOutput().Write(BitConverter.GetBytes(colors[index++]), 0, 4);
            }
        }
    }
}
