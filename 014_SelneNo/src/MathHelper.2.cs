/// <summary>
/// Integer helpers. RoundShiftRight(5, 1) = 3 rounds the halved value. CeilDivide(7, 2) = 4.
/// RoundUpToMultiple(10, 4) = 12.
/// </summary>
internal static class MathHelper
{
    public static int RoundShiftRight(int value, int shift)
    {
        return value + (1 << shift - 1) >> shift;
    }

    public static int CeilDivide(int value, int divisor)
    {
        return (value + divisor - 1) / divisor;
    }

    public static int ShiftRight(int value, int shift)
    {
        return value >> shift;
    }

    public static int RoundUpToMultiple(int value, int multiple)
    {
        value += multiple - 1;
        return value - value % multiple;
    }
}
