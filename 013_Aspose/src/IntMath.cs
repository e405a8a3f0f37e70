/// <summary>
/// Integer helpers, for example RoundingShift(5,1) = 6 &gt;&gt; 1 = 3, CeilDiv(7,2) = 4 and
/// AlignUp(13,8) = 20 - 4 = 16; ShiftRight is a plain arithmetic shift.
/// </summary>
internal static class IntMath
{
    public static int RoundingShift( int value, int shift )
    {
        return ( value + ( 1 << shift - 1 ) ) >> shift;
    }
    public static int CeilDiv( int value, int divisor )
    {
        return ( value + divisor - 1 ) / divisor;
    }
    public static int ShiftRight( int value, int shift )
    {
        return value >> shift;
    }
    public static int AlignUp( int value, int alignment )
    {
        value += alignment - 1;
        return value - value % alignment;
    }
}
