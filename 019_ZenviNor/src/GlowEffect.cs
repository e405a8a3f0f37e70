/*
 * Computes a glow mask for a region of ARGB pixels. The constructor picks an inside or outside
 * pixel predicate from the alignment and precomputes a circular kernel from the radius. FillRegion
 * scans the pixels, and for each one the predicate stamps the kernel into a byte buffer of the
 * same length, weighted by an intensity taken from alpha, and reports whether the pixel has any
 * alpha. The bounding box of the reported pixels, grown by the kernel margin, becomes the expanded
 * bounds. GetPixelBuffer and GetExpandedBounds return the results after FillRegion.
 */
using ZenviNor;

[StringValue]
internal sealed class GlowEffect : IRegionFiller
{
    private readonly PixelPredicate predicate;

    private readonly double radius;
    private readonly double offset;

    private readonly LineAlignment alignment;

    private int[][] kernel;
    private byte[] pixelBuffer;
    private Rectangle bounds;
    private Rectangle expandedBounds;

    public GlowEffect(double radius, LineAlignment alignment)
    {
        this.radius = radius;
        this.alignment = alignment;
        this.offset = 0d;

        // Center alignment is rejected with a FormatException; only Inside and Outside get a
        // predicate.
        switch (alignment)
        {
            case LineAlignment.Inside:
                this.predicate = new PixelPredicate(this.ProcessInside);
                break;
            case LineAlignment.Center:
                throw new FormatException(ResourceStrings2.GetString(-923795009));
            case LineAlignment.Outside:
                this.predicate = new PixelPredicate(this.ProcessOutside);
                break;
        }

        this.BuildKernel();
    }

    public byte[] GetPixelBuffer()
    {
        return this.pixelBuffer;
    }

    private void SetPixelBuffer(byte[] value)
    {
        this.pixelBuffer = value;
    }

    public Rectangle GetBounds()
    {
        return this.bounds;
    }

    public void SetBounds(Rectangle value)
    {
        this.bounds = value;
    }

    public Rectangle GetExpandedBounds()
    {
        return this.expandedBounds;
    }

    private void SetExpandedBounds(Rectangle value)
    {
        this.expandedBounds = value;
    }

    public void FillRegion(Rectangle rect, int[] pixels, Point start, Point end)
    {
        if (rect.Width < 3 || rect.Height < 3)
            throw new FormatException(ResourceStrings2.GetString(-923795133));

        this.SetBounds(rect);
        // Every call allocates a fresh buffer with one byte per input pixel, so stamps from an
        // earlier region do not carry over.
        this.SetPixelBuffer(new byte[pixels.Length]);

        // The scan runs from the second pixel of the second row up to, but not including, the last
        // pixel of the second-to-last row, so the first and last rows are never tested.
        int firstPixel = rect.Width + 1;
        int endPixel = rect.Width * (rect.Height - 1) - 1;

        int minX = int.MaxValue, maxX = int.MinValue, minY = int.MaxValue, maxY = int.MinValue;

        for (int i = firstPixel; i < endPixel; i++)
        {
            if (this.predicate(pixels, i))
            {
                // Row and column are recovered from the flat index: with width 10, index 23 is row
                // 2, column 3.
                int y = i / rect.Width;
                int x = i - y * rect.Width;

                minX = x < minX ? x : minX;
                maxX = x > maxX ? x : maxX;
                minY = y < minY ? y : minY;
                maxY = y > maxY ? y : maxY;
            }
        }

        // If no pixel matches, min/max stay at their sentinels and the expanded bounds are empty.
        if (maxX < minX || maxY < minY)
        {
            this.SetExpandedBounds(new Rectangle(0, 0, 0, 0));
            return;
        }
        Rectangle correspondingBounds = new Rectangle(minX, minY, maxX - minX + 1, maxY - minY + 1);

        // Adding 0.01 before rounding makes a radius of 2.5 give margin 3 instead of 2 under
        // Math.Round's round-half-to-even. Radius 2 gives margin 2, so a 5×5 box at (3, 4) expands
        // to (1, 2, 9, 9).
        int margin = (int)System.Math.Round(this.radius + 0.01);
        int doubleMargin = margin * 2;

        this.SetExpandedBounds(new Rectangle(correspondingBounds.X - margin, correspondingBounds.Y - margin,
            correspondingBounds.Width + doubleMargin, correspondingBounds.Height + doubleMargin));
    }

    private void BuildKernel()
    {
        int margin = (int)System.Math.Round(this.radius + 0.01);
        // The kernel is a square of side 2·margin + 1, indexed [dy + margin][dx + margin].
        int size = (int)System.Math.Round(margin * 2d + 1d);

        this.kernel = new int[size][];
        for (int i = 0; i < this.kernel.Length; i++)
        {
            this.kernel[i] = new int[size];
        }

        // Cells within radius + 1 of the centre get weight 255·(radius + 1 − distance), truncated,
        // and all other cells stay 0. For radius 2 the centre weight is 765, distance 1 is 510 and
        // distance 2 is 255, so central weights above 255 saturate after ApplyKernel's
        // subtraction.
        double limit = (this.radius + 1d) * (this.radius + 1d);
        for (int dy = -margin; dy <= margin; dy++)
        {
            for (int dx = -margin; dx <= margin; dx++)
            {
                if (dx * dx + dy * dy <= limit)
                {
                    this.kernel[dy + margin][dx + margin] = (int)(255d * (this.radius + 1d - System.Math.Sqrt(dx * dx + dy * dy + this.offset)));
                }
            }
        }
    }

    private void ApplyKernel(int index, byte intensity)
    {
        int margin = (int)System.Math.Round(this.radius + 0.01);
        int column = index % this.GetBounds().Width;
        for (int dy = -margin; dy <= margin; dy++)
        {
            for (int dx = -margin; dx <= margin; dx++)
            {
                // The column is bounded too, so near the left and right edges dx stops at the edge
                // instead of wrapping into the neighbouring row.
                int target = index + dy * this.GetBounds().Width + dx;
                int targetColumn = column + dx;
                if (target >= 0 && target < this.GetPixelBuffer().Length && targetColumn >= 0 && targetColumn < this.GetBounds().Width)
                {
                    int weight = this.kernel[dy + margin][dx + margin];
                    if (weight != 0)
                    {
                        byte current = this.GetPixelBuffer()[target];
                        // Cells already at 255 are left alone. Otherwise the larger of the old and
                        // new values is kept, so overlapping stamps never lower each other.
                        if (current < 255)
                        {
                            // A weaker source lowers every weight by 255 − intensity before
                            // clamping to 0..255. With intensity 100, the centre of a radius-2
                            // kernel gives 765 − 155 = 610, clamped to 255, and a distance-2 cell
                            // gives 100.
                            int value = weight - (255 - intensity);
                            value = value < 0 ? 0 : value > 255 ? 255 : value;
                            if (current != 0)
                            {
                                value = System.Math.Max((int)current, value);
                            }

                            this.GetPixelBuffer()[target] = (byte)value;
                        }
                    }
                }
            }
        }
    }

    private bool ProcessOutside(int[] pixels, int index)
    {
        // The & 255 removes sign extension, since ARGB values with alpha of 128 or more are
        // negative ints.
        int alpha = pixels[index] >> 24 & 255;
        if (alpha != 0)
        {
            // Outside glow spreads from every pixel with any alpha, at a strength equal to that
            // alpha.
            this.ApplyKernel(index, (byte)alpha);
        }

        return alpha > 0;
    }

    private bool ProcessInside(int[] pixels, int index)
    {
        int alpha = pixels[index] >> 24 & 255;
        if (alpha < 255)
        {
            // Inside glow spreads from pixels that are not fully opaque, more strongly the more
            // transparent they are. The return value still marks every pixel with any alpha for
            // the bounds.
            this.ApplyKernel(index, (byte)(255 - alpha));
        }

        return alpha > 0;
    }

    private delegate bool PixelPredicate(int[] pixels, int index);
}
