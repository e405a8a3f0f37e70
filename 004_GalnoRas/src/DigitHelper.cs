/// <summary>
/// Formats integer digits: CountDigits returns how many decimal digits a long has by range
/// comparisons, and DigitToChar maps one digit value to its character, with values above 9 becoming
/// lowercase letters.
/// </summary>
internal static class DigitHelper
{
    public static int CountDigits(long value)
    {
        // Values of 10^10 or more are tested first, so each half needs at most nine comparisons.
        // long.MaxValue (9223372036854775807) reaches the final return of 19. Any negative value
        // is below 10 and returns 1.
        if ((value >= 10000000000L))
        {
            if ((value < 100000000000L))
            {
                return 11;
            }
            if ((value < 1000000000000L))
            {
                return 12;
            }
            if ((value < 10000000000000L))
            {
                return 13;
            }
            if ((value < 100000000000000L))
            {
                return 14;
            }
            if ((value < 1000000000000000L))
            {
                return 15;
            }
            if ((value < 10000000000000000L))
            {
                return 16;
            }
            if ((value < 100000000000000000L))
            {
                return 17;
            }
            if ((value < 1000000000000000000L))
            {
                return 18;
            }
            return 19;
        }
        if ((value < 10L))
        {
            return 1;
        }
        if ((value < 100L))
        {
            return 2;
        }
        if ((value < 1000L))
        {
            return 3;
        }
        if ((value < 10000L))
        {
            return 4;
        }
        if ((value < 100000L))
        {
            return 5;
        }
        if ((value < 1000000L))
        {
            return 6;
        }
        if ((value < 10000000L))
        {
            return 7;
        }
        if ((value < 100000000L))
        {
            return 8;
        }
        if ((value < 1000000000L))
        {
            return 9;
        }
        return 10;
    }

    public static char DigitToChar(int value)
    {
        // 10 maps to 'a' (10 - 10 + 97) and 15 maps to 'f'; values 0 to 9 add 48, giving '0' to
        // '9'.
        if ((value > 9))
        {
            return (char)(value - 10 + 97);
        }
        return (char)(value + 48);
    }
}
