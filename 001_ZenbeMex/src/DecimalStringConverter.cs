/*
 * Turns a zero-terminated string of ASCII digits into an IEEE 754 double, and rounds such digit
 * strings to a set number of significant digits. The decimal exponent comes from buffer.Length,
 * and buffer.Flag carries the sign. ParseDigits reads up to 18 significant digits as an integer
 * and normalizes it so bit 63 is set. It then multiplies by at most two table factors, picked from
 * the low four bits and the high bits of the decimal exponent, tracking the binary exponent in
 * bitsUsed. Finally it rounds to 53 bits and builds the bit pattern directly. TryConvertToDouble
 * wraps it, failing on an all-ones exponent and clearing the sign of a zero result.
 */
using System;

internal static partial class DecimalStringConverter
{
    /// <summary>
    /// Paired entry for entry with PowerShifts: for a positive exponent remainder k entry k-1 is
    /// used, for a negative one entry k+14. The block-joining step also shifts entry count-1 right
    /// to get an integer multiplier.
    /// </summary>
    private static readonly ulong[] PowersOfTen = new ulong[] { 11529215046068469760ul, 14411518807585587200ul, 18014398509481984000ul, 11258999068426240000ul, 14073748835532800000ul, 17592186044416000000ul, 10995116277760000000ul, 13743895347200000000ul, 17179869184000000000ul, 10737418240000000000ul, 13421772800000000000ul, 16777216000000000000ul, 10485760000000000000ul, 13107200000000000000ul, 16384000000000000000ul, 14757395258967641293ul, 11805916207174113035ul, 9444732965739290428ul, 15111572745182864686ul, 12089258196146291749ul, 9671406556917033399ul, 15474250491067253438ul, 12379400392853802751ul, 9903520314283042201ul, 15845632502852867522ul, 12676506002282294018ul, 10141204801825835215ul, 16225927682921336344ul, 12980742146337069075ul, 10384593717069655260ul };
    private static readonly sbyte[] PowerShifts = new sbyte[] { 4, 7, 10, 14, 17, 20, 24, 27, 30, 34, 37, 40, 44, 47, 50 };
    /// <summary>
    /// Indexed by the high part of the exponent (|exponent| &gt;&gt; 4): entries 0-20 serve
    /// positive and 21-41 negative exponents, and LargePowerShifts gives each one's binary shift.
    /// </summary>
    private static readonly ulong[] LargePowersOfTen = new ulong[] { 10240000000000000000ul, 11368683772161602974ul, 12621774483536188886ul, 14012984643248170708ul, 15557538194652854266ul, 17272337110188889248ul, 9588073174409622172ul, 10644899600020376798ul, 11818212630765741798ul, 13120851772591970216ul, 14567071740625403792ul, 16172698447808779622ul, 17955302187076837696ul, 9967194951097567532ul, 11065809325636130658ul, 12285516299433008778ul, 13639663065038175358ul, 15143067982934716296ul, 16812182738118149112ul, 9332636185032188787ul, 10361307573072618722ul, 16615349947311448416ul, 14965776766268445891ul, 13479973333575319909ul, 12141680576410806707ul, 10936253623915059637ul, 9850501549098619819ul, 17745086042373215136ul, 15983352577617880260ul, 14396524142538228461ul, 12967236152753103031ul, 11679847981112819795ul, 10520271803096747049ul, 9475818434452569218ul, 17070116948172427008ul, 15375394465392026135ul, 13848924157002783096ul, 12474001934591998882ul, 11235582092889474480ul, 10120112665365530972ul, 18230774251475056952ul, 16420821625123739930ul };
    private static readonly short[] LargePowerShifts = new short[] { 54, 107, 160, 213, 266, 319, 373, 426, 479, 532, 585, 638, 691, 745, 798, 851, 904, 957, 1010, 1064, 1117 };

    /// <summary>
    /// Rounds the digit string to the given number of significant digits
    /// and drops trailing zeros.
    /// </summary>
    public static void RoundDigitString(ref InlineBuffer buffer, int significantDigits)
    {
        // The digits form a zero-terminated ASCII string. buffer.Length changes only when a carry
        // runs out of the first digit, and Flag is cleared only when nothing remains.
        SpanView<byte> digits = buffer.AsSpan();
        int index = 0;
        // Stops at significantDigits or at the terminator, whichever comes first.
        for (; index < significantDigits && digits[index] != 0; index++)
        {
        }

        // Rounds up only when the string was cut short and the first dropped digit is '5' or more;
        // e.g. "1996" to 3 digits looks at '6'.
        if (index == significantDigits && digits[index] >= '5')
        {
            // Backs over the 9s that the carry turns into dropped zeros; for "1996" index goes
            // from 3 to 1, digits[0] becomes '2', and the string is "2".
            for (; index > 0 && digits[index - 1] == '9'; index--)
            {
            }

            if (index > 0)
            {
                // no overflow, add one to last digit
                digits[index - 1]++;
            }
            else
            {
                // overflow, all digits were 9s
                buffer.Length++;
                digits[0] = (byte)'1';
                index = 1;
            }
        }
        else
        {
            // When rounding down, or when the string is shorter than the limit, trailing zeros are
            // dropped; e.g. "1200" becomes "12".
            for (; index > 0 && digits[index - 1] == '0'; index--)
            {
            }
        }

        // An all-zero result empties the buffer and clears Flag, so it reads as unsigned zero.
        if (index == 0)
        {
            buffer.Length = 0;
            buffer.Flag = false;
        }

        // The terminator cuts the string off after the last kept digit.
        digits[index] = 0;
    }

    internal static bool TryConvertToDouble(ref InlineBuffer buffer, out double value)
    {
        double result = ParseDigits(ref buffer);
        uint exponent = DecimalStringConverter.DoubleBits.GetExponent(result);
        ulong fraction = DecimalStringConverter.DoubleBits.GetFraction(result);
        // An exponent field of 2047 is the IEEE 754 all-ones pattern that ParseDigits gives for
        // out-of-range input, so the conversion fails with value 0.
        if (exponent == 2047)
        {
            // Overflow
            value = 0d;
            return false;
        }

        // A zero result has both exponent and fraction 0; assigning 0d drops any sign bit set from
        // buffer.Flag.
        if (exponent == 0 && fraction == 0)
        {
            result = 0d;
        }

        value = result;
        return true;
    }

    /* Read up to 9 digits, return as uint. */
    private static uint ReadDigits(ItemList<byte> digits, int count)
    {
        uint value;
        int consumed;
        // Callers pass at most 9 digits, so the value fits a uint. The consumed count is not read.
        CalendarTables.ParseNumber(digits.Slice(0, count), out value, out consumed, 'D');
        return value;
    }

    /* Simple pseudo multiply, no overflow, no rounding. */
    private static ulong Multiply(uint left, uint right)
    {
        return (ulong)left * (ulong)right;
    }

    /* Multiply with rounding, no overflow. */
    private static ulong MultiplyNormalized(ulong left, ulong right, ref int bitsUsed)
    {
        // Keeps the upper 64 bits of the 128-bit product: the high×high term plus the high halves
        // of both cross terms. The low×low term and carries from the dropped halves are left out,
        // so the result can be slightly low.
        ulong product = Multiply((uint)(left >> 32), (uint)(right >> 32)) + (Multiply((uint)(left >> 32), (uint)(right)) >> 32) + (Multiply((uint)(left), (uint)(right >> 32)) >> 32);
        // When both inputs have bit 63 set, the product is at least 2^62, so a single left shift
        // restores the top bit; bitsUsed drops by one to keep the value.
        if ((product & 0x8000000000000000) == 0) /* Adjust value into [2^63, 2^64] */
        {
            product <<= 1;
            bitsUsed -= 1;
        }

        return product;
    }

    /* Computes the absolute value of x. */
    private static int Abs(int value)
    {
        if (value < 0)
        {
            return -value;
        }

        return value;
    }

    private static unsafe double ParseDigits(ref InlineBuffer buffer)
    {
        ulong mantissa,
         rounded;
        int bitsUsed,
         position,
         digitCount,
         remaining,
         count,
         exponent,
         absExponent,
         divisor;
        ItemList<byte> digits;

        digits = buffer.AsSpan();
        position = 0;
        // digitCount is the string length up to the terminator, leading zeros included.
        digitCount = buffer.IndexOfZero();
        remaining = digitCount;
        // Leading zeros are skipped. An all-zero string stops at the terminator with remaining 0.
        while (digits[position] == '0')
        {
            remaining--;
            position++;
        }

        if (remaining == 0)
        {
            // Zero comes back as positive zero, whatever buffer.Flag says.
            return 0d;
        }

        // At most 18 significant digits are read, in two blocks of up to 9. Further digits are
        // never read, but they stay counted in remaining, which raises the decimal exponent.
        count = Math.Min(remaining, 9);
        remaining -= count;
        mantissa = ReadDigits(digits.Slice(position), count);

        if (remaining > 0)
        {
            count = Math.Min(remaining, 9);
            remaining -= count;
            // The first block is scaled by the integer from the table entry for the second block's
            // length, so the second block's digits follow on after the first's.
            uint scale = (uint)(PowersOfTen[count - 1] >> (64 - PowerShifts[count - 1]));
            mantissa = Multiply((uint)mantissa, scale) + ReadDigits(digits.Slice(position + 9), count);
        }

        // The decimal exponent is buffer.Length minus the digits consumed, leading zeros included;
        // e.g. digits "12345" with Length 2 give exponent 2 - 5 = -3.
        exponent = buffer.Length - (digitCount - remaining);
        absExponent = Abs(exponent);
        // Magnitudes of 352 or more skip the arithmetic and give a signed infinity or zero. The
        // cutoff also keeps |exponent| >> 4 at most 21, inside LargePowerShifts.
        if (absExponent >= 352)
        {
            ulong limit;
            limit = (ulong)(exponent > 0 ? 9218868437227405312L : 0L);
            if (buffer.Flag)
            {
                limit |= 0x8000000000000000;
            }

            return *(double*)&limit;
        }

        // Shifts left in steps of 32, 16, 8, 4, 2 and 1 until bit 63 is set, leaving bitsUsed as
        // the integer's bit length; e.g. 5 is shifted 61 places and bitsUsed ends at 3.
        bitsUsed = 64;
        if ((mantissa & 0xFFFFFFFF00000000) == 0)
        {
            mantissa = mantissa << 32;
            bitsUsed -= 32;
        }

        if ((mantissa & 0xFFFF000000000000) == 0)
        {
            mantissa = mantissa << 16;
            bitsUsed -= 16;
        }

        if ((mantissa & 0xFF00000000000000) == 0)
        {
            mantissa = mantissa << 8;
            bitsUsed -= 8;
        }

        if ((mantissa & 0xF000000000000000) == 0)
        {
            mantissa = mantissa << 4;
            bitsUsed -= 4;
        }

        if ((mantissa & 0xC000000000000000) == 0)
        {
            mantissa = mantissa << 2;
            bitsUsed -= 2;
        }

        if ((mantissa & 0x8000000000000000) == 0)
        {
            mantissa = mantissa << 1;
            bitsUsed -= 1;
        }

        // The low four bits of |exponent| pick a PowersOfTen entry, and the rest pick a
        // LargePowersOfTen entry. bitsUsed gains the entry's shift for a positive exponent, or
        // loses it less one for a negative one.
        divisor = absExponent & 15;
        if (divisor != 0)
        {
            int shift = PowerShifts[divisor - 1];
            bitsUsed += exponent < 0 ? -shift + 1 : shift;
            ulong factor = PowersOfTen[divisor + (exponent < 0 ? 15 : 0) - 1];
            mantissa = MultiplyNormalized(mantissa, factor, ref bitsUsed);
        }

        divisor = absExponent >> 4;
        if (divisor != 0)
        {
            int shift = LargePowerShifts[divisor - 1];
            bitsUsed += exponent < 0 ? -shift + 1 : shift;
            ulong factor = LargePowersOfTen[divisor + (exponent < 0 ? 21 : 0) - 1];
            mantissa = MultiplyNormalized(mantissa, factor, ref bitsUsed);
        }

        /* round & scale down */
        if ((mantissa & 1024) != 0)
        {
            // Bits 11-63 become the 53-bit significand and bit 10 is the first dropped bit; adding
            // 1023 plus bit 11 rounds half to even.
            rounded = mantissa + 1023 + ((mantissa >> 11) & 1);
            // A wrap past 2^64 means the value rounded up to the next power of two, so the top bit
            // is put back and the exponent rises by one.
            if (rounded < mantissa)
            {
                rounded = (rounded >> 1) | 0x8000000000000000;
                ++bitsUsed;
            }

            mantissa = rounded;
        }

        // Turns bitsUsed into the biased exponent field, which is shifted into bits 52-62 below.
        bitsUsed += 1022;
        /* Check for overflow and underflow. */
        if (bitsUsed <= 0)
        {
            // A non-positive exponent field gives a subnormal or zero. The exact -52 case above
            // the threshold becomes the smallest subnormal bit pattern 1.
            if ((bitsUsed == -52) && (mantissa >= 9223372036854775896ul))
            {
                mantissa = 1;
            }
            else if (bitsUsed <= -52)
            {
                mantissa = 0;
            }
            else
            {
                // Shifting by 12 - bitsUsed keeps the leading bit as an explicit fraction bit,
                // since subnormals have no implicit one.
                mantissa = mantissa >> (-bitsUsed + 11 + 1);
            }
        }
        else if (bitsUsed >= 2047)
        {
            mantissa = 9218868437227405312ul; // Set to infinity
        }
        else
        {
            // Drops the 11 low bits and masks off the leading one, which is implicit in a normal
            // double.
            mantissa = ((ulong)(bitsUsed) << 52) + ((mantissa >> 11) & 4503599627370495ul);
        }

        if (buffer.Flag)
        {
            // The sign bit is set from buffer.Flag, infinities included.
            mantissa = mantissa | 0x8000000000000000;
        }

        // Reinterprets the assembled 64 bits as a double.
        return *(double*)&mantissa;
    }
}
