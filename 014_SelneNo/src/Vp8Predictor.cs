/*
 * Rebuilds pixel blocks from residuals and reference pixels: it adds inverse-transformed 4x4
 * coefficient blocks to destination pixels, and produces predicted blocks by copying or
 * interpolating a source with bilinear or 4/6-tap filters. The constructor fills two three-level
 * tables of PredictFunction delegates indexed by block width, then vertical and horizontal filter
 * choice, so a caller picks one delegate and invokes it with the shared signature. The two-pass
 * filters rent a scratch buffer from an instance pool, run a horizontal pass over extra rows into
 * it and then a vertical pass over the buffer.
 */
using System;
using System.Collections.Generic;

internal sealed class Vp8Predictor
{
    /// <summary>
    /// Indexed [width: 0 is 16, 1 is 8, 2 is 4][vertical taps: 0 none, 1 four, 2 six][horizontal
    /// taps: 0 none, 1 four, 2 six].
    /// </summary>
    private PredictFunction[][][] _sixTapFunctions;
    /// <summary>
    /// Same shape as the six-tap table, but indices 1 and 2 in each filter dimension map to the
    /// same bilinear function.
    /// </summary>
    private PredictFunction[][][] _bilinearFunctions;
    /// <summary>
    /// Scratch buffers for BilinearHv and FilterHv are rented here and returned at the end of each
    /// call.
    /// </summary>
    private readonly ArrayPool<byte> _bytePool = new ArrayPool<byte>(int.MaxValue, int.MaxValue);
    private readonly ArrayPool<short> _shortPool = new ArrayPool<short>(int.MaxValue, int.MaxValue);

    /// <summary>
    /// Initializes a new instance of the <see cref="Vp8Predictor"/> class.
    /// </summary>
    public Vp8Predictor()
    {
        // Both tables are filled here, so the getters return non-null tables unless a setter
        // replaces them.
        CreateSixTapFunctions();
        CreateBilinearFunctions();
    }

    public PredictFunction[][][] GetSixTapFunctions()
    {
        return _sixTapFunctions;
    }

    public void SetSixTapFunctions(PredictFunction[][][] functions)
    {
        _sixTapFunctions = functions;
    }

    public PredictFunction[][][] GetBilinearFunctions()
    {
        return _bilinearFunctions;
    }

    public void SetBilinearFunctions(PredictFunction[][][] functions)
    {
        _bilinearFunctions = functions;
    }

    /// <summary>
    /// Treats block as 16 row-major coefficients, inverse-transforms them and adds the result to a
    /// 4x4 region of dst starting at dstPtr with rows stride apart. The first loop transforms each
    /// column and stores it transposed in data; the second loop transforms again and writes one
    /// output row per iteration.
    /// </summary>
    public void InverseTransformAdd(IList<byte> dst, int dstPtr, short[] block, int stride)
    {
        short[] data = new short[16];

        int i, a, b, c, d;

        for (i = 0; i < 4; i++)
        {
            // Column i: a and b combine rows 0 and 2, while c and d mix rows 1 and 3 through the
            // two fixed-point multipliers.
            a = block[i] + block[8 + i];
            b = block[i] - block[8 + i];
            c = IdctSin(block[4 + i]) - IdctCos(block[12 + i]);
            d = IdctCos(block[4 + i]) + IdctSin(block[12 + i]);

            // Each coefficient is zeroed once read, so block is all zero on return and ready for
            // reuse.
            block[i] = 0;
            block[4 + i] = 0;
            block[8 + i] = 0;
            block[12 + i] = 0;

            // Column i's four results land at data[i*4] to data[i*4+3], which stores the first
            // pass transposed.
            data[i * 4 + 0] = (short)(a + d);
            data[i * 4 + 1] = (short)(b + c);
            data[i * 4 + 2] = (short)(b - c);
            data[i * 4 + 3] = (short)(a - d);
        }

        // Horizontal idct
        for (i = 0; i < 4; i++)
        {
            // data[i], data[4+i], data[8+i] and data[12+i] take result i from each first-pass
            // column, so iteration i produces output row i.
            a = data[i] + data[8 + i];
            b = data[i] - data[8 + i];
            c = IdctSin(data[4 + i]) - IdctCos(data[12 + i]);
            d = IdctCos(data[4 + i]) + IdctSin(data[12 + i]);

            // Adding 4 before the shift by 3 rounds the divide by 8, and the sum with the existing
            // pixel goes through ClampToByte. Example: a + d = 60 gives (60 + 4) >> 3 = 8 added to
            // dst[dstPtr].
            dst[dstPtr + 0] = ByteOrderConverter2.ClampToByte(dst[dstPtr + 0] + ((a + d + 4) >> 3));
            dst[dstPtr + 1] = ByteOrderConverter2.ClampToByte(dst[dstPtr + 1] + ((b + c + 4) >> 3));
            dst[dstPtr + 2] = ByteOrderConverter2.ClampToByte(dst[dstPtr + 2] + ((b - c + 4) >> 3));
            dst[dstPtr + 3] = ByteOrderConverter2.ClampToByte(dst[dstPtr + 3] + ((a - d + 4) >> 3));
            dstPtr += stride;
        }
    }

    /// <summary>
    /// Adds only block[0], rounded and divided by 8, to all 16 pixels of the 4x4 region, then
    /// zeroes block[0]. Example: block[0] = 20 gives (20 + 4) &gt;&gt; 3 = 3; block[0] = -5 gives
    /// -1, since &gt;&gt; on a negative int rounds toward minus infinity.
    /// </summary>
    public static void DcOnlyAdd(IList<byte> dst, int dstPtr, short[] block, int stride)
    {
        var dcVal = (block[0] + 4) >> 3;
        block[0] = 0;
        for (var y = 0; y < 4; y++)
        {
            dst[dstPtr + 0] = ByteOrderConverter2.ClampToByte(dst[dstPtr + 0] + dcVal);
            dst[dstPtr + 1] = ByteOrderConverter2.ClampToByte(dst[dstPtr + 1] + dcVal);
            dst[dstPtr + 2] = ByteOrderConverter2.ClampToByte(dst[dstPtr + 2] + dcVal);
            dst[dstPtr + 3] = ByteOrderConverter2.ClampToByte(dst[dstPtr + 3] + dcVal);
            dstPtr += stride;
        }
    }

    /// <summary>
    /// Four DC-only blocks arranged two by two cover an 8x8 region: top-left, top-right at +4,
    /// bottom-left four rows down, bottom-right.
    /// </summary>
    public static void DcAddQuadrants(IList<byte> dst, int dstPtr, short[][] blocks, int stride)
    {
        DcOnlyAdd(dst, dstPtr, blocks[0], stride);
        DcOnlyAdd(dst, dstPtr + 4, blocks[1], stride);
        DcOnlyAdd(dst, dstPtr + stride * 4, blocks[2], stride);
        DcOnlyAdd(dst, dstPtr + stride * 4 + 4, blocks[3], stride);
    }

    /// <summary>
    /// Four DC-only blocks side by side at x offsets 0, 4, 8 and 12 cover a 16x4 region.
    /// </summary>
    public static void DcAddRowQuadrants(IList<byte> dst, int dstPtr, short[][] blocks, int stride)
    {
        DcOnlyAdd(dst, dstPtr, blocks[0], stride);
        DcOnlyAdd(dst, dstPtr + 4, blocks[1], stride);
        DcOnlyAdd(dst, dstPtr + 8, blocks[2], stride);
        DcOnlyAdd(dst, dstPtr + 12, blocks[3], stride);
    }

    /// <summary>
    /// Lets a scratch byte array be passed where the filters take IList&lt;byte&gt;.
    /// </summary>
    private static IList<byte> AsList(byte[] data)
    {
        return data;
    }

    /// <summary>
    /// Taps sit at x-step, x, x+step and x+2*step with weights filter[1] to filter[4], the outer
    /// two subtracted; step is 1 for horizontal and the row stride for vertical filtering. Adding
    /// 64 and shifting by 7 divides by 128 with rounding, and the result indexes clampTable at
    /// clampOffset plus that value, so negative results stay in the table down to minus
    /// clampOffset.
    /// </summary>
    private static byte FilterFourTap(IList<byte> src, int srcPtr, byte[] clampTable, int clampOffset, byte[] filter,
        int step, int x)
    {
        return clampTable[clampOffset + ((filter[2] * src[srcPtr + x] - filter[1] * src[srcPtr + x - step] +
                                         filter[3] * src[srcPtr + x + step] -
                                         filter[4] * src[srcPtr + x + 2 * step]) + 64 >> 7)];
    }

    /// <summary>
    /// Adds taps at x-2*step with filter[0] and x+3*step with filter[5] to the four-tap set, so the
    /// source must be readable two steps before and three after each output position.
    /// </summary>
    private static byte FilterSixTap(IList<byte> src, int srcPtr, byte[] clampTable, int clampOffset, byte[] filter,
        int step, int x)
    {
        return clampTable[clampOffset + ((filter[2] * src[srcPtr + x] - filter[1] * src[srcPtr + x - step] +
                                         filter[0] * src[srcPtr + x - 2 * step] +
                                         filter[3] * src[srcPtr + x + step] -
                                         filter[4] * src[srcPtr + x + 2 * step]) +
                          filter[5] * src[srcPtr + x + 3 * step] + 64 >> 7)];
    }

    /// <summary>
    /// Taps 4 selects the four-tap filter; 6 and any other value use the six-tap one, in both cases
    /// with clamp offset 1024.
    /// </summary>
    private static byte ApplyFilter(int taps, IList<byte> src, int srcPtr, byte[] clampTable, int clampOffset,
        byte[] filter, int step, int x)
    {
        switch (taps)
        {
            case 4:
                return FilterFourTap(src, srcPtr, clampTable, 1024, filter, step, x);
            case 6:
                return FilterSixTap(src, srcPtr, clampTable, 1024, filter, step, x);
            default:
                return FilterSixTap(src, srcPtr, clampTable, 1024, filter, step, x);
        }
    }

    /// <summary>
    /// These wrappers fix the block width so each function matches the PredictFunction signature.
    /// </summary>
    private void PutBilinearH16(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr, int srcStride,
        int height, int mx, int my)
    {
        BilinearHorizontal(16, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutBilinearH4(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr, int srcStride,
        int height, int mx, int my)
    {
        BilinearHorizontal(4, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutBilinearH8(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr, int srcStride,
        int height, int mx, int my)
    {
        BilinearHorizontal(8, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    /// <summary>
    /// Interpolates in eighths between src[x] and src[x+1] with weights 8-mx and mx, so each row
    /// reads width+1 source pixels; my is ignored. Example: mx = 3 with pixels 100 and 180 gives
    /// (5*100 + 3*180 + 4) &gt;&gt; 3 = 1044 &gt;&gt; 3 = 130.
    /// </summary>
    private static void BilinearHorizontal(int width, IList<byte> dst, int dstPtr, int dstStride, IList<byte> src,
        int srcPtr, int srcStride, int height, int mx, int my)
    {
        var alpha1 = 8 - mx;
        var alpha2 = mx;
        for (var y = 0; y < height; y++)
        {
            for (var x = 0; x < width; x++)
            {
                // For mx from 0 to 8 the result lies between the two inputs, at most (8*255 + 4)
                // >> 3 = 255, so the byte cast needs no clamp.
                dst[dstPtr + x] =
                    (byte)(((alpha1 * src[srcPtr + x]) + (alpha2 * src[srcPtr + x + 1]) + 4) >> 3);
            }

            dstPtr += dstStride;
            srcPtr += srcStride;
        }
    }

    /// <summary>
    /// Weights come from RowTable[mx - 1], so mx must be at least 1; the tables send mx of 0 to
    /// copy or vertical-only functions instead.
    /// </summary>
    private static void FilterHorizontal(int taps, int width, IList<byte> dst, int dstPtr, int dstStride,
        IList<byte> src, int srcPtr, int srcStride, int height, int mx, int my)
    {
        var weights = CodecTables.RowTable[mx - 1];

        var clampTable = CodecTables.ClampTable;

        for (var y = 0; y < height; y++)
        {
            for (var x = 0; x < width; x++)
            {
                // Four taps write and continue with the next pixel; 6 breaks to the six-tap write
                // below; any other value skips the write. Callers here pass only 4 or 6.
                switch (taps)
                {
                    case 4:
                        dst[dstPtr + x] = FilterFourTap(src, srcPtr, clampTable, 1024, weights, 1, x);
                        continue;
                    case 6:
                        break;
                    default:
                        continue;
                }

                dst[dstPtr + x] = FilterSixTap(src, srcPtr, clampTable, 1024, weights, 1, x);
            }

            dstPtr += dstStride;
            srcPtr += srcStride;
        }
    }

    /// <summary>
    /// The horizontal pass fills height + 1 scratch rows, one more than the output, because the
    /// vertical pass blends each row with the row below it.
    /// </summary>
    private void BilinearHv(int width, IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr,
        int srcStride, int height, int mx, int my)
    {
        int y, x;
        byte[] data;
        int dataIndex;
        int i;
        var alpha1 = 8 - mx;
        var alpha2 = mx;
        var beta1 = 8 - my;
        var beta2 = my;

        // (2*width + 1)*width holds height + 1 rows of width bytes when height is at most 2*width,
        // for example height up to 32 at width 16.
        var lenData = (2 * width + 1) * width;
        data = _bytePool.Rent(lenData);

        dataIndex = 0;

        for (i = 0; i < height + 1; i++)
        {
            for (x = 0; x < width; x++)
            {
                // Same rounding formula as BilinearHorizontal, stored into scratch rows width
                // bytes apart.
                data[dataIndex + x] = (byte)(alpha1 * src[srcPtr + x] + alpha2 * src[srcPtr + x + 1] + 4 >> 3);
            }

            dataIndex += width;
            srcPtr += srcStride;
        }

        dataIndex = 0;

        for (y = 0; y < height; y++)
        {
            for (x = 0; x < width; x++)
            {
                // Output row y blends scratch rows y and y+1 with weights 8-my and my, rounded by
                // +4 >> 3.
                dst[dstPtr + x] = (byte)(beta1 * data[dataIndex + x] +
                                         beta2 * data[dataIndex + x + width] + 4 >> 3);
            }

            dstPtr += dstStride;
            dataIndex += width;
        }

        _bytePool.Return(data);
    }

    private void PutBilinearHv16(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr, int srcStride,
        int height, int mx, int my)
    {
        BilinearHv(16, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutBilinearHv4(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr, int srcStride,
        int height, int mx, int my)
    {
        BilinearHv(4, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutBilinearHv8(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr, int srcStride,
        int height, int mx, int my)
    {
        BilinearHv(8, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    /// <summary>
    /// Two-pass tap filter: horizontal filtering of extra source rows into scratch, then vertical
    /// filtering down the scratch columns.
    /// </summary>
    private void FilterHv(int horizontalTaps, int verticalTaps, int width, IList<byte> dst, int dstPtr, int dstStride,
        IList<byte> src, int srcPtr, int srcStride, int height, int mx, int my)
    {
        int x, y;
        byte[] data;
        int di, bufDataPtr;
        // Both mx and my index RowTable minus one, so both must be at least 1; the tables route
        // zero cases to single-pass functions.
        var weights = CodecTables.RowTable[mx - 1];
        var verticalWeights = CodecTables.RowTable[my - 1];
        var clampTable = CodecTables.ClampTable;
        // Scratch needs height + verticalTaps - 1 rows of width bytes; this size fits heights up
        // to 2*width.
        var lenData = (2 * width + verticalTaps - 1) * width;

        data = _bytePool.Rent(lenData);

        di = 0;
        // Rows needed above the block: 2 for six vertical taps, which reach back two rows, and 1
        // for four taps; Convert.ToInt32 turns the comparison into 1 or 0.
        int leadRows = 2 - Convert.ToInt32(verticalTaps == 4);
        // Starting that many rows above the block gives the vertical taps their upper neighbours.
        srcPtr -= leadRows * srcStride;

        // For six taps and height 16 this is 21 rows: 2 above the block, 16 in it and 3 below.
        for (y = 0; y < height + verticalTaps - 1; y++)
        {
            for (x = 0; x < width; x++)
            {
                // Horizontal results are clamped to bytes here, so rounding and clamping happen
                // once per pass.
                data[di + x] = ApplyFilter(horizontalTaps, src, srcPtr, clampTable, 1024, weights, 1, x);
            }

            di += width;
            srcPtr += srcStride;
        }

        // Skipping the lead rows lines the read position up with the block's first row.
        bufDataPtr = leadRows * width;

        var bufferList = AsList(data);
        for (y = 0; y < height; y++)
        {
            for (x = 0; x < width; x++)
            {
                // Step width moves one scratch row per tap, so tap k reads data[bufDataPtr + x +
                // k*width].
                dst[dstPtr + x] = ApplyFilter(verticalTaps, bufferList, bufDataPtr, clampTable, 1024, verticalWeights, width, x);
            }

            dstPtr += dstStride;
            bufDataPtr += width;
        }

        _bytePool.Return(data);
    }

    /// <summary>
    /// Columns 1 and 2 share the horizontal function and rows 1 and 2 share the vertical and
    /// two-pass ones, so any non-zero selector gives the same bilinear result.
    /// </summary>
    private void CreateBilinearFunctions()
    {
        SetBilinearFunctions(new PredictFunction[][][]
        {
            new PredictFunction[][]
            {
                new PredictFunction[] { PutPixels16, PutBilinearH16, PutBilinearH16 },
                new PredictFunction[] { PutBilinearV16, PutBilinearHv16, PutBilinearHv16 },
                new PredictFunction[] { PutBilinearV16, PutBilinearHv16, PutBilinearHv16 }
            },
            new PredictFunction[][]
            {
                new PredictFunction[] { PutPixels8, PutBilinearH8, PutBilinearH8 },
                new PredictFunction[] { PutBilinearV8, PutBilinearHv8, PutBilinearHv8 },
                new PredictFunction[] { PutBilinearV8, PutBilinearHv8, PutBilinearHv8 }
            },
            new PredictFunction[][]
            {
                new PredictFunction[] { PutPixels4, PutBilinearH4, PutBilinearH4 },
                new PredictFunction[] { PutBilinearV4, PutBilinearHv4, PutBilinearHv4 },
                new PredictFunction[] { PutBilinearV4, PutBilinearHv4, PutBilinearHv4 }
            }
        });
    }

    /// <summary>
    /// Row 0 copies or filters horizontally only, column 0 filters vertically only, and the other
    /// entries run FilterHv with the tap counts their names give.
    /// </summary>
    private void CreateSixTapFunctions()
    {
        SetSixTapFunctions(new PredictFunction[][][]
        {
            new PredictFunction[][]
            {
                new PredictFunction[] { PutPixels16, PutSixTapH4W16, PutSixTapH6W16 },
                new PredictFunction[] { PutSixTapV4W16, PutSixTapH4V4W16, PutSixTapH6V4W16 },
                new PredictFunction[] { PutSixTapV6W16, PutSixTapH4V6W16, PutSixTapH6V6W16 }
            },
            new PredictFunction[][]
            {
                new PredictFunction[] { PutPixels8, PutSixTapH4W8, PutSixTapH6W8 },
                new PredictFunction[] { PutSixTapV4W8, PutSixTapH4V4W8, PutSixTapH6V4W8 },
                new PredictFunction[] { PutSixTapV6W8, PutSixTapH4V6W8, PutSixTapH6V6W8 }
            },
            new PredictFunction[][]
            {
                new PredictFunction[] { PutPixels4, PutSixTapH4W4, PutSixTapH6W4 },
                new PredictFunction[] { PutSixTapV4W4, PutSixTapH4V4W4, PutSixTapH6V4W4 },
                new PredictFunction[] { PutSixTapV6W4, PutSixTapH4V6W4, PutSixTapH6V6W4 }
            }
        });
    }

    private void PutSixTapH4W16(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr, int srcStride,
        int height, int mx, int my)
    {
        FilterHorizontal(4, 16, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutSixTapH4W4(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr, int srcStride,
        int height, int mx, int my)
    {
        FilterHorizontal(4, 4, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutSixTapH4W8(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr, int srcStride,
        int height, int mx, int my)
    {
        FilterHorizontal(4, 8, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutSixTapH4V4W16(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr,
        int srcStride, int height, int mx, int my)
    {
        FilterHv(4, 4, 16, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutSixTapH6V6W16(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr,
        int srcStride, int height, int mx, int my)
    {
        FilterHv(6, 6, 16, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutSixTapH4V4W8(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr,
        int srcStride, int height, int mx, int my)
    {
        FilterHv(4, 4, 8, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutSixTapH4V6W16(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr,
        int srcStride, int height, int mx, int my)
    {
        FilterHv(4, 6, 16, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutSixTapH4V6W4(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr,
        int srcStride, int height, int mx, int my)
    {
        FilterHv(4, 6, 4, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutSixTapH4V6W8(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr,
        int srcStride, int height, int mx, int my)
    {
        FilterHv(4, 6, 8, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutSixTapH4V4W4(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr,
        int srcStride, int height, int mx, int my)
    {
        FilterHv(4, 4, 4, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutSixTapH6V4W4(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr,
        int srcStride, int height, int mx, int my)
    {
        FilterHv(6, 4, 4, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutSixTapH6W16(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr, int srcStride,
        int height, int mx, int my)
    {
        FilterHorizontal(6, 16, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutSixTapH6W4(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr, int srcStride,
        int height, int mx, int my)
    {
        FilterHorizontal(6, 4, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutSixTapH6W8(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr, int srcStride,
        int height, int mx, int my)
    {
        FilterHorizontal(6, 8, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutSixTapH6V4W16(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr,
        int srcStride, int height, int mx, int my)
    {
        FilterHv(6, 4, 16, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutSixTapH6V4W8(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr,
        int srcStride, int height, int mx, int my)
    {
        FilterHv(6, 4, 8, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutSixTapH6V6W4(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr,
        int srcStride, int height, int mx, int my)
    {
        FilterHv(6, 6, 4, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutSixTapH6V6W8(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr,
        int srcStride, int height, int mx, int my)
    {
        FilterHv(6, 6, 8, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutSixTapV4W16(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr, int srcStride,
        int height, int mx, int my)
    {
        FilterVertical(4, 16, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutSixTapV4W4(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr, int srcStride,
        int height, int mx, int my)
    {
        FilterVertical(4, 4, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutSixTapV4W8(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr, int srcStride,
        int height, int mx, int my)
    {
        FilterVertical(4, 8, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutSixTapV6W16(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr, int srcStride,
        int height, int mx, int my)
    {
        FilterVertical(6, 16, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutSixTapV6W4(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr, int srcStride,
        int height, int mx, int my)
    {
        FilterVertical(6, 4, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutSixTapV6W8(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr, int srcStride,
        int height, int mx, int my)
    {
        FilterVertical(6, 8, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    /// <summary>
    /// Copies width elements per row with no filtering; mx and my are ignored.
    /// </summary>
    private static void CopyBlock(int width, IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr,
        int srcStride, int height, int mx, int my)
    {
        for (var y = 0; y < height; y++)
        {
            ArrayUtils.CopyElements<byte>(src, srcPtr, dst, dstPtr, width);
            dstPtr += dstStride;
            srcPtr += srcStride;
        }
    }

    private void PutPixels16(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr, int srcStride,
        int height, int mx, int my)
    {
        CopyBlock(16, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutPixels4(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr, int srcStride,
        int height, int mx, int my)
    {
        CopyBlock(4, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutPixels8(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr, int srcStride,
        int height, int mx, int my)
    {
        CopyBlock(8, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    /// <summary>
    /// Blends src[x] with the pixel one srcStride below using weights 8-my and my, so height + 1
    /// source rows are read; mx is ignored. Example: my = 2 with top 40 and bottom 120 gives (6*40
    /// + 2*120 + 4) &gt;&gt; 3 = 484 &gt;&gt; 3 = 60.
    /// </summary>
    private static void BilinearVertical(int width, IList<byte> dst, int dstPtr, int dstStride, IList<byte> src,
        int srcPtr, int srcStride, int height, int mx, int my)
    {
        var alpha2 = 8 - my;
        var alpha1 = my;
        for (var y = 0; y < height; y++)
        {
            for (var x = 0; x < width; x++)
            {
                dst[dstPtr + x] =
                    (byte)(((alpha2 * src[srcPtr + x]) + (alpha1 * src[srcPtr + x + srcStride]) + 4) >> 3);
            }

            dstPtr += dstStride;
            srcPtr += srcStride;
        }
    }

    private void PutBilinearV16(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr, int srcStride,
        int height, int mx, int my)
    {
        BilinearVertical(16, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutBilinearV4(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr, int srcStride,
        int height, int mx, int my)
    {
        BilinearVertical(4, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    private void PutBilinearV8(IList<byte> dst, int dstPtr, int dstStride, IList<byte> src, int srcPtr, int srcStride,
        int height, int mx, int my)
    {
        BilinearVertical(8, dst, dstPtr, dstStride, src, srcPtr, srcStride, height, mx, my);
    }

    /// <summary>
    /// Uses the tap functions with step srcStride and weights from RowTable[my - 1], so the source
    /// must hold the rows above and below the block that the taps reach.
    /// </summary>
    private static void FilterVertical(int taps, int width, IList<byte> dst, int dstPtr, int dstStride,
        IList<byte> src, int srcPtr, int srcStride, int height, int mx, int my)
    {
        var weights = CodecTables.RowTable[my - 1];
        var clampTable = CodecTables.ClampTable;

        for (var y = 0; y < height; y++)
        {
            for (var x = 0; x < width; x++)
            {
                dst[dstPtr + x] = ApplyFilter(taps, src, srcPtr, clampTable, 1024, weights, srcStride, x);
            }

            dstPtr += dstStride;
            srcPtr += srcStride;
        }
    }

    /// <summary>
    /// Fixed-point multiply by 1 + 20091/65536: value 100 gives (2009100 &gt;&gt; 16) + 100 = 30 +
    /// 100 = 130.
    /// </summary>
    private static int IdctCos(int value)
    {
        return (value * 20091 >> 16) + value;
    }

    /// <summary>
    /// Fixed-point multiply by 35468/65536: value 100 gives 3546800 &gt;&gt; 16 = 54; negative
    /// products round toward minus infinity.
    /// </summary>
    private static int IdctSin(int value)
    {
        return value * 35468 >> 16;
    }

    /// <summary>
    /// Shared signature for every table entry: dst and src lists with start index and row stride,
    /// block height, and mx and my filter selectors that a function ignores in any direction it
    /// does not filter.
    /// </summary>
    public delegate void PredictFunction(
        IList<byte> dst,
        int dstPtr,
        int dstStride,
        IList<byte> src,
        int srcPtr,
        int srcStride,
        int height,
        int mx,
        int my);
}
