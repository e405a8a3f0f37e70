using System;

internal static partial class NumberParser2
{
    private static readonly ulong[] Pow10Mantissas = new ulong[]
    {
        11529215046068469760uL, 14411518807585587200uL, 18014398509481984000uL, 11258999068426240000uL, 14073748835532800000uL, 17592186044416000000uL, 10995116277760000000uL, 13743895347200000000uL,
        17179869184000000000uL, 10737418240000000000uL, 13421772800000000000uL, 16777216000000000000uL, 10485760000000000000uL, 13107200000000000000uL, 16384000000000000000uL, 14757395258967641293uL,
        11805916207174113035uL, 9444732965739290428uL, 15111572745182864686uL, 12089258196146291749uL, 9671406556917033399uL, 15474250491067253438uL, 12379400392853802751uL, 9903520314283042201uL,
        15845632502852867522uL, 12676506002282294018uL, 10141204801825835215uL, 16225927682921336344uL, 12980742146337069075uL, 10384593717069655260uL
    };

    private static readonly sbyte[] Pow10Exponents = new sbyte[15]
    {
        4, 7, 10, 14, 17, 20, 24, 27, 30, 34,
        37, 40, 44, 47, 50
    };

    private static readonly ulong[] LargePow10Mantissas = new ulong[42]
    {
        10240000000000000000uL, 11368683772161602974uL, 12621774483536188886uL, 14012984643248170708uL, 15557538194652854266uL, 17272337110188889248uL, 9588073174409622172uL, 10644899600020376798uL,
        11818212630765741798uL, 13120851772591970216uL, 14567071740625403792uL, 16172698447808779622uL, 17955302187076837696uL, 9967194951097567532uL, 11065809325636130658uL, 12285516299433008778uL,
        13639663065038175358uL, 15143067982934716296uL, 16812182738118149112uL, 9332636185032188787uL, 10361307573072618722uL, 16615349947311448416uL, 14965776766268445891uL, 13479973333575319909uL,
        12141680576410806707uL, 10936253623915059637uL, 9850501549098619819uL, 17745086042373215136uL, 15983352577617880260uL, 14396524142538228461uL, 12967236152753103031uL, 11679847981112819795uL,
        10520271803096747049uL, 9475818434452569218uL, 17070116948172427008uL, 15375394465392026135uL, 13848924157002783096uL, 12474001934591998882uL, 11235582092889474480uL, 10120112665365530972uL,
        18230774251475056952uL, 16420821625123739930uL
    };

    private static readonly short[] LargePow10Exponents = new short[21]
    {
        54, 107, 160, 213, 266, 319, 373, 426, 479, 532,
        585, 638, 691, 745, 798, 851, 904, 957, 1010, 1064,
        1117
    };

    /// <summary>
    /// Rounds the zero-terminated digit buffer to at most precision digits, rounding up when the
    /// first dropped digit is '5' or more, and trims trailing '0' digits. For example, "1299" at
    /// precision 3 steps back over the '9' at index 2 and bumps '2' to '3', leaving "13". "995" at
    /// precision 2 carries past every digit, so the exponent grows by one and the buffer becomes
    /// "1".
    /// </summary>
    public static void RoundUpDigits(ref DecimalNumber number, int precision)
    {
        ElementSpan<byte> digits = number.algb();
        int count = 0;
        while (count < precision && digits[count] != 0)
        {
            count++;
        }
        // Rounding happens only when a digit follows the first precision digits. A shorter buffer
        // takes the else branch, which only removes trailing zeros, so "1200" becomes "12".
        if (count == precision && digits[count] >= 53)
        {
            while (count > 0 && digits[count - 1] == 57)
            {
                count--;
            }
            if (count > 0)
            {
                digits[count - 1]++;
            }
            else
            {
                number.alea++;
                digits[0] = 49;
                count = 1;
            }
        }
        else
        {
            while (count > 0 && digits[count - 1] == 48)
            {
                count--;
            }
        }
        // An empty result means zero, so the exponent is reset and the sign flag cleared; a
        // negative value that rounds away becomes a plain zero.
        if (count == 0)
        {
            number.alea = 0;
            number.aleb = false;
        }
        digits[count] = 0;
    }

    internal static bool TryParseDouble(ref DecimalNumber number, out double value)
    {
        double result = ToDouble(ref number);
        uint exponent = vkj.enzb(result);
        ulong mantissa = vkj.enzc(result);
        if (exponent == 2047)
        {
            value = 0.0;
            return false;
        }
        // A zero exponent with zero fraction is a zero of either sign. Assigning 0.0 drops a
        // negative sign, so negative zero comes back positive.
        if (exponent == 0L && mantissa == 0L)
        {
            result = 0.0;
        }
        value = result;
        return true;
    }

    private static uint ParseDigits(ByteSpan<byte> digits, int count)
    {
        IntegerParser.arhf(digits.erbh(0, count), out var value, out var _, 'D');
        return value;
    }

    private static ulong Multiply32(uint left, uint right)
    {
        return (ulong)left * (ulong)right;
    }

    /// <summary>
    /// Approximates the upper 64 bits of the 128-bit product. It drops the low-times-low product
    /// and the low halves of the cross products, so the result can fall slightly short. With both
    /// inputs normalized the top bit lands at 63 or 62; in the second case one shift and a
    /// decrement restore it.
    /// </summary>
    private static ulong MultiplyHigh(ulong left, ulong right, ref int exponent)
    {
        ulong result = Multiply32((uint)(left >> 32), (uint)(right >> 32)) + (Multiply32((uint)(left >> 32), (uint)right) >> 32) + (Multiply32((uint)left, (uint)(right >> 32)) >> 32);
        if ((result & 0x8000000000000000uL) == 0L)
        {
            result <<= 1;
            exponent--;
        }
        return result;
    }

    private static int Abs(int value)
    {
        if (value < 0)
        {
            return -value;
        }
        return value;
    }

    private unsafe static double ToDouble(ref DecimalNumber number)
    {
        ByteSpan<byte> digits = (ByteSpan<byte>)number.algb();
        int index = 0;
        int totalDigits = number.algd();
        int remaining = totalDigits;
        // Leading '0' bytes reduce the count of significant digits, and a buffer holding only
        // zeros returns 0.0 at once.
        while (digits[index] == 48)
        {
            remaining--;
            index++;
        }
        if (remaining == 0)
        {
            return 0.0;
        }
        // At most eighteen digits are used: nine parsed directly, then up to nine more from offset
        // 9, appended below them. Any further digits are dropped and count only through remaining.
        int chunk = Math.Min(remaining, 9);
        remaining -= chunk;
        ulong mantissa = ParseDigits(digits, chunk);
        if (remaining > 0)
        {
            chunk = Math.Min(remaining, 9);
            remaining -= chunk;
            // Shifting the table entry right by 64 minus its paired exponent gives the integer
            // that scales the first chunk so the second chunk's digits fit below it.
            uint scale = (uint)(Pow10Mantissas[chunk - 1] >> 64 - Pow10Exponents[chunk - 1]);
            mantissa = Multiply32((uint)mantissa, scale) + ParseDigits(digits.erbg(9), chunk);
        }
        // The power of ten still to apply is the stored exponent minus the number of digits
        // consumed. For "12345" with exponent 3, all five digits are used, giving 12345 × 10^-2 =
        // 123.45.
        int decimalExponent = number.alea - (totalDigits - remaining);
        int absExponent = Abs(decimalExponent);
        // A magnitude of 352 or more goes straight to signed infinity or signed zero, which keeps
        // the large-table index at 21 or below.
        if (absExponent >= 352)
        {
            ulong bits = (decimalExponent > 0) ? 9218868437227405312uL : 0uL;
            if (number.aleb)
            {
                bits |= 0x8000000000000000uL;
            }
            return *(double*)(&bits);
        }
        // Shifts until bit 63 is set and tracks the distance moved. A value of 1 is shifted by 32,
        // 16, 8, 4, 2 and 1, leaving binaryExponent at 1.
        int binaryExponent = 64;
        if ((mantissa & 0xFFFFFFFF00000000uL) == 0L)
        {
            mantissa <<= 32;
            binaryExponent -= 32;
        }
        if ((mantissa & 0xFFFF000000000000uL) == 0L)
        {
            mantissa <<= 16;
            binaryExponent -= 16;
        }
        if ((mantissa & 0xFF00000000000000uL) == 0L)
        {
            mantissa <<= 8;
            binaryExponent -= 8;
        }
        if ((mantissa & 0xF000000000000000uL) == 0L)
        {
            mantissa <<= 4;
            binaryExponent -= 4;
        }
        if ((mantissa & 0xC000000000000000uL) == 0L)
        {
            mantissa <<= 2;
            binaryExponent -= 2;
        }
        if ((mantissa & 0x8000000000000000uL) == 0L)
        {
            mantissa <<= 1;
            binaryExponent--;
        }
        // An exponent of 37 is applied as small entry 5 and then large entry 2, since 37 = 2 × 16
        // + 5.
        int tableIndex = absExponent & 0xF;
        if (tableIndex != 0)
        {
            int shift = Pow10Exponents[tableIndex - 1];
            binaryExponent += ((decimalExponent < 0) ? (-shift + 1) : shift);
            ulong factor = Pow10Mantissas[tableIndex + ((decimalExponent < 0) ? 15 : 0) - 1];
            mantissa = MultiplyHigh(mantissa, factor, ref binaryExponent);
        }
        tableIndex = absExponent >> 4;
        if (tableIndex != 0)
        {
            int largeShift = LargePow10Exponents[tableIndex - 1];
            binaryExponent += ((decimalExponent < 0) ? (-largeShift + 1) : largeShift);
            ulong largeFactor = LargePow10Mantissas[tableIndex + ((decimalExponent < 0) ? 21 : 0) - 1];
            mantissa = MultiplyHigh(mantissa, largeFactor, ref binaryExponent);
        }
        // Bit 10 is the highest of the eleven bits dropped when 53 are kept. Adding 0x3FF plus the
        // lowest kept bit rounds half to even. A carry out of bit 63 shows up as rounded <
        // mantissa and is undone by a right shift that restores the top bit.
        if ((mantissa & 0x400) != 0L)
        {
            ulong rounded = mantissa + (0x3FF + ((mantissa >> 11) & 1));
            if (rounded < mantissa)
            {
                rounded = (rounded >> 1) | 0x8000000000000000uL;
                binaryExponent++;
            }
            mantissa = rounded;
        }
        // Adding 1022 gives the biased exponent. Zero or less means a subnormal or underflow, and
        // 2047 or more overflows to infinity.
        binaryExponent += 1022;
        if (binaryExponent <= 0)
        {
            if (binaryExponent == -52 && mantissa >= 9223372036854775896uL)
            {
                mantissa = 1uL;
            }
            else if (binaryExponent <= -52)
            {
                mantissa = 0uL;
            }
            else
            {
                mantissa >>= -binaryExponent + 11 + 1;
            }
        }
        else if (binaryExponent >= 2047)
        {
            mantissa = 9218868437227405312uL;
        }
        else
        {
            // The mask drops the leading one, which the format leaves implicit, keeping 52
            // fraction bits beside the exponent.
            mantissa = ((ulong)binaryExponent << 52) + ((mantissa >> 11) & 0xFFFFFFFFFFFFFuL);
        }
        if (number.aleb)
        {
            mantissa |= 0x8000000000000000uL;
        }
        return *(double*)(&mantissa);
    }
}
