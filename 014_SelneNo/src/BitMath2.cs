/*
 * Static integer helpers for ceiling division, clamping, shifting and the floor base-2 logarithm.
 */
using System;

internal sealed class BitMath2
{
    public static int CeilDivideByPowerOfTwo(int a, int b)
    {
        // Widening to long keeps a + 2^b - 1 from overflowing; for a=5 and b=2 this gives 8>>2 =
        // 2.
        return (int)(((long)a + (1 << b) - 1) >> b);
    }

    public static int Clamp(int a, int b, int c)
    {
        return a < b ? b : (a > c ? c : a);
    }
    public static int ShiftRight(int a, int b)
    {
        return a >> b;
    }
    public static uint Log2(uint a)
	{
		uint num = 0U;
		while (a > 1U)
		{
			a >>= 1;
			num += 1U;
		}
		return num;
	}
	public static int CeilDivide(int a, int b)
	{
		if (b == 0)
		{
			throw new Exception(StringDecoder.DecodeString(312995843));
		}
		return (a + b - 1) / b;
	}
}
