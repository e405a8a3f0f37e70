/*
 * Decodes signed fixed-point numbers from a sequence of byte values, with each concrete decoder
 * supplying the digit base and the terminating threshold. Create picks a decoder for a type code
 * from a fixed list, and TryDecodeValue then reads digits starting at the enumerator's current
 * item.
 */
using System;
using System.Collections.Generic;

internal abstract class NumberDecoder
{
    private static readonly NumberDecoder[] decoders = new NumberDecoder[]
    {
        new PlotCommandCode(),
        new FixedBlockDescriptor()
    };

    internal abstract int GetTypeCode();

    protected abstract int GetBase();

    protected abstract byte GetLimit();

    protected abstract bool TryMatch(int code, out NumberDecoder decoder);

    protected byte GetOffset()
    {
        return 63;
    }

    /// <summary>
    /// Candidates are tried in array order, and the first whose TryMatch returns true supplies the
    /// decoder.
    /// </summary>
    internal static NumberDecoder Create(int code)
    {
        NumberDecoder result;
        result = null;
        foreach (NumberDecoder candidate in decoders)
        {
            if (candidate.TryMatch(code, out result))
            {
                break;
            }
        }
        return result;
    }

    internal bool TryDecodeValue(IEnumerator<ByteFlagValue> values, int fractionBits, out double value)
    {
        value = double.NaN;
        int number;
        int digitIndex;
        List<byte> digits = new List<byte>();
        byte current;
        bool reading = true;
        bool result = false;
        while (reading)
        {
            if (values.Current == null)
            {
                return false;
            }
            current = values.Current.GetValue();
            // A byte at or above the limit is the last digit and is stored minus the limit; the
            // enumerator is left on it.
            if (current >= GetLimit())
            {
                reading = false;
                digits.Add((byte)(current - GetLimit()));
                break;
            }
            // Bytes from 63 up to the limit are continuation digits stored minus 63; anything
            // below 63 fails the decode.
            if (current < GetOffset())
            {
                return false;
            }
            digits.Add((byte)(current - GetOffset()));
            if (!values.MoveNext())
            {
                result = true;
                if (reading)
                {
                    return true;
                }
            }
        }
        number = 0;
        // Digits are least significant first: digits 3 then 1 in a base of 32 give 3 + 1*32 = 35.
        for (digitIndex = 0; digitIndex < digits.Count; digitIndex++)
        {
            number += (int)(digits[digitIndex] * Math.Pow((double)GetBase(), (double)digitIndex));
        }
        // The low bit carries the sign: 35 is odd, so it becomes -34 and then -17 after halving,
        // while an even 34 gives 17.
        if (number % 2 != 0)
        {
            number = (number - 1) * -1;
        }
        number /= 2;
        // fractionBits places the binary point, so -17 with one fraction bit yields -8.5.
        value = (double)number / Math.Pow(2.0, (double)fractionBits);
        return result;
    }
}
