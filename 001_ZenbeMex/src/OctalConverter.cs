using math = global::System.Math;

internal sealed class OctalConverter
{
    /// <summary>
    /// Reads the decimal digits of value as octal digits. Example: 17 gives 7 + 1×8 = 15, and 0 gives
    /// 0. Negative input gives a negative result, since % keeps the sign.
    /// </summary>
    internal static int OctalToDecimal(int value)
    {
        int total = 0;
        int octalBase = 8;
        int decimalBase = 10;
        int position = 1;
        int remaining = value;
        int term;
        while (remaining != 0)
        {
            int quotient = remaining / decimalBase;
            int digit = remaining % decimalBase;
            int previous = total;
            term = digit * (int)math.Pow(octalBase, (double)(position - 1));
            total = previous + term;
            remaining = quotient;
            position++;
        }
        return total;
    }
}
