/*
 * Resamples 64-bit pixels with bilinear interpolation. Each value carries alpha in the top 16 bits
 * and three 16-bit channels at bits 32, 16 and 0. ResampleContext holds the scales, offsets,
 * source array and destination matrix for a pass, and fills one destination row per ResampleRow
 * call. For each 2x2 source block, it first asks the owner's TryGetFillColor for a replacement
 * color. Fully transparent corners take that color, so color values stored in transparent pixels
 * do not enter the blend. The 32-bit Process overload throws NotSupportedException.
 */
using System;
using SelneNo;

internal sealed class PartialArgbPixelLoader3 : PartialArgbResizer, IPartialArgb64PixelLoader, IPartialArgb32PixelLoader
{
    /// <summary>
    /// All sizes, the 64-bit source loader and the memory tracker go straight to
    /// PartialArgbResizer; this class adds no state of its own.
    /// </summary>
    public PartialArgbPixelLoader3
    (
        int sourceWidth,
        int sourceHeight,
        int targetWidth,
        int targetHeight,
        IPartialArgb64PixelLoader loader,
        MemoryTracker memoryTracker
    ) : base(sourceWidth, sourceHeight, targetWidth, targetHeight, loader, memoryTracker)
    {
    }

    /* Methods */
    public override void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Takes the 16-bit channel at the given shift from each corner and blends the corners by
    /// weight: (1-fx)(1-fy) for top-left, (1-fx)fy for bottom-left, fx(1-fy) for top-right and
    /// fx*fy for bottom-right. Example: corners 0, 100, 0, 100 with fx 0.25 give 25 for any fy. The
    /// result is not rounded; the caller truncates it.
    /// </summary>
    private static double InterpolateChannel(long topLeft, long topRight, long bottomLeft, long bottomRight, double fractionX, double fractionY, int shift)
    {
        // The ushort cast keeps only the low 16 bits after the shift, so a negative long, whose
        // top alpha bit is set, still yields a channel from 0 to 65535.
        ushort num = (ushort)(topLeft >> shift);
        ushort num2 = (ushort)(topRight >> shift);
        ushort num3 = (ushort)(bottomLeft >> shift);
        ushort num4 = (ushort)(bottomRight >> shift);
        var num5 = (1d - fractionX) * (num * (1d - fractionY) + num3 * fractionY) + fractionX * (num2 * (1d - fractionY) + num4 * fractionY);
        return num5;
    }

    /// <summary>
    /// Returns true only when the block mixes transparent pixels (alpha 0) with pixels whose alpha
    /// is above 0. In that case num is set to about the mean of the non-transparent pixels. Blocks
    /// with no transparent pixel, or with only transparent pixels, return false and leave num at
    /// -1.
    /// </summary>
    private bool TryGetFillColor(long[] ab, out long num)
    {
        int numOfPixels = ab.Length;
        ushort[] aphaValue = new ushort[numOfPixels];
        int transparentPixelsCount = 0;
        for (int cd = 0; cd < numOfPixels; ++cd)
        {
            // Alphas are unpacked once into their own array, so the second loop can test and sum
            // them without shifting again.
            aphaValue[cd] = (ushort)(ab[cd] >> 48);
            if (aphaValue[cd] == 0)
            {
                transparentPixelsCount++;
            }
        }

        bool changed = false;
        num = -1;
        // This range check also guarantees that opaquePixelCount below is at least 1, so the
        // divisions cannot be by zero.
        if ((transparentPixelsCount > 0) && (transparentPixelsCount < numOfPixels))
        {
            changed = true;
            long dif1 = 0; long dif2 = 0; long dif3 = 0; long dif4 = 0;
            for (int cd = 0; cd < numOfPixels; cd++)
            {
                if (aphaValue[cd] > 0)
                {   //  accumulate
                    // The three color channels at bits 32, 16 and 0 are masked to 16 bits each;
                    // alpha comes from the array filled above.
                    long de1 = ab[cd] >> 32 & 0xffff; long de2 = ab[cd] >> 16 & 0xffff; long de3 = ab[cd] & 0xffff;
                    dif1 += aphaValue[cd]; dif2 += de1; dif3 += de2; dif4 += de3;
                }
            }
            int opaquePixelCount = numOfPixels - transparentPixelsCount;
            // Each sum is padded with its opaque average times the transparent count, then divided
            // by all pixels, which gives about the opaque-only mean after two integer truncations.
            // Example: alphas 0, 0, 200 and 100 give 300 + 150 * 2 = 600, and 600 / 4 = 150.
            dif1 += dif1 / opaquePixelCount * transparentPixelsCount;
            dif2 += dif2 / opaquePixelCount * transparentPixelsCount;
            dif3 += dif3 / opaquePixelCount * transparentPixelsCount;
            dif4 += dif4 / opaquePixelCount * transparentPixelsCount;

            ushort newCr = (ushort)(dif2 / numOfPixels);
            ushort newCg = (ushort)(dif3 / numOfPixels);
            ushort newCb = (ushort)(dif4 / numOfPixels);
            ushort newA = (ushort)(dif1 / numOfPixels);
            // The mean is repacked in the same layout the loop unpacked: alpha at bit 48 and the
            // three channels at 32, 16 and 0.
            num = ((long)newA << 48) | ((long)newCr << 32) | ((long)newCg << 16) | newCb;
        }
        return changed;
    }

    /* Nested Types */
    private sealed class ResampleContext
    {
        public long[] sourcePixels;
        public PartialArgbPixelLoader3 owner;
        public double scaleX;
        public int startX;
        public int frameX;
        public int offsetX;
        public double scaleY;
        public int startY;
        public int frameY;

        public int offsetY;
        public int sourceWidth;
        public Matrix2<long> destination;
        public int destStride;
        public int destWidth;
        public Action1<int> indexes;
        public ResampleContext()
        { }

        internal void ResampleRow(int row)
        {
            for (int i = 0; i < destWidth; ++i)
            {
                try
                {
                    // Maps the destination pixel centre back into source space as scale * (index +
                    // start + frame + 0.5) - offset. For example, scaleX 2, i 0, startX 0, frameX
                    // 0 and offsetX 0 give dx 1.0, so tx is 1 and x is 0.
                    double dx = (scaleX * (i + startX + frameX + 0.5) - offsetX);
                    double dy = (scaleY * (row + startY + frameY + 0.5) - offsetY);
                    int tx = (int)dx;
                    int ty = (int)dy;
                    double x = dx - tx;
                    double y = dy - ty;

                    // handle corner cases
                    if (x == 0)
                    {
                        // A whole-number coordinate has fraction 0; raising it to 1 gives the full
                        // weight to the right or lower neighbour. So dx 1.0 from the example reads
                        // source column 2 instead of column 1.
                        x++;
                    }

                    if (y == 0)
                    {
                        y++;
                    }

                    // This is the row-major index of the top-left corner. The next test requires
                    // the bottom-right corner at idx + sourceWidth + 1 to lie inside the source
                    // array.
                    int idx = ty * sourceWidth + tx;
                    if (idx + sourceWidth + 1 < this.sourcePixels.Length)
                    {
                        long num1 = this.sourcePixels[idx];
                        long num2 = this.sourcePixels[idx + 1];
                        idx += this.sourceWidth;
                        long num3 = this.sourcePixels[idx];
                        long num4 = this.sourcePixels[idx + 1];

                        long num;
                        // When the block mixes transparent and visible pixels, every corner with
                        // alpha 0 takes the fill color before the channels are blended.
                        if (this.owner.TryGetFillColor(new long[] { num1, num2, num3, num4 }, out num))
                        {
                            ushort a1 = (ushort)(num1 >> 48);
                            ushort a2 = (ushort)(num2 >> 48);
                            ushort a3 = (ushort)(num3 >> 48);
                            ushort a4 = (ushort)(num4 >> 48);
                            if (a1 == 0)
                            {
                                num1 = num;
                            }

                            if (a2 == 0)
                            {
                                num2 = num;
                            }

                            if (a3 == 0)
                            {
                                num3 = num;
                            }

                            if (a4 == 0)
                            {
                                num4 = num;
                            }
                        }

                        // interpolate
                        double xChan = PartialArgbPixelLoader3.InterpolateChannel(num1, num2, num3, num4, x, y, 48);
                        double yChan = PartialArgbPixelLoader3.InterpolateChannel(num1, num2, num3, num4, x, y, 32);
                        double dz = PartialArgbPixelLoader3.InterpolateChannel(num1, num2, num3, num4, x, y, 16);
                        double dw = PartialArgbPixelLoader3.InterpolateChannel(num1, num2, num3, num4, x, y, 0);
                        // The (long) casts truncate the four blended doubles, which are repacked
                        // at bits 48, 32, 16 and 0. xChan holds the shift-48 result and yChan the
                        // shift-32 one.
                        this.destination.GetData()[i + row * this.destStride] = ((long)xChan << 48) | ((long)yChan << 32) | ((long)dz << 16) | (long)dw;
                    }
                    else
                    {
                        // Where no full 2x2 block fits in the array, one source pixel is copied
                        // without blending. Its index is clamped to the last element when it runs
                        // past the end.
                        if (idx >= this.sourcePixels.Length)
                        {
                            idx = this.sourcePixels.Length - 1;
                        }

                        this.destination.GetData()[i + row * this.destStride] = this.sourcePixels[idx];
                    }
                }
                catch
                {
                    throw;
                }
            }
        }
    }
}
