/*
 * Writes a block of 32-bit pixels into a destination of the size given at construction. The source
 * pixel at column x, row y goes to destination row height-1-x and column width-1-y. It writes into
 * the pixel buffer when one exists, otherwise into the backing stream as 4 bytes per pixel at byte
 * offset index*4.
 */
using System;
using Aspose.PSD;

internal sealed class RotatedWriter : Argb32PixelLoader
{
    public RotatedWriter(int a, int b) : base(new Size(a, b))
    {
    }

    public override void Process(Rectangle a, int[] b, Point c, Point g)
    {
        Size size = GetSize();

        int height = size.Height;
        int width = GetSize().Width;
        int num3 = a.Width;
        int num4 = a.Height;
        int top = a.Top;
        int left = a.Left;
        System.Collections.Generic.IList<int> list = this.GetPixelBuffer();


        if (list != null)
        {
            for (int i = 0; i < num3; i++)
            {
                // With width 4 and height 3, source pixel (0,0) lands at (3-0-1)*4 + (4-0-1) = 11,
                // the last slot.
                int num7 = ((height - ((i + left) + 1)) * width);
                for (int j = 0; j < num4; j++)
                {
                    int index = ((width - (j + top)) - 1);
                    list[index + num7] = b[i + (j * num3)];
                }
            }
        }
        else
        {
            int num5 = 0;
            for (int k = 0; k < num4; k++)
            {
                int num8 = (width - ((k + top)) - 1);
                for (int m = 0; m < num3; m++)
                {
                    int num10 = ((height - (m + left) - 1) * width);
                    int offset = (num8 + num10) * 4;
                    GetBackingStream().Seek(offset, Aspose.PSD.SeekOrigin.Begin);
                    // BitConverter writes the bytes in the machine's byte order.
                    GetBackingStream().Write(BitConverter.GetBytes(b[num5++]), 0, 4);
                }
            }
        }

    }
}
