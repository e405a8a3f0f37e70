/*
 * Writes a rectangle of 32-bit pixels into the loader's image. It uses the in-memory int buffer
 * when there is one, and otherwise writes into the backing stream at four bytes per pixel.
 */
using System;
using System.Collections.Generic;

namespace Aspose.PSD
{
    internal sealed class IntRowWriter : Argb32PixelLoader
    {
        public IntRowWriter(int width, int height) : base(new Size(width, height))
        {
        }

        public override void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
        {
            int imageWidth = this.GetSize().Width;
            int width = rectangle.Width;
            int height = rectangle.Height;
            int top = rectangle.Top;
            int left = rectangle.Left;
            IList<int> buffer = this.GetPixelBuffer();
            // Both paths place pixel (x, y) at slot row + (x + left) * imageWidth. With imageWidth
            // 100, left 2, top 5, x 1 and y 0, that is slot 305, which is stream offset 1220.
            if (buffer != null)
            {
                for (int x = 0; x < width; x++)
                {
                    int columnOffset = (x + left) * imageWidth;
                    for (int y = 0; y < height; y++)
                    {
                        int row = y + top;
                        buffer[row + columnOffset] = pixels[x + y * width];
                    }
                }

                return;
            }

            int index = 0;
            for (int y = 0; y < height; y++)
            {
                int row = y + top;
                for (int x = 0; x < width; x++)
                {
                    int columnOffset = (x + left) * imageWidth;
                    int position = (row + columnOffset) * 4;
                    // Every pixel costs its own seek and a four-byte write, in BitConverter's
                    // platform byte order.
                    this.GetBackingStream().Seek(position, SeekOrigin.Begin);
                    this.GetBackingStream().Write(BitConverter.GetBytes(pixels[index++]), 0, 4);
                }
            }
        }
    }
}
