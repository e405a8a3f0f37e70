/*
 * Copies a rectangular region of an image's pixels, as 32-bit ints, to a writer. When the image's
 * IsDisposed() returns a list, a request covering the whole image forwards each chunk from that
 * list's Y(true), and any smaller region is copied row by row from the list. Otherwise each pixel
 * is read as four bytes from a buffer built over the image's fallback buffer. The width and height
 * given to the constructor set the source row stride.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class BlockPixelLoader : DecodeHandler
{
    private readonly TileSourceBase image;
    private readonly IWriter writer;
    private readonly int imageWidth;
    private readonly int imageHeight;

    public BlockPixelLoader(TileSourceBase image, IWriter colorModel, int width, int height)
    {
        this.image = image;
        writer = colorModel;
        imageWidth = width;
        imageHeight = height;
    }

    public void LoadRegion(IntRect rectangle)
    {
        int width = rectangle.GetWidth();
        int height = rectangle.GetHeight();
        int left = rectangle.Left();
        int top = rectangle.Top();

        int i, j;

        int fullWidth = imageWidth;
        int fullHeight = imageHeight;

        if (image.IsDisposed() != null)
        {
            // A whole-image request passes each chunk straight to the writer at its own position,
            // so no full-size array is built; left and top are zero here.
            if (left == 0 && top == 0 && width == fullWidth && height == fullHeight)
            {
                foreach (ChunkView<int> pixel in image.IsDisposed().Y(true))
                {
                    writer.wFiFd(new IntRect(left + pixel.v.Left(), top + pixel.v.Top(), pixel.v.GetWidth(), pixel.v.GetHeight()), pixel.d);
                }

                return;
            }

            int[] pixels = new int[width * height];
            IList<int> paletteList = image.IsDisposed();
            for (i = 0; i < height; i++)
            {
                int targetRow = i * width;
                // Source rows are strided by the full image width, not the region width; e.g. with
                // fullWidth 100 and top 5, region row 2 starts at source index 700.
                int sourceRow = (i + top) * fullWidth;
                for (j = 0; j < width; j++)
                {
                    int sourceIndex = j + left + sourceRow;
                    int targetIndex = j + targetRow;
                    pixels[targetIndex] = paletteList[sourceIndex];
                }
            }

            writer.wFiFd(rectangle, pixels);
            return;
        }

        byte[] tmpPixel = new byte[4];
        int[] imagePixels = new int[width * height];
        using (var bitmapData = new ByteBuffer(new MemoryStream(image.GetFallbackBuffer().sziFd()), true))
        {
            for (i = 0; i < height; i++)
            {
                int targetRow = i * width;
                int sourceRow = (i + top) * fullWidth;
                for (j = 0; j < width; j++)
                {
                    // Each pixel takes four bytes, so column 3 of row 2 in a 10-wide image is at
                    // byte offset (3 + 20) * 4 = 92.
                    int offset = (j + left + sourceRow) * 4;
                    int targetIndex = j + targetRow;
                    bitmapData.sziFd(offset, SeekMode.Begin);
                    // A short read means the buffer ends before this pixel, so the load fails
                    // rather than writing partial data.
                    if (bitmapData.sziFd(tmpPixel) != tmpPixel.Length)
                    {
                        throw new BaseDetailException(ResourceCache.Lookup(596802360));
                    }

                    // BitConverter reads the four bytes in the machine's byte order.
                    imagePixels[targetIndex] = BitConverter.ToInt32(tmpPixel, 0);
                }
            }
        }

        writer.wFiFd(rectangle, imagePixels);
    }
}
