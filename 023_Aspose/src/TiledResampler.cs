/*
 * Resamples a region of 64-bit pixels with four 16-bit channels by bilinear interpolation, filling
 * a reusable buffer block by block and forwarding each block to another ResampleTile. Each
 * destination pixel centre is scaled into source coordinates and the four surrounding source
 * pixels are blended channel by channel. Before the blend, neighbours whose top channel is zero
 * are replaced by the average of the others. Only the long[] path works; the int[] MapRegion
 * throws.
 */
using System;

internal sealed class TiledResampler : TileCopier, BitCursor, IRegionMapper
{
    public TiledResampler(int width, int height, int pixelType, int bitsPerPixel, BitCursor outCallback, MemoryBudget canDraw) : base(width, height,
        pixelType, bitsPerPixel, outCallback, canDraw)
    {
    }

    public override void MapRegion(ImageRegion rect, int[] pixels, Extent point, Extent bitmapSize)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Each pass of the outer loop fills one block no larger than the buffer, forwards it and
    /// advances. num10 counts the pixels produced and ends the loop once it reaches num3.
    /// </summary>
    public void ResampleTile(ImageRegion rect, long[] pixels, Extent point, Extent bitmapSize)
    {
        pixels = this.CopyTiles(rect, pixels, point, bitmapSize);

        int position;
        ImageRegion region = this.d(rect);
        Grid<long> dataPointer = AllocationFactory.Get(AllocationMode.Standard).VViFc<long>(region.c(), region.t());

        double num = iyi() / (double)iyl();
        double num2 = iyk() / (double)iym();
        BitCursor inBlock = (BitCursor)iyh();
        int num3 = region.c() * region.t();

        int num4 = dataPointer.d();
        int num5 = dataPointer.v();

        int num6 = region.n();
        int num7 = region.B();

        int num8 = 0;
        int num9 = 0;
        int num10 = 0;
        int point2 = dataPointer.d();
        int p2 = rect.c();
        int p3 = rect.n();
        int p4 = rect.B();

        while (num10 < num3)
        {
            int num11 = num6 + num8 + num4;

            // Shrinks the block width by its overshoot. Only the wrap in the single-row branch
            // restores the full width.
            if (num11 > region.b())
            {
                num4 -= num11 - region.b();
            }

            num11 = num7 + num9 + num5;

            if (num11 > region.m())
            {
                num5 -= num11 - region.m();
            }

            for (int i = 0; i < num5; i++)
            {
                for (int j = 0; j < num4; j++)
                {
                    try
                    {
                        // Uses half-pixel centres: with scale 2 and p3 of 0, destination column 3
                        // maps to 2·3.5 = 7, giving index 7 and xStep 0.
                        double num12 = (num * (j + num6 + num8 + 0.5)) - p3;
                        double num13 = (num2 * (i + num7 + num9 + 0.5)) - p4;

                        int num14 = (int)num12;
                        int num15 = (int)num13;

                        double xStep = num12 - num14;
                        double yStep = num13 - num15;

                        // p2 serves as the row length, so the four neighbours are position,
                        // position+1, and the same two one row further on.
                        position = (num15 * p2) + num14;

                        // Too close to the end for a full 2×2 neighbourhood, so the single pixel
                        // is copied instead, clamped to the last index.
                        if (position + p2 + 1 >= pixels.Length)
                        {
                            if (position >= pixels.Length)
                                position = pixels.Length - 1;
                            dataPointer.c()[j + (i * point2)] = pixels[position];
                        }
                        else
                        {
                            long num16 = pixels[position];
                            long num17 = pixels[position + 1];
                            position += p2;
                            long num18 = pixels[position];
                            long p1 = pixels[position + 1];

                            // Runs only when some but not all four neighbours have a zero top
                            // channel. Those neighbours are swapped for the average so they don't
                            // pull the blend toward zero.
                            if (this.TryAverageMissing(new[] { num16, num17, num18, p1 }, out long point3))
                            {
                                ushort num19 = (ushort)(num16 >> 48);
                                ushort num20 = (ushort)(num17 >> 48);
                                ushort num21 = (ushort)(num18 >> 48);
                                ushort num22 = (ushort)(p1 >> 48);

                                if (num19 == 0)
                                {
                                    num16 = point3;
                                }

                                if (num20 == 0)
                                {
                                    num17 = point3;
                                }

                                if (num21 == 0)
                                {
                                    num18 = point3;
                                }

                                if (num22 == 0)
                                {
                                    p1 = point3;
                                }
                            }

                            double num23 = Interpolate(num16, num17, num18, p1, xStep, yStep, 48);
                            double num24 = Interpolate(num16, num17, num18, p1, xStep, yStep, 32);
                            double num25 = Interpolate(num16, num17, num18, p1, xStep, yStep, 16);
                            double num26 = Interpolate(num16, num17, num18, p1, xStep, yStep, 0);

                            // Each interpolated channel is truncated toward zero when cast to
                            // long.
                            dataPointer.c()[j + (i * point2)] =
                                (long)num23 << 48 | (long)num24 << 32 | (long)num25 << 16 | (long)num26;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
            }

            ImageRegion block = new ImageRegion(num6 + num8, num7 + num9, num4, num5);

            inBlock.ResampleTile(block, dataPointer.c(), block.GetLocation(),
                new Extent(block.b(), block.m()));

            num10 += num4 * num5;

            // A block taller than one row covers whole rows, so the next one starts below it. A
            // single-row block steps right and wraps to the next row at the region's width.
            if (num5 > 1)
            {
                num9 += num5;
            }
            else
            {
                num8 += num4;
                if (num8 >= region.c())
                {
                    num8 = 0;
                    num9++;
                    num4 = dataPointer.d();
                }
            }
        }

        iyj().CollectIfUsed();
    }

    /// <summary>
    /// Bilinear blend of the 16-bit field at shift b. The first fraction argument, named yStep
    /// though the caller passes its xStep, mixes c0 with c1 and c2 with c3; the second mixes c0
    /// with c2. Values 100, 200, 300, 400 with fractions 0.5 and 0.5 give 250.
    /// </summary>
    private static double Interpolate(long c0, long c1, long c2, long c3, double yStep, double xStep, int b)
    {
        double num =
            (1.0 - yStep) * ((((ushort)(c0 >> b)) * (1.0 - xStep)) + (((ushort)(c2 >> b)) * xStep)) +
            (yStep * ((((ushort)(c1 >> b)) * (1.0 - xStep)) + (((ushort)(c3 >> b)) * xStep)));

        return num;
    }

    /// <summary>
    /// Treats an entry as missing when its top 16 bits are 0. If some but not all are missing, it
    /// sums each channel over the present entries and adds the present mean (integer division) once
    /// per missing entry. It then divides by the entry count and packs the result; otherwise it
    /// returns false with result −1. Top channels 0, 100, 200, 300 give 600 + 600/3 = 800, and
    /// 800/4 = 200.
    /// </summary>
    private bool TryAverageMissing(long[] array, out long result)
    {
        int num = array.Length;
        ushort[] array2 = new ushort[num];

        int num2 = 0;
        bool result2 = false;
        result = -1L;

        for (int i = 0; i < num; i++)
        {
            array2[i] = (ushort)(array[i] >> 48);
            if (array2[i] == 0)
            {
                num2++;
            }
        }

        if (num2 > 0 && num2 < num)
        {
            result2 = true;
            long num3 = 0L;
            long num4 = 0L;
            long num5 = 0L;
            long num6 = 0L;

            for (int j = 0; j < num; j++)
            {
                if (array2[j] <= 0)
                    continue;
                long num7 = (array[j] >> 32) & 65535L;
                long dm = (array[j] >> 16) & 65535L;
                long num8 = array[j] & 65535L;

                num3 += array2[j];
                num4 += num7;
                num5 += dm;
                num6 += num8;
            }

            int num9 = num - num2;
            num3 += num3 / num9 * num2;
            num4 += num4 / num9 * num2;
            num5 += num5 / num9 * num2;
            num6 += num6 / num9 * num2;

            ushort second = (ushort)(num4 / num);
            ushort third = (ushort)(num5 / num);
            ushort fourth = (ushort)(num6 / num);
            ushort first = (ushort)(num3 / num);
            result = (long)first << 48 | (long)second << 32 | (long)third << 16 | fourth;
        }

        return result2;
    }
}
