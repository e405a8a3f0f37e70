/*
 * Reconstructs VP8 pixel blocks in two ways: it adds inverse-transformed residual coefficients
 * onto predicted pixels, and it builds sub-pixel predictions from a reference plane. The
 * constructor fills two tables of BlockPredictor delegates indexed as [block size][vertical
 * filter][horizontal filter], with sizes 16, 8 and 4; a filter index of 0 means that direction is
 * not filtered. Six-tap entries apply four- or six-tap filters from ArithmeticTables either in one
 * direction or horizontal-then-vertical in two passes. Bilinear entries blend neighbours with
 * weights out of 8. Intermediate buffers are rented from this instance's pools and returned before
 * each method ends.
 */
using System;
using System.Collections.Generic;

internal sealed class Vp8Reconstructor
{
    #region Fields

    /// <summary>
    /// Pool of byte buffers for the intermediate rows of PredictBilinear and PredictTwoPass; each
    /// call rents one buffer and returns it before leaving.
    /// </summary>
    private readonly BufferPool3<byte> cache = new BufferPool3<byte>(int.MaxValue, int.MaxValue);
    /// <summary>
    /// Pool of short buffers used by InverseTransformAdd for its 16-value block between the two
    /// transform passes.
    /// </summary>
    private readonly BufferPool3<short> iCache = new BufferPool3<short>(int.MaxValue, int.MaxValue);
    /// <summary>
    /// Six-tap sub-pixel predictors, by block size and filter position.
    /// </summary>
    private BlockPredictor[][][] _sixTapPredictors;
    /// <summary>
    /// Bilinear sub-pixel predictors, by block size and filter position.
    /// </summary>
    private BlockPredictor[][][] _bilinearPredictors;

    #endregion

    #region Methods

    /// <summary>
    /// Initializes a new instance of the Vp8Reconstructor class.
    /// </summary>
    public Vp8Reconstructor()
    {
        // Both tables are built once per instance, and their delegates are bound to this instance,
        // so the filtering methods draw on this instance's pools.
        this.InitializeSixTapPredictors();
        this.InitializeBilinearPredictors();
    }

    /// <summary>
    /// Gets the six-tap predictors.
    /// </summary>
    /// <returns>The six-tap predictors.</returns>
    public BlockPredictor[][][] GetSixTapPredictors()
    {
        return this._sixTapPredictors;
    }

    /// <summary>
    /// Sets the six-tap predictors.
    /// </summary>
    /// <param name="sixTapPredictors">Six-tap predictors.</param>
    public void SetSixTapPredictors(BlockPredictor[][][] sixTapPredictors)
    {
        // The array reference is stored as given, so later changes the caller makes to it show up
        // in lookups through GetSixTapPredictors.
        this._sixTapPredictors = sixTapPredictors;
    }

    /// <summary>
    /// Gets the bilinear predictors.
    /// </summary>
    /// <returns>The bilinear predictors.</returns>
    public BlockPredictor[][][] GetBilinearPredictors()
    {
        return this._bilinearPredictors;
    }

    /// <summary>
    /// Sets the bilinear predictors.
    /// </summary>
    /// <param name="bilinearPredictors">Bilinear predictors.</param>
    public void SetBilinearPredictors(BlockPredictor[][][] bilinearPredictors)
    {
        // Stored by reference in the same way as the six-tap table.
        this._bilinearPredictors = bilinearPredictors;
    }

    /// <summary>
    /// Inverse transform 4x4. The residual is added to the prediction
    /// and the coefficients are cleared.
    /// </summary>
    /// <param name="pred">Pred.</param>
    /// <param name="predStart">Pred start.</param>
    /// <param name="io">Coefficients.</param>
    /// <param name="stride">Stride.</param>
    public void InverseTransformAdd(IList<byte> pred, int predStart, short[] io, int stride)
    {
        // The first pass writes column i of the coefficients into row i of imageDifference. The
        // second pass then reads column i of imageDifference, which is row i of the
        // column-transformed block, and writes pred row i.
        short[] imageDifference = this.iCache.Rent(16);
        int i;

        /* First pass */
        for (i = 0; i < 4; i++)
        {
            // Works on column i: a and b are the sum and difference of entries 0 and 8, while c
            // and d mix entries 4 and 12 through the fixed-point multipliers Mult1 and Mult2.
            int a = io[i] + io[8 + i];
            int b = io[i] - io[8 + i];
            int c = Mult1(io[4 + i]) - Mult2(io[12 + i]);
            int d = Mult2(io[4 + i]) + Mult1(io[12 + i]);

            // Each coefficient is zeroed as soon as its column has been read; no later iteration
            // reads that column, so the caller gets back an all-zero block.
            io[i] = 0;
            io[4 + i] = 0;
            io[8 + i] = 0;
            io[12 + i] = 0;

            // The int sums are cut to 16 bits by the cast to short.
            imageDifference[i * 4] = (short)(a + d);
            imageDifference[i * 4 + 1] = (short)(b + c);
            imageDifference[i * 4 + 2] = (short)(b - c);
            imageDifference[i * 4 + 3] = (short)(a - d);
        }

        /* Second pass */
        for (i = 0; i < 4; i++)
        {
            int a = imageDifference[i] + imageDifference[8 + i];
            int b = imageDifference[i] - imageDifference[8 + i];
            int c = Mult1(imageDifference[4 + i]) - Mult2(imageDifference[12 + i]);
            int d = Mult2(imageDifference[4 + i]) + Mult1(imageDifference[12 + i]);

            // Adding 4 and shifting right by 3 divides the residual by 8 with rounding; the result
            // is added to the predicted pixel and passed through ClampToByte. With only io[0] = 8
            // set, the first pass puts 8 across row 0, and all 16 pixels gain (8 + 4) >> 3 = 1,
            // the same as ApplyDcOnly gives.
            pred[predStart] = BinaryHelpers2.ClampToByte(pred[predStart] + ((a + d + 4) >> 3));
            pred[predStart + 1] = BinaryHelpers2.ClampToByte(pred[predStart + 1] + ((b + c + 4) >> 3));
            pred[predStart + 2] = BinaryHelpers2.ClampToByte(pred[predStart + 2] + ((b - c + 4) >> 3));
            pred[predStart + 3] = BinaryHelpers2.ClampToByte(pred[predStart + 3] + ((a - d + 4) >> 3));

            // Each output row lands one stride further on, so pred needs at least 3 * stride + 4
            // elements from the original predStart.
            predStart += stride;
        }

        // Returned only after the second pass has read its last value.
        this.iCache.Return(imageDifference);
    }

    /// <summary>
    /// Dc only inverse transform 4x4
    /// </summary>
    /// <param name="pred">Pred.</param>
    /// <param name="predStart">Pred start.</param>
    /// <param name="io">Coefficients.</param>
    /// <param name="stride">Stride.</param>
    public static void ApplyDcOnly(IList<byte> pred, int predStart, short[] io, int stride)
    {
        // The rounded DC term is the same for all 16 pixels. For example, io[0] = 20 gives 24 >> 3
        // = 3, and io[0] = -12 gives -8 >> 3 = -1 because the shift keeps the sign.
        int a = (io[0] + 4) >> 3;

        // Only io[0] is read and cleared; the other fifteen entries are left as they are.
        io[0] = 0;

        for (int i = 0; i < 4; i++)
        {
            pred[predStart] = BinaryHelpers2.ClampToByte(pred[predStart] + a);
            pred[predStart + 1] = BinaryHelpers2.ClampToByte(pred[predStart + 1] + a);
            pred[predStart + 2] = BinaryHelpers2.ClampToByte(pred[predStart + 2] + a);
            pred[predStart + 3] = BinaryHelpers2.ClampToByte(pred[predStart + 3] + a);
            predStart += stride;
        }
    }

    /// <summary>
    /// Dc only inverse transform of four 4x4 blocks laid out as a 8x8 square.
    /// </summary>
    /// <param name="pred">Pred Value.</param>
    /// <param name="predStart">Pred start.</param>
    /// <param name="io">Coefficients of the four blocks.</param>
    /// <param name="stride">Stride.</param>
    public static void ApplyDcOnly8x8(IList<byte> pred, int predStart, short[][] io, int stride)
    {
        // io[0] to io[3] are placed top-left, top-right, bottom-left and bottom-right; adding
        // stride * 4 moves down four rows.
        ApplyDcOnly(pred, predStart, io[0], stride);
        ApplyDcOnly(pred, predStart + 4, io[1], stride);
        ApplyDcOnly(pred, predStart + (stride * 4), io[2], stride);
        ApplyDcOnly(pred, predStart + (stride * 4) + 4, io[3], stride);
    }

    /// <summary>
    /// Dc only inverse transform of four 4x4 blocks laid out in a row of 16 pixels.
    /// </summary>
    /// <param name="pred">Pred Value.</param>
    /// <param name="predStart">Pred start.</param>
    /// <param name="io">Coefficients of the four blocks.</param>
    /// <param name="stride">Stride.</param>
    public static void ApplyDcOnly16x16(IList<byte> pred, int predStart, short[][] io, int stride)
    {
        // The four blocks sit side by side at column offsets 0, 4, 8 and 12, covering four rows of
        // 16 pixels.
        ApplyDcOnly(pred, predStart, io[0], stride);
        ApplyDcOnly(pred, predStart + 4, io[1], stride);
        ApplyDcOnly(pred, predStart + 8, io[2], stride);
        ApplyDcOnly(pred, predStart + 12, io[3], stride);
    }

    #endregion

    #region Helper Methods

    /// <summary>
    /// Returns the same array typed as IList&lt;byte&gt;, so the pooled buffer can be read by
    /// FilterTaps like a source plane.
    /// </summary>
    private static IList<byte> AsList(byte[] buffer)
    {
        return buffer;
    }

    /// <summary>
    /// Reads the pixels at index - step, index, index + step and index + 2 * step with filter[1] to
    /// filter[4], subtracting the outer two terms. Adding 64 and shifting right by 7 divides by 128
    /// with rounding. clampOffset is added so that a negative sum still indexes clampTable. step is
    /// 1 for horizontal filtering and the row stride or packed width for vertical filtering.
    /// </summary>
    private static byte FilterFourTap(IList<byte> src, int srcOffset, byte[] clampTable, int clampOffset, byte[] filter, int step, int index)
    {
        return clampTable[clampOffset + ((filter[2] * src[srcOffset + index] - filter[1] * src[srcOffset + index - step] + filter[3] * src[srcOffset + index + step] - filter[4] * src[srcOffset + index + 2 * step]) + 64 >> 7)];
    }

    private static byte FilterSixTap(IList<byte> src, int srcOffset, byte[] clampTable, int clampOffset, byte[] filter, int step, int index)
    {
        // Extends the four-tap sum with filter[0] at index - 2 * step and filter[5] at index + 3 *
        // step, both added. The window therefore spans six pixels, from two before index to three
        // after it.
        return clampTable[clampOffset + ((filter[2] * src[srcOffset + index] - filter[1] * src[srcOffset + index - step] + filter[0] * src[srcOffset + index - 2 * step] + filter[3] * src[srcOffset + index + step] - filter[4] * src[srcOffset + index + 2 * step]) + filter[5] * src[srcOffset + index + 3 * step] + 64 >> 7)];
    }

    /// <summary>
    /// Any tap count other than 4 takes the six-tap path.
    /// </summary>
    private static byte FilterTaps(int taps, IList<byte> src, int srcOffset, byte[] clampTable, int clampOffset, byte[] filter, int step, int index)
    {
        if (taps == 4)
        {
            return FilterFourTap(src, srcOffset, clampTable, 1024, filter, step, index);
        }

        return FilterSixTap(src, srcOffset, clampTable, 1024, filter, step, index);
    }

    /// <summary>
    /// The fixed-width wrappers give each table entry the BlockPredictor signature.
    /// </summary>
    private void PredictBilinearHorizontal16(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        PredictBilinearHorizontal(16, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictBilinearHorizontal8(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        PredictBilinearHorizontal(8, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictBilinearHorizontal4(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        PredictBilinearHorizontal(4, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    /// <summary>
    /// The weights 8 - mx and mx sum to 8, and the + 4 rounds the &gt;&gt; 3. With mx = 3,
    /// neighbours 10 and 18 give (5 * 10 + 3 * 18 + 4) &gt;&gt; 3 = 108 &gt;&gt; 3 = 13. Each
    /// output reads one pixel to its right, so the source needs width + 1 columns per row.
    /// </summary>
    private static void PredictBilinearHorizontal(int width, IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        int leftWeight = 8 - mx;
        int rightWeight = mx;
        for (int row = 0; row < rows; row++)
        {
            for (int col = 0; col < width; col++)
            {
                dst[dstOffset + col] = (byte)((leftWeight * src[srcOffset + col] + rightWeight * src[srcOffset + col + 1] + 4) >> 3);
            }

            dstOffset += dstStride;
            srcOffset += srcStride;
        }
    }

    /// <summary>
    /// The filter row is SixTapFilters[mx - 1], so mx must be at least 1.
    /// </summary>
    private static void PredictSixTapHorizontal(int taps, int width, IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        byte[] filter = ArithmeticTables.SixTapFilters[mx - 1];
        byte[] clampTable = ArithmeticTables.ClampTable;
        for (int row = 0; row < rows; row++)
        {
            // Each output reads from col - 1 to col + 2 with four taps and from col - 2 to col + 3
            // with six, so the source row needs that margin on both sides. A taps value other than
            // 4 or 6 leaves the pixel unwritten.
            for (int col = 0; col < width; col++)
            {
                if (taps == 4)
                {
                    dst[dstOffset + col] = FilterFourTap(src, srcOffset, clampTable, 1024, filter, 1, col);
                }
                else if (taps == 6)
                {
                    dst[dstOffset + col] = FilterSixTap(src, srcOffset, clampTable, 1024, filter, 1, col);
                }
            }

            dstOffset += dstStride;
            srcOffset += srcStride;
        }
    }

    /// <summary>
    /// Filters horizontally into a packed temp buffer, then filters vertically from temp into dst,
    /// blending each temp row with the row below it.
    /// </summary>
    private void PredictBilinear(int width, IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        int leftWeight = 8 - mx;
        int rightWeight = mx;
        int topWeight = 8 - my;
        int bottomWeight = my;
        // Room for 2 * width + 1 rows of width bytes. The first pass fills rows + 1 rows, so rows
        // may be at most 2 * width. For width 16 this is 33 * 16 = 528 bytes.
        int size = (2 * width + 1) * width;
        byte[] temp = this.cache.Rent(size);
        int position = 0;
        // rows + 1 rows are filtered because the last output row also needs the row below it.
        for (int row = 0; row < rows + 1; row++)
        {
            for (int col = 0; col < width; col++)
            {
                temp[position + col] = (byte)((leftWeight * src[srcOffset + col] + rightWeight * src[srcOffset + col + 1] + 4) >> 3);
            }

            position += width;
            srcOffset += srcStride;
        }

        position = 0;
        for (int row = 0; row < rows; row++)
        {
            for (int col = 0; col < width; col++)
            {
                // Temp rows are packed, so position + width is the row below. With my = 2 the
                // weights are 6 for the upper row and 2 for the lower.
                dst[dstOffset + col] = (byte)((topWeight * temp[position + col] + bottomWeight * temp[position + col + width] + 4) >> 3);
            }

            dstOffset += dstStride;
            position += width;
        }

        // The buffer goes back to the pool only after the vertical pass has finished reading it.
        this.cache.Return(temp);
    }

    private void PredictBilinear16(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        this.PredictBilinear(16, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictBilinear4(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        this.PredictBilinear(4, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictBilinear8(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        this.PredictBilinear(8, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    /// <summary>
    /// Runs the horizontal filter (firstTaps, chosen by mx) over the block plus extra rows above
    /// and below, storing them packed in a pooled buffer. It then runs the vertical filter
    /// (secondTaps, chosen by my) down that buffer into dst.
    /// </summary>
    private void PredictTwoPass(int firstTaps, int secondTaps, int width, IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        byte[] filter = ArithmeticTables.SixTapFilters[mx - 1];
        byte[] clampTable = ArithmeticTables.ClampTable;
        // The buffer holds 2 * width + secondTaps - 1 rows of width bytes, and the first pass
        // fills rows + secondTaps - 1 rows, so rows up to 2 * width fit. Width 8 with a six-tap
        // second pass needs 21 * 8 = 168 bytes.
        int size = (2 * width + secondTaps - 1) * width;
        byte[] firstPass = this.cache.Rent(size);
        int position = 0;
        // lead is the number of rows the vertical filter reads above each output row: 2 for six
        // taps, 1 for four.
        int lead = 2 - (secondTaps == 4 ? 1 : 0);
        // Starting lead rows above the block puts those rows into the buffer ahead of the block's
        // first row.
        srcOffset -= lead * srcStride;
        // rows + secondTaps - 1 rows cover lead rows above the block and the rest below it: two
        // above and three below for six taps, one above and two below for four.
        for (int row = 0; row < rows + secondTaps - 1; row++)
        {
            for (int col = 0; col < width; col++)
            {
                firstPass[position + col] = FilterTaps(firstTaps, src, srcOffset, clampTable, 1024, filter, 1, col);
            }

            position += width;
            srcOffset += srcStride;
        }

        byte[] verticalFilter = ArithmeticTables.SixTapFilters[my - 1];
        int readOffset = lead * width;
        // Starting the read offset lead rows in lines it up with the block's first row.
        IList<byte> intermediate = AsList(firstPass);
        for (int row = 0; row < rows; row++)
        {
            for (int col = 0; col < width; col++)
            {
                // step is width because buffer rows are packed, so one row down is width bytes on.
                // The first-pass values are already clamped bytes.
                dst[dstOffset + col] = FilterTaps(secondTaps, intermediate, readOffset, clampTable, 1024, verticalFilter, width, col);
            }

            dstOffset += dstStride;
            readOffset += width;
        }

        // The buffer is returned after the last read. Returning it earlier would let the pool
        // lend it out while it is still in use.
        this.cache.Return(firstPass);
    }

    /// <summary>
    /// Initializes the bilinear predictors.
    /// </summary>
    private void InitializeBilinearPredictors()
    {
        // Vertical rows 1 and 2 hold the same predictors, as do horizontal columns 1 and 2. The
        // bilinear path therefore only tells apart whether each direction is filtered, not the tap
        // count.
        this.SetBilinearPredictors(new BlockPredictor[][][] {
            new BlockPredictor[][] {
                new BlockPredictor[] { this.CopyBlock16, this.PredictBilinearHorizontal16, this.PredictBilinearHorizontal16 },
                new BlockPredictor[] { this.PredictBilinearVertical16, this.PredictBilinear16, this.PredictBilinear16 },
                new BlockPredictor[] { this.PredictBilinearVertical16, this.PredictBilinear16, this.PredictBilinear16 },
            },
            new BlockPredictor[][] {
                new BlockPredictor[] { this.CopyBlock8, this.PredictBilinearHorizontal8, this.PredictBilinearHorizontal8 },
                new BlockPredictor[] { this.PredictBilinearVertical8, this.PredictBilinear8, this.PredictBilinear8 },
                new BlockPredictor[] { this.PredictBilinearVertical8, this.PredictBilinear8, this.PredictBilinear8 },
            },
            new BlockPredictor[][] {
                new BlockPredictor[] { this.CopyBlock4, this.PredictBilinearHorizontal4, this.PredictBilinearHorizontal4 },
                new BlockPredictor[] { this.PredictBilinearVertical4, this.PredictBilinear4, this.PredictBilinear4 },
                new BlockPredictor[] { this.PredictBilinearVertical4, this.PredictBilinear4, this.PredictBilinear4 },
            }
        });
    }

    /// <summary>
    /// Initializes the six-tap predictors.
    /// </summary>
    private void InitializeSixTapPredictors()
    {
        // The row index selects the vertical filter and the column index the horizontal one: 0 for
        // none, 1 for four taps, 2 for six. For example, [1][1][2] is PredictTwoPass64Width8, a
        // six-tap horizontal pass followed by a four-tap vertical pass on an 8-wide block.
        this.SetSixTapPredictors(new BlockPredictor[][][] {
            new BlockPredictor[][] {
                new BlockPredictor[] { this.CopyBlock16, this.PredictHorizontal4Tap16, this.PredictHorizontal6Tap16 },
                new BlockPredictor[] { this.PredictVertical4Tap16, this.PredictTwoPass44Width16, this.PredictTwoPass64Width16 },
                new BlockPredictor[] { this.PredictVertical6Tap16, this.PredictTwoPass46Width16, this.PredictTwoPass66Width16 },
            },
            new BlockPredictor[][] {
                new BlockPredictor[] { this.CopyBlock8, this.PredictHorizontal4Tap8, this.PredictHorizontal6Tap8 },
                new BlockPredictor[] { this.PredictVertical4Tap8, this.PredictTwoPass44Width8, this.PredictTwoPass64Width8 },
                new BlockPredictor[] { this.PredictVertical6Tap8, this.PredictTwoPass46Width8, this.PredictTwoPass66Width8 },
            },
            new BlockPredictor[][] {
                new BlockPredictor[] { this.CopyBlock4, this.PredictHorizontal4Tap4, this.PredictHorizontal6Tap4 },
                new BlockPredictor[] { this.PredictVertical4Tap4, this.PredictTwoPass44Width4, this.PredictTwoPass64Width4 },
                new BlockPredictor[] { this.PredictVertical6Tap4, this.PredictTwoPass46Width4, this.PredictTwoPass66Width4 },
            }
        });
    }

    private void PredictHorizontal4Tap16(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        PredictSixTapHorizontal(4, 16, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictHorizontal4Tap8(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        PredictSixTapHorizontal(4, 8, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictHorizontal4Tap4(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        PredictSixTapHorizontal(4, 4, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    /// <summary>
    /// The two digits in each TwoPass name are firstTaps and then secondTaps, that is, the
    /// horizontal tap count and then the vertical one.
    /// </summary>
    private void PredictTwoPass44Width16(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        this.PredictTwoPass(4, 4, 16, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictTwoPass44Width4(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        this.PredictTwoPass(4, 4, 4, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictTwoPass44Width8(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        this.PredictTwoPass(4, 4, 8, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictTwoPass46Width16(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        this.PredictTwoPass(4, 6, 16, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictTwoPass46Width8(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        this.PredictTwoPass(4, 6, 8, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictTwoPass46Width4(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        this.PredictTwoPass(4, 6, 4, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictHorizontal6Tap16(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        PredictSixTapHorizontal(6, 16, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictHorizontal6Tap4(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        PredictSixTapHorizontal(6, 4, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictHorizontal6Tap8(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        PredictSixTapHorizontal(6, 8, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictTwoPass64Width16(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        this.PredictTwoPass(6, 4, 16, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictTwoPass64Width4(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        this.PredictTwoPass(6, 4, 4, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictTwoPass64Width8(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        this.PredictTwoPass(6, 4, 8, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictTwoPass66Width16(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        this.PredictTwoPass(6, 6, 16, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictTwoPass66Width4(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        this.PredictTwoPass(6, 6, 4, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictTwoPass66Width8(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        this.PredictTwoPass(6, 6, 8, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictVertical4Tap16(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        PredictSixTapVertical(4, 16, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictVertical4Tap8(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        PredictSixTapVertical(4, 8, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictVertical4Tap4(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        PredictSixTapVertical(4, 4, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictVertical6Tap16(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        PredictSixTapVertical(6, 16, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictVertical6Tap8(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        PredictSixTapVertical(6, 8, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictVertical6Tap4(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        PredictSixTapVertical(6, 4, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    /// <summary>
    /// Copies width bytes from each of rows source rows, stepping by each buffer's own stride, with
    /// no filtering. It fills the [0][0] slot of both tables.
    /// </summary>
    private static void CopyBlock(int width, IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        int row = 0;
        while (row < rows)
        {
            ArrayCopier.CopyList<byte>(src, (long)srcOffset, dst, (long)dstOffset, (long)width);
            row++;
            dstOffset += dstStride;
            srcOffset += srcStride;
        }
    }

    private void CopyBlock16(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        CopyBlock(16, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void CopyBlock4(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        CopyBlock(4, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void CopyBlock8(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        CopyBlock(8, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    /// <summary>
    /// Blends each pixel with the one srcStride below it, so rows + 1 source rows are read; the
    /// weights are 8 - my and my. With my = 4, 20 above 30 gives (80 + 120 + 4) &gt;&gt; 3 = 25.
    /// </summary>
    private static void PredictBilinearVertical(int width, IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        int topWeight = 8 - my;
        int bottomWeight = my;
        for (int row = 0; row < rows; row++)
        {
            for (int col = 0; col < width; col++)
            {
                dst[dstOffset + col] = (byte)((topWeight * src[srcOffset + col] + bottomWeight * src[srcOffset + col + srcStride] + 4) >> 3);
            }

            dstOffset += dstStride;
            srcOffset += srcStride;
        }
    }

    private void PredictBilinearVertical16(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        PredictBilinearVertical(16, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictBilinearVertical4(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        PredictBilinearVertical(4, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    private void PredictBilinearVertical8(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        PredictBilinearVertical(8, dst, dstOffset, dstStride, src, srcOffset, srcStride, rows, mx, my);
    }

    /// <summary>
    /// Uses the same filters as the horizontal case but with step srcStride, so each output reads
    /// whole rows above and below it: one above and two below for four taps, two above and three
    /// below for six. The filter row is SixTapFilters[my - 1], so my must be at least 1.
    /// </summary>
    private static void PredictSixTapVertical(int taps, int width, IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my)
    {
        byte[] filter = ArithmeticTables.SixTapFilters[my - 1];
        byte[] clampTable = ArithmeticTables.ClampTable;
        for (int row = 0; row < rows; row++)
        {
            for (int col = 0; col < width; col++)
            {
                dst[dstOffset + col] = FilterTaps(taps, src, srcOffset, clampTable, 1024, filter, srcStride, col);
            }

            dstOffset += dstStride;
            srcOffset += srcStride;
        }
    }

    /// <summary>
    /// Returns value plus (value * 20091) &gt;&gt; 16. For example, Mult2(100) = (2009100 &gt;&gt;
    /// 16) + 100 = 30 + 100 = 130.
    /// </summary>
    private static int Mult2(int value)
    {
        return (value * 20091 >> 16) + value;
    }

    /// <summary>
    /// Returns (value * 35468) &gt;&gt; 16; for example, Mult1(100) = 3546800 &gt;&gt; 16 = 54. For
    /// any short input the product stays within int, since 32768 * 35468 is about 1.16 billion.
    /// </summary>
    private static int Mult1(int value)
    {
        return value * 35468 >> 16;
    }

    #endregion

    /// <summary>
    /// Shared signature of every table entry. rows is the number of output rows, and mx and my pick
    /// the horizontal and vertical filter or weight. Each row of the predictor's fixed width is
    /// written at dstOffset, with dstOffset advancing by dstStride and srcOffset by srcStride.
    /// </summary>
    public delegate void BlockPredictor(IList<byte> dst, int dstOffset, int dstStride, IList<byte> src, int srcOffset, int srcStride, int rows, int mx, int my);
}
