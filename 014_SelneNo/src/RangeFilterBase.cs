/*
 * Stores and validates the input and output range arrays, each a list of min/max pairs, for
 * filters that write their kind and ranges as header entries before the base header.
 */
using System;

internal abstract class RangeFilterBase : EncodedStreamWriter
{
    private readonly int rangeCount;
    private readonly int channelCount;
    private readonly float[] inputRanges;
    private readonly float[] outputRanges;

    protected abstract int GetFilterKind();

    internal RangeFilterBase(RenderContext2 context, int rangeCount, int channelCount, float[] inputRanges, float[] outputRanges) : base(context)
    {
        // Counts are assigned first because validation reads them back through GetRangeCount and
        // GetChannelCount.
        this.rangeCount = rangeCount;
        this.channelCount = channelCount;
        ValidateRanges(inputRanges, GetRangeCount());
        this.inputRanges = inputRanges;
        ValidateRanges(outputRanges, GetChannelCount());
        this.outputRanges = outputRanges;
    }

    /// <summary>
    /// Requires the length to be a multiple of count, then checks that the first count pairs each
    /// have min ≤ max. Example: count 2 with {0, 1, 1, 0} throws on the second pair. A count of 0
    /// throws DivideByZeroException.
    /// </summary>
    private static void ValidateRanges(float[] values, int count)
    {
        if (values.Length % count != 0)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312835617));
        }

        for (int i = 0; i < count; i++)
        {
            if (values[i * 2] > values[i * 2 + 1])
            {
                throw new ArgumentException(StringDecoder.DecodeString(312803806));
            }
        }
    }

    internal override void SerializeHeader(IndexWriter writer)
    {
        // Kind and both range arrays are written before the base header entries.
        writer.bfeq(StringDecoder.DecodeString(312803809), GetFilterKind());
        writer.bfeq(StringDecoder.DecodeString(312803725), inputRanges);
        writer.bfeq(StringDecoder.DecodeString(312803743), outputRanges);
        base.SerializeHeader(writer);
    }

    internal float[] GetInputRanges()
    {
        return inputRanges;
    }

    internal float[] GetOutputRanges()
    {
        return outputRanges;
    }

    internal int GetRangeCount()
    {
        return rangeCount;
    }

    internal int GetChannelCount()
    {
        return channelCount;
    }
}
