/// <summary>
/// Helper steps for context-based decoding of significance bits.
/// </summary>
internal static class WaveletLifting2
{
    /// <summary>
    /// State 2 runs the even step and returns its new state. State 3 runs the odd step and stays 3.
    /// Any other state passes through unchanged. In every case, value is refreshed from holder.
    /// </summary>
    public static int ProcessLiftingStep(ComparableHolder<int> holder, int state, bool bit, ref bool flag, ref int position, ref int span, ref int value)
    {
        int result = state;
        switch (state)
        {
            case 2:
                result = ApplyLiftingEven(bit, ref position, ref span);
                break;
            case 3:
                ApplyLiftingOdd(bit, ref position, ref span);
                break;
        }

        value = holder.GetValue();
        return result;
    }

    public static void ApplyLiftingOdd(bool bit, ref int position, ref int span)
    {
        // Span is halved. While it is above 1, position moves up or down by half the new span; for
        // example, span 4 becomes 2 and position moves by 1. At span 1, only a clear bit changes
        // position, by subtracting 1.
        span = span / 2;
        if (span != 1)
        {
            if (bit)
            {
                position += span >> 1;
            }
            else
            {
                position -= span >> 1;
            }

            return;
        }

        if (!bit)
        {
            position--;
        }
    }

    public static int ApplyLiftingEven(bool bit, ref int position, ref int span)
    {
        int state = 2;
        // A set bit keeps state 2 and sets position to 2p+1, so 3 becomes 7. A clear bit switches
        // to state 3 with span (p+1)>>1. For example, p=7 gives span 4 and position 5. When span
        // is 1, position resets to 0.
        if (!bit)
        {
            state = 3;
            span = position + 1 >> 1;
            if (span == 1)
            {
                position = 0;
            }
            else
            {
                position -= span >> 1;
            }
        }
        else
        {
            position = (position << 1) + 1;
        }

        return state;
    }

    public static int FlipSigns(ref int low, ref int high, ref int value, bool positive, out bool negated, out int count, ContextCodecBase codec)
    {
        // For a negative sign, the bounds are swapped and complemented as -x-1; low 2 and high 5
        // become -6 and -3. The value is complemented only on the first pass. The method always
        // returns state 2 with a count of 1.
        negated = !positive;
        if (negated)
        {
            if (codec.IsFirstPass())
            {
                value = -value - 1;
            }

            int oldLow = -low - 1;
            low = -high - 1;
            high = oldLow;
        }

        count = 1;
        return 2;
    }

    public static bool ChooseSignificance(int low, int high, ref ComparableHolder<int> context, int value, int level, int threshold, ContextCodecBase codec)
    {
        bool significant;
        // Level 0 appends fresh contexts; other levels reuse the contexts already stored at that
        // index.
        if (level == 0)
        {
            significant = CreateSignificanceContext(low, high, ref context, value, threshold, codec);
        }
        else
        {
            significant = ComputeSignificanceOut(low, high, out context, value, level, threshold, codec);
        }

        return significant;
    }

    public static bool ComputeSignificanceOut(int low, int high, out ComparableHolder<int> context, int value, int level, int threshold, ContextCodecBase codec)
    {
        // A range straddles when low < threshold <= high. On the first pass, a symbol is decoded
        // only for a straddling range; otherwise significance is simply value >= threshold. On
        // later passes, low >= threshold is significant without decoding.
        bool straddles = low < threshold && high >= threshold;
        bool significant;
        if (codec.IsFirstPass())
        {
            significant = straddles
                ? codec.DecodeSymbol(value >= threshold, codec.GetSbyteContextStack()[level])
                : value >= threshold;
        }
        else
        {
            significant = low >= threshold || (high >= threshold && codec.DecodeSymbol(false, codec.GetSbyteContextStack()[level]));
        }

        context = significant ? codec.GetIntContextStack()[level] : codec.GetIntContextSets()[level];
        return significant;
    }

    public static bool CreateSignificanceContext(int low, int high, ref ComparableHolder<int> context, int value, int threshold, ContextCodecBase codec)
    {
        // The current SegmentIndex is stored in the caller's holder. Then one new context is
        // appended to each of the three lists, and the index advances by one.
        int index = codec.SegmentIndex;
        context.SetValue(index);
        var signContext = new ComparableHolder<sbyte>();
        var setContext = new ComparableHolder<int>();
        var stackContext = new ComparableHolder<int>();
        codec.GetSbyteContextStack().Add(signContext);
        codec.SegmentIndex++;
        codec.GetIntContextSets().Add(setContext);
        codec.GetIntContextStack().Add(stackContext);

        bool straddles = low < threshold && high >= threshold;
        bool significant;
        if (codec.IsFirstPass())
        {
            significant = straddles ? codec.DecodeSymbol(value >= threshold, signContext) : value >= threshold;
        }
        else
        {
            significant = low >= threshold || (high >= threshold && codec.DecodeSymbol(false, signContext));
        }

        context = significant ? stackContext : setContext;
        return significant;
    }
}
