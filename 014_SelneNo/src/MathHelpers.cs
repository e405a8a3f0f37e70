/// <summary>
/// Integer helpers. Log2Floor counts halvings, so 8 gives 3 and anything up to 1 gives 0.
/// ShiftRoundUp and CeilDivide round up, so 7 over 2 gives 4. MultiplyRounded adds bit 12 of the
/// product before shifting by 13, so 12288 times 1 gives 2.
/// </summary>
internal static class MathHelpers
{

    public static int Log2Floor(int x)
    {
        int n = 0;
        while (x > 1)
        {
            x >>= 1;
            n++;
        }
        return n;
    }

    public static int ShiftRight(int x, int n)
    {
        return x >> n;
    }

    public static int ShiftRoundUp(int x, int n)
    {
        return (x + (1 << n) - 1) >> n;
    }

    public static int CeilDivide(int x, int n)
    {
        return (x + n - 1) / n;
    }

    public static uint CeilDivide(uint x, uint n)
    {
        return (x + n - 1) / n;
    }

    public static int Min(int x, int y)
    {
        return x > y ? x : y;
    }

    public static uint Min(uint x, uint y)
    {
        return x > y ? x : y;
    }

    public static uint Max(uint x, uint y)
    {
        return x < y ? x : y;
    }

    public static int Max(int x, int y)
    {
        return x < y ? x : y;
    }

    public static int MultiplyRounded(int x, int y)
    {
        long v = (long)x * y;
        return (int)((v + (v & 0x1000)) >> 13);
    }
}
