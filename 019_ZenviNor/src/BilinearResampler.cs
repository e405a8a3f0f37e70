/*
 * Resizes an image by bilinear sampling. Process gets the source pixels from ResizeBuffer and
 * walks the output rectangle in tiles the size of a PixelBufferFactory buffer. It fills each
 * output pixel by blending four neighbouring source pixels and hands each finished tile to the
 * inner loader. Interpolate weights one 8-bit channel at a time, so alpha, red, green and blue are
 * blended separately and then repacked into one ARGB int.
 */
using ZenviNor;

internal sealed class BilinearResampler : ImageResizer
{
    public override void Process(Rectangle destRect, int[] destinationPixels, Point srcOffset, Point srcSize)
    {
        int[] array = ResizeBuffer(destRect, destinationPixels, srcOffset, srcSize);
        Rectangle rectangle = MapToSourceRectangle(destRect);
        ClipRegion5 buffer = PixelBufferFactory.CreateBuffer(rectangle);
        // Ratio of source size to target size: a source width of 200 and a target width of 100
        // give 2.0, so each output step covers two source pixels.
        double scaleX = (double)GetSourceWidth() / (double)GetTargetWidth();
        double scaleY = (double)GetSourceHeight() / (double)GetTargetHeight();
        IPartialArgb32PixelLoader innerLoader = GetInnerLoader();
        int total = rectangle.Width * rectangle.Height;
        int blockWidth = buffer.GetBounds().Width;
        int blockHeight = buffer.GetBounds().Height;
        int left = rectangle.Left;
        int top = rectangle.Top;
        int offsetX = 0;
        int offsetY = 0;
        int processed = 0;
        // The tile's row stride stays the full buffer width even when blockWidth is clipped, so
        // output pixel (x, y) is always stored at x + y * stride.
        int stride = buffer.GetBounds().Width;
        int sourceWidth = destRect.Width;
        int sourceLeft = destRect.Left;
        int sourceTop = destRect.Top;
        while (processed < total)
        {
            // Clips the tile to the output rectangle. With Left 0, Right 100, offsetX 64 and a
            // 64-wide tile, right is 128, so blockWidth becomes 36.
            int right = left + offsetX + blockWidth;
            if (right > rectangle.Right)
            {
                blockWidth -= right - rectangle.Right;
            }
            int bottom = top + offsetY + blockHeight;
            if (bottom > rectangle.Bottom)
            {
                blockHeight -= bottom - rectangle.Bottom;
            }
            for (int y = 0; y < blockHeight; y++)
            {
                for (int x = 0; x < blockWidth; x++)
                {
                    // Samples at the pixel centre (+0.5), measured from destRect's corner, because
                    // the source rows are destRect.Width long. With scale 0.5, output x 3 maps to
                    // 1.75, giving column 1 and fractionX 0.75.
                    double sourceX = scaleX * (x + left + offsetX + 0.5) - sourceLeft;
                    double sourceY = scaleY * (y + top + offsetY + 0.5) - sourceTop;
                    int column = (int)sourceX;
                    int row = (int)sourceY;
                    double fractionX = sourceX - column;
                    double fractionY = sourceY - row;
                    int index = row * sourceWidth + column;
                    // If the pixel one row down and one to the right would fall past the array,
                    // the nearest pixel is copied instead, with the index clamped to the last
                    // element.
                    if (index + sourceWidth + 1 >= array.Length)
                    {
                        if (index >= array.Length)
                        {
                            index = array.Length - 1;
                        }
                        buffer.GetIndices()[x + y * stride] = array[index];
                        continue;
                    }
                    // At the last column the right neighbour is the pixel itself, so sampling
                    // never wraps into the next row.
                    int rightOffset = column + 1 < sourceWidth ? 1 : 0;
                    int topLeft = array[index];
                    int topRight = array[index + rightOffset];
                    index += sourceWidth;
                    int bottomLeft = array[index];
                    int bottomRight = array[index + rightOffset];
                    double alpha = Interpolate(topLeft, topRight, bottomLeft, bottomRight, fractionX, fractionY, 24);
                    double red = Interpolate(topLeft, topRight, bottomLeft, bottomRight, fractionX, fractionY, 16);
                    double green = Interpolate(topLeft, topRight, bottomLeft, bottomRight, fractionX, fractionY, 8);
                    double blue = Interpolate(topLeft, topRight, bottomLeft, bottomRight, fractionX, fractionY, 0);
                    buffer.GetIndices()[x + y * stride] = (int)alpha << 24 | (int)red << 16 | (int)green << 8 | (int)blue;
                }
            }
            Rectangle block = new Rectangle(left + offsetX, top + offsetY, blockWidth, blockHeight);
            innerLoader.Process(block, buffer.GetIndices(), block.Location, new Point(block.Right, block.Bottom));
            processed += blockWidth * blockHeight;
            // Multi-row tiles step down by their height. Single-row tiles step across and, past
            // the right edge, wrap to the next row with the full buffer width restored.
            if (blockHeight > 1)
            {
                offsetY += blockHeight;
            }
            else
            {
                offsetX += blockWidth;
                if (offsetX >= rectangle.Width)
                {
                    offsetX = 0;
                    offsetY++;
                    blockWidth = buffer.GetBounds().Width;
                }
            }
        }
    }

    /// <summary>
    /// Takes the byte at shift from each corner and blends top with bottom by fractionY, then left
    /// with right by fractionX. The result lies between 0 and 255, and the caller truncates it.
    /// </summary>
    private static double Interpolate(int topLeft, int topRight, int bottomLeft, int bottomRight, double fractionX, double fractionY, int shift)
    {
        byte b = (byte)(topLeft >> shift);
        byte b2 = (byte)(topRight >> shift);
        byte b3 = (byte)(bottomLeft >> shift);
        byte b4 = (byte)(bottomRight >> shift);
        return (1.0 - fractionX) * (b * (1.0 - fractionY) + b3 * fractionY) + fractionX * (b2 * (1.0 - fractionY) + b4 * fractionY);
    }
}
