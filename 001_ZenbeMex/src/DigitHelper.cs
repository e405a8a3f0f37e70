/// <summary>
/// Two small numeric helpers. CountDigits returns the decimal digit count of a long through a
/// comparison ladder: it first splits at 10,000,000,000, then tests successive powers of ten, so
/// 12,345 fails &lt; 10,000, passes &lt; 100,000 and yields 5. Zero and any negative value yield 1,
/// and everything from 10^18 up to long.MaxValue yields 19. ToHexDigit maps 0–9 to '0'–'9' by
/// adding 48, and 10–15 to lowercase 'a'–'f' by adding 97 after subtracting 10, so 11 becomes 'b'.
/// </summary>
internal static class DigitHelper
{
    public static int CountDigits(long value)
    {
        if (value < 10000000000L)
        {
            if (value < 10)
            {
                return 1;
            }
            if (value < 100)
            {
                return 2;
            }
            if (value < 1000)
            {
                return 3;
            }
            if (value < 10000)
            {
                return 4;
            }
            if (value < 100000)
            {
                return 5;
            }
            if (value < 1000000)
            {
                return 6;
            }
            if (value < 10000000)
            {
                return 7;
            }
            if (value < 100000000)
            {
                return 8;
            }
            if (value < 1000000000)
            {
                return 9;
            }
            return 10;
        }
        if (value < 100000000000L)
        {
            return 11;
        }
        if (value < 1000000000000L)
        {
            return 12;
        }
        if (value < 10000000000000L)
        {
            return 13;
        }
        if (value < 100000000000000L)
        {
            return 14;
        }
        if (value < 1000000000000000L)
        {
            return 15;
        }
        if (value < 10000000000000000L)
        {
            return 16;
        }
        if (value < 100000000000000000L)
        {
            return 17;
        }
        if (value < 1000000000000000000L)
        {
            return 18;
        }
        return 19;
    }

    public static char ToHexDigit(int value)
    {
        if (value <= 9)
        {
            return (char)(48 + value);
        }
        return (char)(97 + (value - 10));
    }
}
