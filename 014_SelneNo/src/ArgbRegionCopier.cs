/*
 * Copies a rectangular region of a 32-bit ARGB image into an IArgbPixelWriter, using the target
 * width and height given at construction to locate source rows. CopyRegion takes one of three
 * paths. When the int buffer exists and the rectangle covers the whole image, it forwards each
 * buffer region from bxly(true) unchanged. When the rectangle covers only part of the image, it
 * gathers the rows into a new array. Without an int buffer, it reads four bytes per pixel from a
 * memory copy of the stream buffer.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions;

internal sealed class ArgbRegionCopier : IPixelSource
{
    readonly Argb32PixelBuffer image;
    readonly IArgbPixelWriter target;
    readonly int targetImageWidth;
    readonly int targetImageHeight;
    public ArgbRegionCopier(Argb32PixelBuffer image, IArgbPixelWriter target, int targetImageWidth, int targetImageHeight)
    {
        this.image = image;
        this.target = target;
        this.targetImageWidth = targetImageWidth;
        this.targetImageHeight = targetImageHeight;
    }
    public void CopyRegion(Rectangle rectangle)
    {
        int rectWidth = rectangle.Width;
        int rectHeight = rectangle.Height;
        int i;
        int j;
        int left = rectangle.Left;
        int top = rectangle.Top;
        int imageWidth = targetImageWidth;
        int imageHeight = targetImageHeight;
        if (image.GetIntBuffer() != null)
        {
            if (left == 0 && top == 0 && rectWidth == imageWidth && rectHeight == imageHeight)
            {
                foreach (BufferRegion<int> t in image.GetIntBuffer().bxly(true))
                {
                    this.target.SaveArgb32Pixels(new Rectangle((left + t.Bounds.Left), (top + t.Bounds.Top), t.Bounds.Width, t.Bounds.Height), t.Data);
                }
            }
            else
            {
                // Packs the region row by row: for left 2, top 1, rectangle width 3 and image
                // width 10, row 0 reads source indices 12 to 14 into lockData 0 to 2.
                var lockData = new int[rectWidth * rectHeight];
                var pixels = image.GetIntBuffer();
                for (i = 0; i < rectHeight; i++)
                {
                    int lockRow = (i * rectWidth);
                    int imageRow = ((i + top) * imageWidth);
                    for (j = 0; j < rectWidth; j++)
                    {
                        int pixelNum = j + left + imageRow;
                        int p = j + lockRow;
                        lockData[p] = pixels[pixelNum];
                    }
                }

                this.target.SaveArgb32Pixels(rectangle, lockData);
            }
        }
        else
        {
            // Each pixel takes four bytes in the stream, so in the same example the first pixel is
            // read at byte offset 48; a read shorter than four bytes throws ImageException.
            var buffer = new byte[4];
            var lockData = new int[rectWidth * rectHeight];
            using (var streamContainer = new StreamContainer(new System.IO.MemoryStream(image.GetStreamBuffer().ToBytes()), true))
            {
                for (i = 0; i < rectHeight; i++)
                {
                    int lockRow = (i * rectWidth);
                    int imageRow = ((i + top) * imageWidth);
                    for (j = 0; j < rectWidth; j++)
                    {
                        int pixelNum = (j + left + imageRow) * 4;
                        int p = j + lockRow;
                        streamContainer.Seek(pixelNum, SeekOrigin.Begin);
                        if (streamContainer.Read(buffer) != buffer.Length)
                        {
                            throw new ImageException(StringTable.GetString(1522787475));
                        }

                        // BitConverter builds the int in the machine's byte order.
                        lockData[p] = BitConverter.ToInt32(buffer, 0);
                    }
                }
            }

            this.target.SaveArgb32Pixels(rectangle, lockData);
        }
    }
}
