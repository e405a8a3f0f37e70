/// <summary>
/// Writes a rectangle of pixels into a layout-sized target. The target is the in-memory pixel
/// buffer when one exists, otherwise the backing stream at 4 bytes per pixel. Source column x +
/// left becomes destination row height - 1 - (x + left), and source row y + top becomes the
/// destination column.
/// </summary>
internal sealed class VerticalFlipProcessor : Argb32PixelLoader
{
    public VerticalFlipProcessor(int width, int height) : base(new Aspose.PSD.Size(width, height))
    {
    }

    public override void Process(Aspose.PSD.Rectangle rectangle, int[] pixels, Aspose.PSD.Point layoutStart, Aspose.PSD.Point layoutEnd)
    {
        Aspose.PSD.Size layoutSize = this.GetSize();
        int width = layoutSize.Width;
        int height = layoutSize.Height;
        int width2 = rectangle.Width;
        int height2 = rectangle.Height;
        int top = rectangle.Top;
        int left = rectangle.Left;

        if (this.GetPixelBuffer() != null)
        {
            System.Collections.Generic.IList<int> list = this.GetPixelBuffer();
            for (int i = 0; i < width2; i++)
            {
                // Example: in a layout 4 wide and 3 high, the pixel at column 0, row 1 goes to
                // index (3 - 0 - 1) * 4 + 1 = 9.
                int num5 = ((height - (i + left)) - 1) * width;
                for (int j = 0; j < height2; j++)
                {
                    int index = j + top;
                    list[index + num5] = pixels[i + (j * width2)];
                }
            }
            return;
        }

        // num8 walks the source pixels in row-major order, matching the row-outer loops. Each
        // pixel gets its own Seek and a 4-byte write in BitConverter's machine byte order.
        int num8 = 0;
        for (int k = 0; k < height2; k++)
        {
            int num10 = k + top;
            for (int m = 0; m < width2; m++)
            {
                int num12 = ((height - (m + left)) - 1) * width;
                int offset = (num10 + num12) * 4;
                this.GetBackingStream().Seek(offset, Aspose.PSD.SeekOrigin.Begin);
                this.GetBackingStream().Write(System.BitConverter.GetBytes(pixels[num8++]), 0, 4);
            }
        }
    }
}
