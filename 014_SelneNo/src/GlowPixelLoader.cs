/*
 * Builds a glow alpha mask from ARGB32 pixels. The constructor picks a per-pixel test for inside
 * or outside glow and precomputes a circular falloff kernel. Process scans the pixels, and each
 * pixel the test selects stamps the kernel into a new alpha buffer through ApplyGlow. Process also
 * records the box of the selected pixels, grown by the glow extent. ApplyGlow relies on Process
 * having set the source bounds and allocated the alpha buffer first.
 */
using System;
using SelneNo;

[Tag]
internal sealed class GlowPixelLoader : IPartialArgb32PixelLoader
{
    /// <summary>
    /// Runs on each scanned pixel. It stamps glow as a side effect and returns whether the pixel
    /// counts toward the result bounds.
    /// </summary>
    private readonly GlowPixelTest pixelTest;
    private readonly double radius;
    private readonly double distanceOffset;
    private readonly StrokeAlignment alignment;
    /// <summary>
    /// Square table of glow weights, indexed by row offset plus the extent and column offset plus
    /// the extent.
    /// </summary>
    private int[][] kernel;
    private byte[] alphaData;
    private Rectangle sourceBounds;
    private Rectangle resultBounds;

    public GlowPixelLoader(double radius, StrokeAlignment alignment)
    {
        this.radius = radius;
        this.alignment = alignment;
        this.distanceOffset = 0d;
        switch (alignment)
        {
            case StrokeAlignment.Inside:
                this.pixelTest = this.TestInside;
                break;
            case StrokeAlignment.Center:
                // Center alignment is rejected outright, so no loader is built for it.
                throw new ResourceException2(StringDecoder.DecodeString(312982497));
            case StrokeAlignment.Outside:
                // Outside glow spreads from every pixel that has any alpha, with a strength equal
                // to that alpha.
                this.pixelTest = (pixels, index) =>
                {
                    int alpha = pixels[index] >> 24 & 255;
                    if (alpha != 0)
                    {
                        this.ApplyGlow(index, (byte)alpha);
                    }

                    return alpha > 0;
                };
                break;
        }

        // The kernel is built from the radius set above, and the distance offset must already be
        // set because the kernel reads it.
        this.BuildKernel();
    }

    private delegate bool GlowPixelTest(int[] pixels, int index);

    public byte[] GetAlphaData()
    {
        return this.alphaData;
    }

    private void SetAlphaData(byte[] value)
    {
        this.alphaData = value;
    }

    public Rectangle GetSourceBounds()
    {
        return this.sourceBounds;
    }

    public void SetSourceBounds(Rectangle value)
    {
        this.sourceBounds = value;
    }

    public Rectangle GetResultBounds()
    {
        return this.resultBounds;
    }

    private void SetResultBounds(Rectangle value)
    {
        this.resultBounds = value;
    }

    public void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        // Needs at least a 3 by 3 area, because the scan skips the first and last rows.
        if (rectangle.Width < 3 || rectangle.Height < 3)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312982453));
        }

        this.SetSourceBounds(rectangle);
        // A new buffer on each call, with one byte per pixel, so glow from an earlier call never
        // carries over.
        this.SetAlphaData(new byte[pixels.Length]);

        // The scan covers indexes from Width + 1 up to Width * (Height - 1) - 2. Example: with
        // Width 5 and Height 4 it visits indexes 6 to 13, which is row 1 from column 1 and row 2
        // up to column 3.
        int first = rectangle.Width + 1;
        int last = rectangle.Width * (rectangle.Height - 1) - 1;
        int minX = int.MaxValue;
        int maxX = int.MinValue;
        int minY = int.MaxValue;
        int maxY = int.MinValue;
        for (int index = first; index < last; index++)
        {
            if (this.pixelTest(pixels, index))
            {
                int y = index / rectangle.Width;
                int x = index - y * rectangle.Width;
                minX = x < minX ? x : minX;
                maxX = x > maxX ? x : maxX;
                minY = y < minY ? y : minY;
                maxY = y > maxY ? y : maxY;
            }
        }

        // No pixel passed the test, so the extremes are still at their start values and the result
        // is an empty rectangle.
        if (maxX < minX || maxY < minY)
        {
            this.SetResultBounds(new Rectangle(0, 0, 0, 0));
            return;
        }

        Rectangle bounds = new Rectangle(minX, minY, maxX - minX + 1, maxY - minY + 1);
        // Adding 0.01 moves exact halves past the round-half-to-even rule of Math.Round. A radius
        // of 2.5 gives 3, not 2.
        int extent = (int)Math.Round(this.radius + 0.01);
        int doubleExtent = extent * 2;
        // The result is grown by the extent on every side. Example: with an extent of 3, a box at
        // (4, 4) of size 10 by 10 becomes (1, 1) of size 16 by 16.
        this.SetResultBounds(new Rectangle(bounds.X - extent, bounds.Y - extent, bounds.Width + doubleExtent, bounds.Height + doubleExtent));
    }

    private void BuildKernel()
    {
        int extent = (int)Math.Round(this.radius + 0.01);
        // The side length is 2 * extent + 1, so offset 0 sits at the center cell.
        int size = (int)Math.Round(extent * 2d + 1d);
        this.kernel = new int[size][];
        for (int i = 0; i < this.kernel.Length; i++)
        {
            this.kernel[i] = new int[size];
        }

        // Only cells within radius + 1 of the center get a weight. The squared distance is
        // compared so no square root is needed for the test.
        double limit = (this.radius + 1d) * (this.radius + 1d);
        for (int dy = -extent; dy <= extent; dy++)
        {
            for (int dx = -extent; dx <= extent; dx++)
            {
                if (dx * dx + dy * dy <= limit)
                {
                    // The weight falls off linearly with distance and can exceed 255. Example:
                    // with radius 2, the center gets 765, offset (1, 0) gets 510 and offset (2, 2)
                    // gets about 43. ApplyGlow clamps the result later.
                    this.kernel[dy + extent][dx + extent] =
                        (int)(255d * (this.radius + 1d - Math.Sqrt(dx * dx + dy * dy + this.distanceOffset)));
                }
            }
        }
    }

    private void ApplyGlow(int index, byte strength)
    {
        int extent = (int)Math.Round(this.radius + 0.01);
        // The column of the source pixel, used with the existing check below to keep stamps inside
        // the row.
        int column = index % this.GetSourceBounds().Width;
        for (int dy = -extent; dy <= extent; dy++)
        {
            for (int dx = -extent; dx <= extent; dx++)
            {
                int target = index + dy * this.GetSourceBounds().Width + dx;
                // The column is bounded too, so stamps stop at the side edges instead of wrapping
                // into the neighbouring row.
                int targetColumn = column + dx;
                if (target >= 0 && target < this.GetAlphaData().Length && targetColumn >= 0 && targetColumn < this.GetSourceBounds().Width)
                {
                    int weight = this.kernel[dy + extent][dx + extent];
                    if (weight != 0)
                    {
                        byte current = this.GetAlphaData()[target];
                        // Target pixels that are already fully opaque are left alone.
                        if (current < 255)
                        {
                            // A weaker source lowers the weight before clamping. Example: weight
                            // 510 with strength 128 gives 383, which clamps to 255. Weight 43 with
                            // strength 200 gives -12, which clamps to 0.
                            int value = weight - (255 - strength);
                            value = value < 0 ? 0 : value > 255 ? 255 : value;
                            if (current != 0)
                            {
                                // Where stamps overlap, the stronger glow is kept, so the order in
                                // which pixels are scanned does not change the result.
                                value = Math.Max((int)current, value);
                            }

                            this.GetAlphaData()[target] = (byte)value;
                        }
                    }
                }
            }
        }
    }

    private bool TestInside(int[] pixels, int index)
    {
        int alpha = pixels[index] >> 24 & 255;
        // Inside glow spreads from pixels that are not fully opaque, and more transparent pixels
        // give stronger glow. A fully transparent pixel stamps with strength 255 but does not
        // count toward the bounds.
        if (alpha < 255)
        {
            this.ApplyGlow(index, (byte)(255 - alpha));
        }

        return alpha > 0;
    }
}
