/// <summary>
/// Integer division rounded up for positive divisors: 7 and 2 give 4, and 6 and 2 give 3.
/// </summary>
internal static class MathUtil
{
    public static int CeilDivide(int dividend, int divisor)
    {
        int quotient = dividend / divisor;
        if (dividend > quotient * divisor)
            quotient++;
        return quotient;
    }
}
