/*
 * Keeps one scan-line-count element and writes it ahead of the 185 marker byte. It also supplies
 * prime helpers: trial-division testing, a next-prime lookup through PrimeTable or an odd-number
 * search, and size doubling.
 */
using System;
using System.Collections.Generic;

internal sealed class ScanLinesRecord : RecordBase4
{
    private ElementHolder2 _ext;

    /// <summary>
    /// Returns null rather than an empty list.
    /// </summary>
    public override IList<IBinaryRecord> AsList()
    {
        return null;
    }

    public override string GetName()
    {
        return RecordBase4.ToHexString(185);
    }

    public override void WriteMarker(ExtendedBinaryWriter stream)
    {
        RecordBase4.WriteObject(_ext, stream);
        stream.WriteByte(185);
    }

    protected internal override void WriteValue(ElementHolder2 value)
    {
        if (value.GetPayload() == PrintCommand.NumberOfScanLines)
        {
            _ext = value;
        }
    }

    public ElementHolder2 GetScanLineCount()
    {
        return _ext;
    }

    public void SetScanLineCount(ElementHolder2 @value)
    {
        _ext = @value;
    }
}

internal static class PrimeHelper
{
    internal static readonly int[] PrimeTable;

    internal static bool IsPrime(int candidate)
    {
        // An even number, 0 included, counts as prime only if it equals 2.
        if ((candidate & 1) == 0)
        {
            return candidate == 2;
        }
        else
        {
            // Odd divisors up to the square root are enough. For 15, the root is 3 and 3 divides
            // it, so the result is false.
            var num = (int)Math.Sqrt((double)candidate);
            for (var i = 3; i <= num; i += 2)
            {
                if (candidate % i == 0)
                {
                    return false;
                }
            }
            return true;
        }
    }

    internal static int NextPrimeAtLeast(int min)
    {
        if (min < 0)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922955633));
        }

        for (var i = 0; i < PrimeTable.Length; i++)
        {
            var num = PrimeTable[i];
            if (num >= min)
            {
                return num;
            }
        }
        // The search starts at min | 1, so 20 becomes 21. A prime p is skipped when p - 1 is a
        // multiple of 101.
        for (var j = min | 1; j < 2147483647; j += 2)
        {
            if (IsPrime(j) && (j - 1) % 101 != 0)
            {
                return j;
            }
        }
        return min;
    }

    internal static int ExpandedPrimeSize(int oldSize)
    {
        var num = 2 * oldSize;
        // The uint cast makes an overflowed doubling compare as large. For oldSize 1,100,000,000,
        // the doubled value is a negative int that reads as 2,200,000,000, which is above the
        // limit, so 2146435069 is returned.
        if ((uint)num <= 2146435069u || 2146435069 <= oldSize)
        {
            return NextPrimeAtLeast(num);
        }
        return 2146435069;
    }
}
