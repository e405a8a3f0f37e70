/*
 * Builds a lookup table that maps integer sample indexes to gamma-encoded short values, then
 * applies it to integer or float rasters. The constructor fills one entry per index from channel
 * values in a RasterBuffer. Values at or below 0.0031308 use a linear segment, and larger values
 * use a power curve of exponent 1/2.4; both are scaled so that 1.0 maps to 255, then shifted down
 * by minOutput. Both ApplyLookup overloads clamp each sample into the table range, write the table
 * entry, and reuse the destination array when it is large enough.
 */
using System;
using System.Text;

/// <summary>
/// Performs LUT (Look up Table) gamma correction on integer and float sources.
/// </summary>
internal sealed class GammaTable
{
    private short[] mTable; // Look Up Table.
    private int mMaxIndex; // Maximum index (size of table -1).
    /// <summary>
    /// Holds the input value for each table index; the constructor reads it and ToString reports
    /// it.
    /// </summary>
    private RasterBuffer mValues;

    /// <summary>
    /// Constructs this <see cref="GammaTable"/>.
    /// </summary>
    public GammaTable(FieldDescriptorBase descriptor, int maxIndex, int minOutput)
    {
        // Only a descriptor whose data type is 0 is accepted; any other raises ArgumentException
        // before anything is allocated.
        if (descriptor.GetDataType() != 0)
        {
            throw new ArgumentException(StringTable2.Lookup(-2076476088));
        }

        mMaxIndex = maxIndex;
        mTable = new short[maxIndex + 1];
        mValues = RasterBuffer.Create(descriptor.Channels[0], maxIndex + 1);
        int i;
        // Scans from index 0 while values stay at or below the threshold. The first value above it
        // ends this loop, and every later index takes the power curve regardless of its own value.
        for (i = 0; i <= maxIndex; ++i)
        {
            if (mValues.Values[i] <= 0.0031308)
            {
                // Linear part, rounded to nearest: a value of 0.002 gives floor(6.589 + 0.5) = 7,
                // minus minOutput.
                mTable[i] = (short)(Math.Floor(LinearSlope * mValues.Values[i] + 0.5) - minOutput);
            }
            else
            {
                break;
            }
        }

        for (; i <= maxIndex; ++i)
        {
            // Power part: a value of 0.5 gives 0.5^(1/2.4) ≈ 0.749; times 269.025 that is ≈ 201.6,
            // minus 14.025 ≈ 187.5, which rounds to 188 before minOutput is subtracted.
            mTable[i] = (short)(Math.Floor(269.025 *
                                           Math.Pow(mValues.Values[i], (double)1 / 2.4) - 14.025 + 0.5) -
                                minOutput);
        }
    }

    private static readonly string NewLine = Environment.NewLine;

    /// <summary>
    /// The slope of the linear part of the gamma conversion.
    /// </summary>
    public static readonly double LinearSlope = 3294.6; // 12.92 * 255

    /// <inheritdoc />
    public override string ToString()
    {
        // The parameter list is built in buffer, which DecodeContext.FormatParameters formats
        // before it is appended to the header; a closing bracket ends the string.
        var str = new StringBuilder(StringTable2.Lookup(-2076476024));
        var buffer = new StringBuilder(StringTable2.Lookup(-2076937265));
        buffer
            .Append(NewLine)
            .Append(StringTable2.Lookup(-2076475986)).Append(Convert.ToString(12.92))
            .Append(NewLine)
            .Append(StringTable2.Lookup(-2076475947)).Append(Convert.ToString(0.0031308))
            .Append(NewLine)
            .Append(StringTable2.Lookup(-2076475986)).Append(Convert.ToString(12.92))
            .Append(NewLine)
            .Append(StringTable2.Lookup(-2076475917)).Append(Convert.ToString(LinearSlope))
            .Append(NewLine)
            .Append(StringTable2.Lookup(-2076476826)).Append(Convert.ToString((double)1 / 2.4))
            .Append(NewLine)
            .Append(StringTable2.Lookup(-2076476391)).Append(Convert.ToString(269.025))
            .Append(NewLine)
            .Append(StringTable2.Lookup(-2076476411)).Append(Convert.ToString(14.025))
            .Append(NewLine)
            .Append(StringTable2.Lookup(-2076476384)).Append(Convert.ToString(mMaxIndex))
            .Append(NewLine)
            .Append(StringTable2.Lookup(-2076476344) + mTable.Length.ToString() + StringTable2.Lookup(-2076476301))
            .Append(NewLine)
            .Append(StringTable2.Lookup(-2076476311) + mValues.ToString())
        ;

        str.Append(DecodeContext.FormatParameters(StringTable2.Lookup(-2076937265), buffer));

        return str.Append(']').ToString();
    }

    /// <summary>
    /// Performs the gamma correction on the source raster.
    /// </summary>
    /// <remarks>The destination can be the same object as the source,
    /// allowing conversion "in place."
    /// </remarks>
    /// <param name="source">The source raster with integer samples.</param>
    /// <param name="destination">The destination raster, which receives the corrected samples
    /// and the layout of the source.</param>
    public void ApplyLookup(IntRaster source, IntRaster destination)
    {
        var src = (int[])source.Payload();
        var dst = (int[])destination.Payload();
        // The destination array is reused when it holds at least as many elements as the source.
        // Otherwise a new array is attached through Kind, and the old array receives no results.
        if (dst == null || dst.Length < src.Length)
        {
            dst = new int[src.Length];
            destination.Kind(dst);
        }

        destination.Height = source.Height;
        destination.Width = source.Width;
        destination.Dpi = source.Dpi;
        destination.Stride = source.Stride;
        destination.Alignment = source.Alignment;
        destination.Offset = source.Offset;
        // Covers Dpi times Stride elements starting at index 0. When source and destination are
        // the same raster, each element is read before it is overwritten, which is what makes
        // in-place use work.
        for (var i = 0; i < source.Dpi * source.Stride; i++)
        {
            var srcValue = src[i];
            // Clamps into the table: with mMaxIndex 255, a sample of 300 reads entry 255 and a
            // sample of -4 reads entry 0.
            if (srcValue < 0)
            {
                srcValue = 0;
            }
            else if (srcValue > mMaxIndex)
            {
                srcValue = mMaxIndex;
            }

            dst[i] = mTable[srcValue];
        }
    }

    public void ApplyLookup(FloatBuffer source, FloatBuffer destination)
    {
        var src = (float[])source.Payload();
        var dst = (float[])destination.Payload();
        // Unlike the integer overload, the layout fields are copied only when a new array is
        // allocated; a reused destination keeps its own layout.
        if (dst == null || dst.Length < src.Length)
        {
            dst = new float[src.Length];
            destination.Kind(dst);
            destination.Height = source.Height;
            destination.Width = source.Width;
            destination.Dpi = source.Dpi;
            destination.Stride = source.Stride;
            destination.Alignment = source.Alignment;
            destination.Offset = source.Offset;
        }

        for (var i = 0; i < source.Dpi * source.Stride; i++)
        {
            // The cast truncates toward zero, so 12.9 looks up entry 12 and -0.7 becomes 0 before
            // clamping. The stored result is the table's short value as a float.
            var srcValue = (int)src[i];
            if (srcValue < 0)
            {
                srcValue = 0;
            }
            else if (srcValue > mMaxIndex)
            {
                srcValue = mMaxIndex;
            }

            dst[i] = mTable[srcValue];
        }
    }
}
