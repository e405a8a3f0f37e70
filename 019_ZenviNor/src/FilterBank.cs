/*
 * Rebuilds pixel blocks from transform coefficients and predicts blocks from reference pixels at
 * fractional positions. ApplyInverseTransform and the AddDcOnly methods add a 4x4 integer
 * transform of a short[16] coefficient block onto bytes in an IList<byte>, and they zero the
 * coefficients they consume. The constructor fills two three-level tables of BlockPredictor
 * delegates, one of 4-tap and 6-tap filters and one of bilinear filters. Each table is indexed by
 * block width (16, 8, 4), then by vertical filter kind, then by horizontal filter kind. Every
 * predictor writes height rows of width bytes and steps destination and source by their own
 * strides; the 1-D and bilinear filters also read source pixels past the block edges.
 */
using System.Collections.Generic;

internal sealed partial class FilterBank
{
    //
    // Fields
    //
    private readonly FrameSource frameSource;

    /// <summary>
    /// Indexed [size][vertical][horizontal]. Size 0, 1 and 2 mean 16, 8 and 4 pixels wide. In each
    /// direction, index 0 means no filtering, 1 a 4-tap filter and 2 a 6-tap filter, so [s][0][0]
    /// is a plain copy.
    /// </summary>
    private FilterBank.BlockPredictor[][][] sixTapPredictors;

    /// <summary>
    /// Same shape as sixTapPredictors, but in each direction the 4-tap and 6-tap slots hold the
    /// same bilinear routine. Any index that is valid for one table is valid here, and both
    /// non-zero kinds give the same output.
    /// </summary>
    private FilterBank.BlockPredictor[][][] bilinearPredictors;

    //
    // Constructors
    //
    public FilterBank(FrameSource source)
    {
        this.frameSource = source;
        // Both tables are filled before the constructor returns. Their delegates are bound to this
        // instance, so the getters return populated tables unless a setter later replaces them.
        this.InitSixTapPredictors();
        this.InitBilinearPredictors();
    }

    //
    // Methods
    //
    public FilterBank.BlockPredictor[][][] GetSixTapPredictors()
    {
        // Returns the stored array itself, so changing its entries changes what this instance
        // predicts.
        FilterBank filterBank = this;
        return filterBank.sixTapPredictors;
    }

    /// <summary>
    /// Stores the reference as given, with no check of its shape.
    /// </summary>
    public void SetSixTapPredictors(FilterBank.BlockPredictor[][][] predictors)
    {
        this.sixTapPredictors = predictors;
    }

    public FilterBank.BlockPredictor[][][] GetBilinearPredictors()
    {
        FilterBank filterBank = this;
        return filterBank.bilinearPredictors;
    }

    public void SetBilinearPredictors(FilterBank.BlockPredictor[][][] predictors)
    {
        this.bilinearPredictors = predictors;
    }

    /// <summary>
    /// Adds the inverse transform of one coefficient block to a 4x4 area of destination that starts
    /// at offset, with rows stride apart. coefficients needs at least 16 entries, and all 16 are
    /// set to zero as they are read, so the array is cleared for the next block. The first pass
    /// combines the elements index, index+4, index+8 and index+12 into temp. The second pass
    /// combines the matching elements of temp and adds one destination row per index.
    /// </summary>
    public void ApplyInverseTransform(IList<byte> destination, int offset, short[] coefficients, int stride)
    {
        // Holds the first-pass output transposed: step index writes temp[index*4] to
        // temp[index*4+3], and each second-pass step reads one value from each of those groups.
        short[] temp = new short[16];
        int index = 0;
        int evenSum;
        int evenDiff;
        int oddDiff;
        int oddSum;
        for (; index < 4; index++) {
            // The even part is the sum and difference of the two elements eight apart. The odd
            // part uses the fixed-point products of MultiplyBySine and MultiplyByCosine. For
            // example, with element 4+index = 100 and element 12+index = 0, oddSum is 130 and
            // oddDiff is 54.
            evenSum = coefficients[index] + coefficients[8 + index];
            evenDiff = coefficients[index] - coefficients[8 + index];
            oddDiff = this.MultiplyBySine(coefficients[4 + index]) - this.MultiplyByCosine(coefficients[12 + index]);
            oddSum = this.MultiplyByCosine(coefficients[4 + index]) + this.MultiplyBySine(coefficients[12 + index]);
            // Each step clears the four slots it has just read. Over index 0 to 3 this clears
            // every one of the 16 slots exactly once.
            coefficients[index] = 0;
            coefficients[4 + index] = 0;
            coefficients[8 + index] = 0;
            coefficients[12 + index] = 0;
            // Stored as short in the 16-bit scratch buffer. The four outputs are the even and odd
            // values combined as sum and difference in both orders.
            temp[index * 4] = (short)(evenSum + oddSum);
            temp[index * 4 + 1] = (short)(evenDiff + oddDiff);
            temp[index * 4 + 2] = (short)(evenDiff - oddDiff);
            temp[index * 4 + 3] = (short)(evenSum - oddSum);
        }
        index = 0;
     
        // Step index reads temp[index], temp[4+index], temp[8+index] and temp[12+index], which is
        // output index of each first-pass step, and writes destination row index.
        for (; index < 4; index++) 
        {
             evenSum = temp[index] + temp[8 + index];
             evenDiff = temp[index] - temp[8 + index];
             oddDiff = this.MultiplyBySine(temp[4 + index]) - this.MultiplyByCosine(temp[12 + index]);
             oddSum = this.MultiplyByCosine(temp[4 + index]) + this.MultiplyBySine(temp[12 + index]);
             // Adding 4 and shifting right by 3 divides by 8 with rounding. The result is added to
             // the pixel already there and passed through ClampToByte. Example: a block whose only
             // non-zero coefficient is element 0 = 20 gives temp[0..3] = 20, so every pixel gains
             // (20+4)>>3 = 3, the same result AddDcOnly gives.
             destination[offset] = EndianBitConverter.ClampToByte(destination[offset] + (evenSum + oddSum + 4 >> 3));
             destination[offset + 1] = EndianBitConverter.ClampToByte(destination[offset + 1] + (evenDiff + oddDiff + 4 >> 3));
             destination[offset + 2] = EndianBitConverter.ClampToByte(destination[offset + 2] + (evenDiff - oddDiff + 4 >> 3));
             destination[offset + 3] = EndianBitConverter.ClampToByte(destination[offset + 3] + (evenSum - oddSum + 4 >> 3));
             // Moves to the next row; destination must reach at least offset + 3*stride + 3.
             offset += stride;
        }
    }

    /// <summary>
    /// Shortcut for a block where only coefficients[0] is used. It adds one rounded value to all 16
    /// pixels of the 4x4 area and zeroes coefficients[0], leaving the other entries as they are.
    /// </summary>
    public void AddDcOnly(IList<byte> destination, int offset, short[] coefficients, int stride)
    {
        // The arithmetic shift floors, so halves round upward. For example, 20 gives 24>>3 = 3,
        // -20 gives -16>>3 = -2, and -12 gives -8>>3 = -1.
        int dc = coefficients[0] + 4 >> 3;
        coefficients[0] = 0;
        int row = 0;
        while (row < 4) {
            destination[offset] = EndianBitConverter.ClampToByte(destination[offset] + dc);
            destination[offset + 1] = EndianBitConverter.ClampToByte(destination[offset + 1] + dc);
            destination[offset + 2] = EndianBitConverter.ClampToByte(destination[offset + 2] + dc);
            destination[offset + 3] = EndianBitConverter.ClampToByte(destination[offset + 3] + dc);
            offset += stride;
            row++;
        }
    }

    /// <summary>
    /// Covers an 8x8 area as four 4x4 blocks. coefficients[0] is the top-left block and [1] the
    /// top-right one, 4 bytes to the right. [2] is bottom-left, 4 rows down, and [3] is
    /// bottom-right. coefficients needs at least four arrays.
    /// </summary>
    public void AddDcOnly8x8(IList<byte> destination, int offset, short[][] coefficients, int stride)
    {
        this.AddDcOnly(destination, offset, coefficients[0], stride);
        this.AddDcOnly(destination, offset + 4, coefficients[1], stride);
        this.AddDcOnly(destination, offset + stride * 4, coefficients[2], stride);
        this.AddDcOnly(destination, offset + stride * 4 + 4, coefficients[3], stride);
    }

    /// <summary>
    /// Makes the same four calls, but the blocks lie side by side in one strip 16 bytes wide and 4
    /// rows tall, at offsets 0, 4, 8 and 12.
    /// </summary>
    public void AddDcOnlyRow(IList<byte> destination, int offset, short[][] coefficients, int stride)
    {
        this.AddDcOnly(destination, offset, coefficients[0], stride);
        this.AddDcOnly(destination, offset + 4, coefficients[1], stride);
        this.AddDcOnly(destination, offset + 8, coefficients[2], stride);
        this.AddDcOnly(destination, offset + 12, coefficients[3], stride);
    }

    /// <summary>
    /// Computes one filtered pixel for source[offset + index] from four samples spaced step apart,
    /// at positions -1, 0, +1 and +2. filter[1] and filter[4] are subtracted and filter[2] and
    /// filter[3] are added; filter[0] and filter[5] are not read. The sum is rounded and divided by
    /// 128 (+64 &gt;&gt; 7), then used to index clampTable at clampBase plus that value. The
    /// shifted sum must therefore be at least -clampBase.
    /// </summary>
    private byte ApplyFourTap(IList<byte> source, int offset, byte[] clampTable, int clampBase, byte[] filter, int step, int index)
    {
        byte result = clampTable[clampBase + ((filter[2] * source[offset + index] - filter[1] * source[offset + index - step] + filter[3] * source[offset + index + step] - filter[4] * source[offset + index + 2 * step]) + 64 >> 7)];
        return result;
    }

    /// <summary>
    /// Six-sample form over positions -2 to +3. It adds filter[0] times the sample at -2 and
    /// filter[5] times the sample at +3 to the four-tap terms, with the same rounding and table
    /// lookup. source must hold two samples before and three after every position that is filtered.
    /// </summary>
    private byte ApplySixTap(IList<byte> source, int offset, byte[] clampTable, int clampBase, byte[] filter, int step, int index)
    {
        byte result = clampTable[clampBase + ((filter[2] * source[offset + index] - filter[1] * source[offset + index - step] + filter[0] * source[offset + index - 2 * step] + filter[3] * source[offset + index + step] - filter[4] 
            * source[offset + index + 2 * step]) + filter[5] * source[offset + index + 3 * step] + 64 >> 7)];
        return result;
    }

    /// <summary>
    /// A taps value of 4 selects ApplyFourTap and any other value selects ApplySixTap. Both calls
    /// use 1024 as the table base.
    /// </summary>
    private byte ApplyTaps(int taps, IList<byte> source, int offset, byte[] clampTable, int clampBase, byte[] filter, int step, int index)
    {
        if (taps == 4)
        {
            byte result = ApplyFourTap(source, offset, clampTable, 1024, filter, step, index);
            return result;
        }
        return ApplySixTap(source, offset, clampTable, 1024, filter, step, index);
    }

    /// <summary>
    /// The size wrappers fix width at 16, 8 or 4 to match the BlockPredictor signature. fractionY
    /// is passed on but the horizontal pass does not use it.
    /// </summary>
    private void BilinearHorizontal16(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, int sourceStride, int height, int fractionX, int fractionY)
    {
        BilinearHorizontal(16, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void BilinearHorizontal8(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, int sourceStride, int height, int fractionX, int fractionY)
    {
        BilinearHorizontal(8, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void BilinearHorizontal4(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, int sourceStride, int height, int fractionX, int fractionY)
    {
        BilinearHorizontal(4, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    /// <summary>
    /// Blends each pixel with its right neighbour using weights 8 - fractionX and fractionX, then
    /// rounds with +4 &gt;&gt; 3. Example: fractionX 3 on pixels 100 and 108 gives (5*100 + 3*108 +
    /// 4) &gt;&gt; 3 = 828 &gt;&gt; 3 = 103. Each row reads width + 1 source bytes. A fractionX
    /// from 0 to 8 keeps both weights non-negative and the result at most 255.
    /// </summary>
    private static void BilinearHorizontal(int width, IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, int sourceStride, int height, int fractionX, int fractionY)
    {
        int weightLeft = 8 - fractionX;
        int weightRight = fractionX;
        for (int row = 0; row < height; row++) {
            for (int column = 0; column < width; column++) 
            {
                destination[destinationOffset + column] = (byte)(weightLeft * source[sourceOffset + column] + weightRight * source[sourceOffset + column + 1] + 4 >> 3);
            }
            destinationOffset += destinationStride;
            sourceOffset += sourceStride;
        }
    }

    /// <summary>
    /// Runs the tap filter along each row with a step of 1. The filter row is
    /// CodecTables.Table39[fractionX - 1], so fractionX must be at least 1; fractionX 2, for
    /// example, uses row 1. The switch writes a 4-tap result for taps 4 and a 6-tap result for taps
    /// 6. For any other taps value it skips the write and leaves the destination byte unchanged.
    /// </summary>
    private void FilterHorizontal(int taps, int width, IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, int sourceStride, int height, int fractionX, int fractionY)
    {
        byte[] filter = CodecTables.Table39[fractionX - 1];
        byte[] clampTable = CodecTables.Table00;
        for (int row = 0; row < height; row++) {
            for (int column = 0; column < width; column++) {
                switch (taps) {
                case 4:
                    destination[destinationOffset + column] = this.ApplyFourTap(source, sourceOffset, clampTable, 1024, filter, 1, column);
                    continue;
                case 6:
                    break;
                default:
                    continue;
                }
                destination[destinationOffset + column] = this.ApplySixTap(source, sourceOffset, clampTable, 1024, filter, 1, column);
            }
            destinationOffset += destinationStride;
            sourceOffset += sourceStride;
        }
    }

    /// <summary>
    /// Bilinear interpolation in two passes. The first pass filters height + 1 source rows
    /// horizontally into a scratch buffer that is width bytes wide. The second pass blends each
    /// scratch row with the next one using weights 8 - fractionY and fractionY. The extra row gives
    /// the last output row its lower neighbour.
    /// </summary>
    private void Bilinear2D(int width, IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, int sourceStride, int height, int fractionX, int fractionY)
    {
        int position;
        int column;
        int outputColumn;
        byte[] buffer;
        int row;
        int outputRow;
        byte[] temp;
        int weightLeft = 8 - fractionX;
        int weightRight = fractionX;
        int weightTop = 8 - fractionY;
        int weightBottom = fractionY;
        // The buffer has room for 2*width + 1 rows of width bytes. The first pass fills height + 1
        // of them, so height can be at most 2*width, for example 32 for width 16.
        temp = new byte[(2 * width + 1) * width];
        buffer = temp;
        position = 0;
        // Reads rows 0 to height inclusive, so source must provide height + 1 rows of width + 1
        // bytes.
        for (row = 0; row < height + 1; row++)
        {
            for (column = 0; column < width; column++)
            {
                buffer[position + column] = (byte)(weightLeft * source[sourceOffset + column] + weightRight * source[sourceOffset + column + 1] + 4 >> 3);
            }
            position += width;
            sourceOffset += sourceStride;
        }
        buffer = temp;
        position = 0;
        for (outputRow = 0; outputRow < height; outputRow++) 
        {
            for (outputColumn = 0; outputColumn < width; outputColumn++) {
                // position + outputColumn + width is the same column one scratch row further down.
                // Both passes round with +4 >> 3 on their own, so the rounding happens twice.
                destination[destinationOffset + outputColumn] = (byte)(weightTop * buffer[position + outputColumn] + weightBottom * buffer[position + outputColumn + width] + 4 >> 3);
            }
            destinationOffset += destinationStride;
            position += width;
        }
    }

    private void Bilinear2D16(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, int sourceStride, int height, int fractionX, int fractionY)
    {
        this.Bilinear2D(16, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void Bilinear2D4(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, int sourceStride, int height, int fractionX, int fractionY)
    {
        this.Bilinear2D(4, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void Bilinear2D8(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, int sourceStride, int height, int fractionX, int fractionY)
    {
        this.Bilinear2D(8, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    /// <summary>
    /// Builds the bilinear table in the same [size][vertical][horizontal] layout. Row 0 of each
    /// size holds the copy and two horizontal entries, and rows 1 and 2 each hold a vertical entry
    /// and two 2-D entries. These duplicates make slots 1 and 2 behave the same in each direction.
    /// </summary>
    private void InitBilinearPredictors()
    {
        this.SetBilinearPredictors(new FilterBank.BlockPredictor[][][]
        {

            new FilterBank.BlockPredictor[][]
            {
                new FilterBank.BlockPredictor[]
                {
                    new FilterBank.BlockPredictor(this.CopyBlock16),
                    new FilterBank.BlockPredictor(this.BilinearHorizontal16),
                    new FilterBank.BlockPredictor(this.BilinearHorizontal16)
                },
                new FilterBank.BlockPredictor[]
                {
                    new FilterBank.BlockPredictor(this.BilinearVertical16),
                    new FilterBank.BlockPredictor(this.Bilinear2D16),
                    new FilterBank.BlockPredictor(this.Bilinear2D16)
                },
                new FilterBank.BlockPredictor[]
                {
                    new FilterBank.BlockPredictor(this.BilinearVertical16),
                    new FilterBank.BlockPredictor(this.Bilinear2D16),
                    new FilterBank.BlockPredictor(this.Bilinear2D16)
                }
            },
            new FilterBank.BlockPredictor[][]
            {
                new FilterBank.BlockPredictor[]
                {
                    new FilterBank.BlockPredictor(this.CopyBlock8),
                    new FilterBank.BlockPredictor(this.BilinearHorizontal8),
                    new FilterBank.BlockPredictor(this.BilinearHorizontal8)
                },
                new FilterBank.BlockPredictor[]
                {
                    new FilterBank.BlockPredictor(this.BilinearVertical8),
                    new FilterBank.BlockPredictor(this.Bilinear2D8),
                    new FilterBank.BlockPredictor(this.Bilinear2D8)
                },
                new FilterBank.BlockPredictor[]
                {
                    new FilterBank.BlockPredictor(this.BilinearVertical8),
                    new FilterBank.BlockPredictor(this.Bilinear2D8),
                    new FilterBank.BlockPredictor(this.Bilinear2D8)
                }
            },
            new FilterBank.BlockPredictor[][]
            {
                new FilterBank.BlockPredictor[]
                {
                    new FilterBank.BlockPredictor(this.CopyBlock4),
                    new FilterBank.BlockPredictor(this.BilinearHorizontal4),
                    new FilterBank.BlockPredictor(this.BilinearHorizontal4)
                },
                new FilterBank.BlockPredictor[]
                {
                    new FilterBank.BlockPredictor(this.BilinearVertical4),
                    new FilterBank.BlockPredictor(this.Bilinear2D4),
                    new FilterBank.BlockPredictor(this.Bilinear2D4)
                },
                new FilterBank.BlockPredictor[]
                {
                    new FilterBank.BlockPredictor(this.BilinearVertical4),
                    new FilterBank.BlockPredictor(this.Bilinear2D4),
                    new FilterBank.BlockPredictor(this.Bilinear2D4)
                }
            }
        });
    }

    /// <summary>
    /// Builds the tap-filter table. Slots that filter in one direction call FilterHorizontal or
    /// FilterVertical with the slot's tap count. Slots that filter in both directions call Filter2D
    /// with two tap counts and the width. Some slots are lambdas that call these helpers directly
    /// with fixed arguments.
    /// </summary>
    private void InitSixTapPredictors() {
        this.SetSixTapPredictors(new FilterBank.BlockPredictor[][][]
        {

            new FilterBank.BlockPredictor[][]
            {
                new FilterBank.BlockPredictor[]
                {
                    new FilterBank.BlockPredictor(this.CopyBlock16),
                    new FilterBank.BlockPredictor(this.Horizontal4Tap16),
                    new FilterBank.BlockPredictor(this.Horizontal6Tap16)
                },
                new FilterBank.BlockPredictor[]
                {
                    new FilterBank.BlockPredictor(this.Vertical4Tap16),
                    new FilterBank.BlockPredictor(this.Filter4x4Taps16),
                    new FilterBank.BlockPredictor((IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, 
                    int sourceOffset, int sourceStride, int height, int fractionX, int fractionY) =>
                    {
                        // Size 16, vertical slot 1, horizontal slot 2: calls Filter2D with tap
                        // counts 6 and 4 and width 16.
                        this.Filter2D(6, 4, 16, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
                    })
                },
                new FilterBank.BlockPredictor[]
                {
                    new FilterBank.BlockPredictor((IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, 
                    int sourceOffset, int sourceStride, int height, int fractionX, int fractionY) =>
                    {
                        // Size 16 with a 6-tap vertical filter and no horizontal filtering.
                        this.FilterVertical(6, 16, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
                    }),
                    new FilterBank.BlockPredictor(this.Filter4x6Taps16),
                    new FilterBank.BlockPredictor(this.Filter6x6Taps16)
                }
            },
            new FilterBank.BlockPredictor[][]
            {
                new FilterBank.BlockPredictor[]
                {
                    new FilterBank.BlockPredictor(this.CopyBlock8),
                    new FilterBank.BlockPredictor(this.Horizontal4Tap8),
                    new FilterBank.BlockPredictor(this.Horizontal6Tap8)
                },
                new FilterBank.BlockPredictor[]
                {
                    new FilterBank.BlockPredictor(this.Vertical4Tap8),
                    new FilterBank.BlockPredictor(this.Filter4x4Taps8),
                    new FilterBank.BlockPredictor(this.Filter6x4Taps8)
                },
                new FilterBank.BlockPredictor[]
                {
                    new FilterBank.BlockPredictor(this.Vertical6Tap8),
                    new FilterBank.BlockPredictor(this.Filter4x6Taps8),
                    new FilterBank.BlockPredictor((IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, 
                    int sourceOffset, int sourceStride, int height, int fractionX, int fractionY) =>
                    {
                        // Size 8 with 6-tap filtering in both directions.
                        this.Filter2D(6, 6, 8, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
                    })
                }
            },
            new FilterBank.BlockPredictor[][]
            {
                new FilterBank.BlockPredictor[]
                {
                    new FilterBank.BlockPredictor(this.CopyBlock4),
                    new FilterBank.BlockPredictor(this.Horizontal4Tap4),
                    new FilterBank.BlockPredictor(this.Horizontal6Tap4)
                },
                new FilterBank.BlockPredictor[]
                {
                    new FilterBank.BlockPredictor((IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, 
                    int sourceOffset, int sourceStride, int height, int fractionX, int fractionY) =>
                    {
                        // Size 4 with a 4-tap vertical filter and no horizontal filtering.
                        this.FilterVertical(4, 4, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
                    }),
                    new FilterBank.BlockPredictor(this.Filter4x4Taps4),
                    new FilterBank.BlockPredictor(this.Filter6x4Taps4)
                },
                new FilterBank.BlockPredictor[]
                {
                    new FilterBank.BlockPredictor(this.Vertical6Tap4),
                    new FilterBank.BlockPredictor(this.Filter4x6Taps4),
                    new FilterBank.BlockPredictor(this.Filter6x6Taps4)
                }
            }
        });
    }

    /// <summary>
    /// Each named wrapper fixes the tap count and width for one table slot and passes every other
    /// argument through unchanged.
    /// </summary>
    private void Horizontal4Tap16(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source,
        int sourceOffset, int sourceStride, int height, int fractionX, int fractionY)
    {
        this.FilterHorizontal(4, 16, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void Horizontal4Tap4(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source,
        int sourceOffset, int sourceStride, int height, int fractionX, int fractionY)
    {
        this.FilterHorizontal(4, 4, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void Horizontal4Tap8(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source,
        int sourceOffset, int sourceStride, int height, int fractionX, int fractionY)
    {
        this.FilterHorizontal(4, 8, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    /// <summary>
    /// In the 2-D wrappers, the two digits in the name are the two tap counts, in the order they
    /// are passed to Filter2D.
    /// </summary>
    private void Filter4x4Taps16(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source,
        int sourceOffset, int sourceStride, int height, int fractionX, int fractionY)
    {
        this.Filter2D(4, 4, 16, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void Filter4x4Taps4(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source,
        int sourceOffset, int sourceStride, int height, int fractionX, int fractionY)
    {
        this.Filter2D(4, 4, 4, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void Filter4x4Taps8(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source,
        int sourceOffset, int sourceStride, int height, int fractionX, int fractionY)
    {
        this.Filter2D(4, 4, 8, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void Filter4x6Taps16(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, 
        int sourceOffset, int sourceStride, int height, int fractionX, int fractionY)
    {
        this.Filter2D(4, 6, 16, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void Filter4x6Taps4(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, 
        int sourceOffset, int sourceStride, int height, int fractionX, int fractionY)
    {
        this.Filter2D(4, 6, 4, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void Filter4x6Taps8(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, 
        int sourceOffset, int sourceStride, int height, int fractionX, int fractionY)
    {
        this.Filter2D(4, 6, 8, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void Horizontal6Tap16(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, 
        int sourceOffset, int sourceStride, int height, int fractionX, int fractionY)
    {
        this.FilterHorizontal(6, 16, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void Horizontal6Tap4(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, 
        int sourceStride, int height, int fractionX, int fractionY)
    {
        this.FilterHorizontal(6, 4, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void Horizontal6Tap8(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, 
        int sourceStride, int height, int fractionX, int fractionY)
    {
        this.FilterHorizontal(6, 8, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void Filter6x4Taps4(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, 
        int sourceStride, int height, int fractionX, int fractionY)
    {
        this.Filter2D(6, 4, 4, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void Filter6x4Taps8(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, 
        int sourceStride, int height, int fractionX, int fractionY)
    {
        this.Filter2D(6, 4, 8, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void Filter6x6Taps16(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, 
        int sourceStride, int height, int fractionX, int fractionY)
    {
        this.Filter2D(6, 6, 16, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void Filter6x6Taps4(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, 
        int sourceStride, int height, int fractionX, int fractionY)
    {
        this.Filter2D(6, 6, 4, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void Vertical4Tap16(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, 
        int sourceStride, int height, int fractionX, int fractionY)
    {
        this.FilterVertical(4, 16, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void Vertical4Tap8(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, int sourceStride,
        int height, int fractionX, int fractionY)
    {
        this.FilterVertical(4, 8, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void Vertical6Tap4(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, int sourceStride, 
        int height, int fractionX, int fractionY)
    {
        this.FilterVertical(6, 4, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void Vertical6Tap8(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, int sourceStride, 
        int height, int fractionX, int fractionY)
    {
        this.FilterVertical(6, 8, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    /// <summary>
    /// Copies height rows of width bytes unchanged and serves the [s][0][0] slots. It ignores
    /// fractionX and fractionY.
    /// </summary>
    private void CopyBlock(int width, IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, int sourceStride, 
        int height, int fractionX, int fractionY)
    {
        int row = 0;
        while (row < height) {
            MemoryUtility.CopyList<byte>(source, sourceOffset, destination, destinationOffset, width);
            row++;
            destinationOffset += destinationStride;
            sourceOffset += sourceStride;
        }
    }

    private void CopyBlock16(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, int sourceStride, 
        int height, int fractionX, int fractionY)
    {
        this.CopyBlock(16, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void CopyBlock4(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, int sourceStride, 
        int height, int fractionX, int fractionY)
    {
        this.CopyBlock(4, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void CopyBlock8(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, int sourceStride, 
        int height, int fractionX, int fractionY)
    {
        this.CopyBlock(8, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    /// <summary>
    /// Vertical counterpart of BilinearHorizontal: blends each pixel with the one sourceStride
    /// below using weights 8 - fractionY and fractionY, so source must hold height + 1 rows.
    /// Example: fractionY 4 on 50 above 61 gives (200 + 244 + 4) &gt;&gt; 3 = 56.
    /// </summary>
    private void BilinearVertical(int width, IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, int sourceStride, 
        int height, int fractionX, int fractionY)
    {
        int weightTop = 8 - fractionY;
        int weightBottom = fractionY;
        for (int row = 0; row < height; row++) {
            for (int column = 0; column < width; column++) 
            {
                destination[destinationOffset + column] = (byte)(weightTop * source[sourceOffset + column] + weightBottom * source[sourceOffset + column + sourceStride] + 4 >> 3);
            }
            destinationOffset += destinationStride;
            sourceOffset += sourceStride;
        }
    }

    private void BilinearVertical16(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, int sourceStride, 
        int height, int fractionX, int fractionY)
    {
        this.BilinearVertical(16, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void BilinearVertical4(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, int sourceStride, 
        int height, int fractionX, int fractionY)
    {
        this.BilinearVertical(4, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    private void BilinearVertical8(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, int sourceStride,
        int height, int fractionX, int fractionY)
    {
        this.BilinearVertical(8, destination, destinationOffset, destinationStride, source, sourceOffset, sourceStride, height, fractionX, fractionY);
    }

    /// <summary>
    /// Runs the tap filter down columns by passing sourceStride as the step to ApplyTaps, so the
    /// samples come from the rows above and below. The filter row is Table39[fractionY - 1], so
    /// fractionY must be at least 1. A taps value of 4 gives four taps and any other value gives
    /// six.
    /// </summary>
    private void FilterVertical(int taps, int width, IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, 
        int sourceStride, int height, int fractionX, int fractionY)
    {
        byte[] filter = CodecTables.Table39[fractionY - 1];
        byte[] clampTable = CodecTables.Table00;
        for (int row = 0; row < height; row++) {
            for (int column = 0; column < width; column++) {
                destination[destinationOffset + column] = this.ApplyTaps(taps, source, sourceOffset, clampTable, 1024, filter, sourceStride, column);
            }
            destinationOffset += destinationStride;
            sourceOffset += sourceStride;
        }
    }

    /// <summary>
    /// Fixed-point multiply: (value * 20091 &gt;&gt; 16) + value scales by about 1.3066; for
    /// example, 100 gives 30 + 100 = 130. For inputs in the short range the int product cannot
    /// overflow.
    /// </summary>
    private int MultiplyByCosine(int value)
    {
        int scaled = value * 20091 >> 16;
        return scaled + value;
    }

    /// <summary>
    /// value * 35468 &gt;&gt; 16 scales by about 0.5412; for example, 100 gives 54. The shift
    /// floors negative results, so -100 gives -55.
    /// </summary>
    private int MultiplyBySine(int value)
    {
        int scaled = value * 35468 >> 16;
        return scaled;
    }

    /// <summary>
    /// Shared signature for every table entry, so callers can invoke any slot the same way. An
    /// entry ignores the fraction for a direction it does not filter, and CopyBlock ignores both.
    /// </summary>
    public delegate void BlockPredictor(IList<byte> destination, int destinationOffset, int destinationStride, IList<byte> source, int sourceOffset, int sourceStride, int height, int fractionX, int fractionY);
}
