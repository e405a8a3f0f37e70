/*
 * Builds an alpha mask for an outline that grows outward from the visible pixels of an ARGB block,
 * or inward around its non-opaque pixels. The constructor chooses the pixel test from the clip
 * mode and precomputes a circular weight kernel from the radius. Process then scans the block.
 * Each test stamps the kernel into the mask, scaled by the pixel's alpha, and reports whether the
 * pixel is non-transparent. The box around those pixels, grown by the kernel margin, becomes the
 * full bounds. Process sets the mask and dirty bounds before scanning because the stamping reads
 * both.
 */
using System;
using SelneNo;
/// <summary>
/// Outer or Inner contour loader
/// </summary>
[Label]
internal sealed class OutlinePixelLoader : IPartialArgb32PixelLoader
{
    private readonly PixelTest pixelTest;
    private readonly double radius;
    private readonly double offset;
    private readonly ClipMode clipMode;
    /// <summary>
    /// This is a square of 2*margin+1 rows, and the weights can exceed 255. For example, radius 2
    /// gives margin 2 and a 5x5 kernel, with weights of 765 at the centre, 510 at distance 1, 255
    /// at (2,0), 194 at (2,1) and 43 at (2,2).
    /// </summary>
    private int[][] kernel;
    private byte[] mask;
    private Rectangle dirtyBounds;
    private Rectangle fullBounds;
    public OutlinePixelLoader(double radius, ClipMode clipMode)
    {
        this.radius = radius;
        this.clipMode = clipMode;
        offset = 0d;
        switch (clipMode)
        {
            // Each test both stamps the mask and returns alpha > 0, so in either mode the bounds
            // track the non-transparent pixels.
            case ClipMode.Inside:
                {
                    pixelTest = TestInside;
                    break;
                }
            case ClipMode.Center:
                {
                    // The Center mode is rejected with a format exception.
                    throw new PsdFormatException2(StringTable.GetString(1522736432));
                }
            case ClipMode.Outside:
                {
                    pixelTest = TestOutside;
                    break;
                }
        }
        BuildKernel();
    }

    public byte[] GetMask()
    {
        return mask;
    }

    private void SetMask(byte[] value)
    {
        mask = value;
    }

    public Rectangle GetDirtyBounds()
    {
        return dirtyBounds;
    }

    public void SetDirtyBounds(Rectangle value)
    {
        dirtyBounds = value;
    }

    public Rectangle GetFullBounds()
    {
        return fullBounds;
    }

    private void SetFullBounds(Rectangle value)
    {
        fullBounds = value;
    }

    public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
    {
        // The scan below skips border pixels, so blocks smaller than 3x3 are rejected.
        if (pixelsRectangle.Width < 3 || pixelsRectangle.Height < 3)
        {
            throw new PsdFormatException2(StringTable.GetString(1522736612));
        }
        SetDirtyBounds(pixelsRectangle);
        SetMask(new byte[pixels.Length]);
        // The scan runs from index Width+1 up to Width*(Height-1)-2. It skips the whole first and
        // last rows, the first pixel of the second row and the last pixel of the second-to-last
        // row.
        int first = pixelsRectangle.Width + 1;
        int index;
        int minX;
        int minY;
        int row;
        int maxX;
        int maxY;
        int column;
        int margin;
        int doubleMargin;
        int last;
        for (index = first, minX = int.MaxValue, maxX = int.MinValue,
        minY = int.MaxValue, maxY = int.MinValue,
        last = pixelsRectangle.Width * (pixelsRectangle.Height - 1) - 1; index < last; index++)
        {
            if (pixelTest(pixels, index))
            {
                row = index / pixelsRectangle.Width;
                column = index - row * pixelsRectangle.Width;
                minX = column < minX ? column : minX;
                maxX = column > maxX ? column : maxX;
                minY = row < minY ? row : minY;
                maxY = row > maxY ? row : maxY;
            }
        }
        // If no pixel qualifies, the min and max values stay at their extremes and the full
        // bounds are empty.
        if (maxX < minX || maxY < minY)
        {
            SetFullBounds(new Rectangle(0, 0, 0, 0));
            return;
        }
        var bounds = new Rectangle(minX, minY, maxX - minX + 1, maxY - minY + 1);
        // The extra 0.01 keeps the round-half-to-even rule from rounding down at exactly .5. For
        // example, radius 2.5 gives round(2.51) = 3.
        margin = (int)System.Math.Round(radius + 0.01);
        doubleMargin = margin * 2;
        // The box is grown by the margin on every side and may extend outside the block. For
        // example, (10,10,5,5) with margin 2 becomes (8,8,9,9).
        SetFullBounds(new Rectangle(bounds.X - margin, bounds.Y - margin, bounds.Width + doubleMargin, bounds.Height + doubleMargin));
    }

    private void BuildKernel()
    {
        int y;
        int x;
        int margin = (int)System.Math.Round(radius + 0.01);
        int i;
        int size = (int)System.Math.Round(((double)(margin)) * 2 + 1);
        kernel = new int[size][];
        for (i = 0; i < kernel.Length; i++)
        {
            kernel[i] = new int[size];
        }
        // Only cells within a distance of radius+1 from the centre get a nonzero weight, and the
        // weight falls by 255 for each unit of distance.
        double limit = (radius + 1) * (radius + 1);
        for (y = -margin; y <= margin; y++)
        {
            for (x = -margin; x <= margin; x++)
            {
                if (x * x + y * y <= limit)
                {
                    kernel[y + margin][x + margin] = (int)(((double)(255)) * (radius + 1 - System.Math.Sqrt((double)(x * x + y * y) + offset)));
                }
            }
        }
    }

    private void ApplyKernel(int index, byte alpha)
    {
        int value;
        int margin = (int)System.Math.Round(radius + 0.01);
        // The column is taken from the index modulo the block width and is used for the side-edge
        // check below.
        int column = index % GetDirtyBounds().Width;
        for (int dy = -margin; dy <= margin; dy++)
        {
            for (int dx = -margin; dx <= margin; dx++)
            {
                // The column is bounded too, so stamps stop at the side edges instead of wrapping
                // into the neighbouring row.
                int target = index + dy * GetDirtyBounds().Width + dx;
                int targetColumn = column + dx;
                byte current;
                int weight;
                if (target >= 0 && target < GetMask().Length && targetColumn >= 0 && targetColumn < GetDirtyBounds().Width)
                {
                    weight = kernel[dy + margin][dx + margin];
                    if (weight != 0)
                    {
                        current = this.mask[target];
                        // Mask entries that are already 255 are left alone, and a nonzero entry
                        // keeps the larger value, so overlapping stamps never lower the mask.
                        if (current < 255)
                        {
                            // Lower alpha reduces the weight by 255-alpha before clamping to
                            // 0..255. For example, weight 510 and alpha 128 give 510-127 = 383,
                            // which clamps to 255.
                            value = weight - ((int)255 - alpha);
                            value = value < 0 ? 0 : value > 255 ? 255 : value;
                            if (current != 0)
                            {
                                value = System.Math.Max((int)current, value);
                            }
                            this.mask[target] = ((byte)value);
                        }
                    }
                }
            }
        }
    }

    private bool TestOutside(int[] pixels, int index)
    {
        // The alpha byte is masked after the shift, so negative ARGB ints still yield 0..255.
        int alpha = ((pixels[index] >> 24) & 0xFF);
        if (alpha != 0)
        {
            ApplyKernel(index, (byte)alpha);
        }
        return alpha > 0;
    }

    private bool TestInside(int[] pixels, int index)
    {
        int alpha = ((pixels[index] >> 24) & 0xFF);
        if (alpha < 255)
        {
            // Stamps around every pixel that is not fully opaque, weighted by its transparency, so
            // alpha 0 stamps at full strength.
            ApplyKernel(index, unchecked((byte)(0xFF - alpha)));
        }
        return alpha > 0;
    }

    private delegate bool PixelTest(int[] pixels, int index);
}
