/*
 * Copies a rectangle of the image's pixels, as 32-bit ARGB integers, to an IPixelWriter through
 * SaveArgb32Pixels. When bsip() is non-null, a rectangle covering the whole frame is written tile
 * by tile, and any other rectangle is first gathered into a width × height array. Otherwise the
 * pixels are read four bytes at a time from a memory stream over bsiq().ToBytes().
 */
using SelneNo;

internal sealed class RegionCopier : IRegionInvalidator
{
    private readonly PixelProcessorBase image;
    private readonly IPixelWriter writer;
    private readonly int imageWidth;
    private readonly int imageHeight;

    public RegionCopier(PixelProcessorBase image, IPixelWriter bitmap, int width, int height)
    {
        this.image = image;
        this.writer = bitmap;
        this.imageWidth = width;
        this.imageHeight = height;
    }

    /// <summary>
    /// Source offsets are not clipped, so the rectangle is expected to lie inside the imageWidth ×
    /// imageHeight frame.
    /// </summary>
    public void __ncde202f9ef21f9d6f31775b1(Rectangle rectangle)
    {
        int width = rectangle.Width;
        int height = rectangle.Height;

        int x, y;
        int x0 = rectangle.Left;
        int y0 = rectangle.Top;
        int frameWidth = this.imageWidth;
        int frameHeight = this.imageHeight;

        if (this.image.bsip() != null)
        {
            // Only an exact full-frame rectangle takes the tile path, and each tile is written at
            // its own bounds because x0 and y0 are 0.
            if (x0 == 0 && y0 == 0 && width == frameWidth && height == frameHeight)
            {
                // simple
                foreach (ImageTile<int> tile in this.image.bsip().ayjm(true))
                {
                    this.writer.SaveArgb32Pixels(new Rectangle(x0 + tile.bounds.Left, y0 + tile.bounds.Top, tile.bounds.Width, tile.bounds.Height), tile.data);
                }
            }
            else
            {
                // complex one: first make an array, then store it.
                int[] data = new int[width * height];
                var row = this.image.bsip();
                for (y = 0; y < height; y++)
                {
                    int yoffs = y * width;
                    // Source rows are frameWidth apart and destination rows are width apart. With
                    // frame width 100 and a 20 × 3 rectangle at (10, 5), pixel (2, 1) reads offset
                    // 2 + 10 + 600 = 612 and is stored at 2 + 20 = 22.
                    int yoffsRow = (y + y0) * frameWidth;
                    for (x = 0; x < width; x++)
                    {
                        int offs = x + x0 + yoffsRow;
                        int doffs = x + yoffs;
                        data[doffs] = row[offs];
                    }
                }

                this.writer.SaveArgb32Pixels(rectangle, data);
                return;
            }
        }
        else
        {
            var buffer = new byte[4];
            var data = new int[width * height];
            using (var memstream = new StreamContainer(new System.IO.MemoryStream(this.image.bsiq().ToBytes()), true))
            {
                for (y = 0; y < height; y++)
                {
                    int yoffs = y * width;
                    int yoffsRow = (y + y0) * frameWidth;
                    for (x = 0; x < width; x++)
                    {
                        // These are the same offsets as above, times 4 bytes per pixel: 612
                        // becomes byte 2448.
                        int offs = (x + x0 + yoffsRow) * 4;
                        int doffs = x + yoffs;
                        memstream.Seek(offs, SeekOrigin.Begin);
                        if (memstream.Read(buffer) != buffer.Length)
                        {
                            throw new SelneNo.CoreExceptions.ImageException(StringDecoder.DecodeString(312914656));
                        }

                        // BitConverter builds the integer from the four bytes in the machine's
                        // byte order.
                        data[doffs] = System.BitConverter.ToInt32(buffer, 0);
                    }
                }
            }

            this.writer.SaveArgb32Pixels(rectangle, data);
        }
    }
}
