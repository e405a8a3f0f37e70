/*
 * Static helpers for fixed-point arithmetic with 6, 8, 16, 32 and 48 fractional bits: conversions,
 * rounding and ceiling shifts, and multiply and divide. They also cover float bit reinterpretation
 * and sign handling, tolerance tests, and range checks on rectangle edges. There is no shared
 * state, so any method can be called in any order. A few methods build on others: the bit-level
 * absolute helpers use FloatBits and FloatFromBits, SinCos uses IsNearZero, HighestSetBit steps
 * through ShiftDown, and OverflowFlags combines OverflowAmount results.
 */
using System;

internal static class MathUtil2
{
	public static void Swap<T>(ref T a, ref T b)
	{
		T temp = a;
		a = b;
		b = temp;
	}

	/// <summary>
	/// The cast truncates toward zero, so 1.5 becomes 98304 and -1.00001 becomes -65536.
	/// </summary>
	public static int FloatToFix16(float value)
	{
		return (int)(value * 65536f);
	}

	public static int IntToFix16(int value)
	{
		return value * 65536;
	}

	public static long FloatToFix48(float value)
	{
		return (long)(value * 281474976710656f);
	}

	public static long IntToFix32(int value)
	{
		return (long)value << 32;
	}

	public static int Fix32ToInt(long value)
	{
		return (int)(value >> 32);
	}

	public static int FloatToFix6(float value)
	{
		return (int)(value * 64f);
	}

	public static int FloatToFix8(float value)
	{
		return (int)(value * 256f);
	}

	/// <summary>
	/// Adding half of 256 first rounds to nearest with ties upward, so 384 gives 2 and -384 gives
	/// -1.
	/// </summary>
	public static int RoundShiftRight8(int value)
	{
		return value + 128 >> 8;
	}

	/// <summary>
	/// Math.Abs throws OverflowException for int.MinValue.
	/// </summary>
	public static bool FitsInFix21(int value)
	{
		return Math.Abs(value) <= 2097151;
	}

	public static int ShiftRight6(int value)
	{
		return value >> 6;
	}

	/// <summary>
	/// Adding 63 before the flooring shift divides by 64 rounding up, so 64 gives 1 and 65 gives 2.
	/// </summary>
	public static int CeilShiftRight6(int value)
	{
		return value + 63 >> 6;
	}

	public static int RoundShiftRight6(int value)
	{
		return value + 32 >> 6;
	}

	public static int ShiftRight8(int value)
	{
		return value >> 8;
	}

	public static int CeilShiftRight8(int value)
	{
		return value + 255 >> 8;
	}

	/// <summary>
	/// Widening to long keeps the 32x32-bit product from overflowing before the 16 fractional bits
	/// are dropped, so 1.5 (0x18000) times 2.0 (0x20000) gives 3.0 (0x30000).
	/// </summary>
	public static int MulFix16(int a, int b)
	{
		return (int)((long)a * b >> 16);
	}

	/// <summary>
	/// Dividing in double avoids shifting the numerator, so 1/3 gives 21845 after truncation.
	/// </summary>
	public static int DivideToFix16(int numerator, int denominator)
	{
		double num = numerator;
		double den = denominator;
		return (int)(num / den * 65536d);
	}

	public static int DivideFix16(int numerator, int denominator)
	{
		return (numerator << 16) / denominator;
	}

	/// <summary>
	/// A numerator that fits in a short stays inside int range after the 16-bit shift, so integer
	/// division is used; larger ones take the double path. A zero denominator throws
	/// DivideByZeroException on the integer path.
	/// </summary>
	public static int DivideFixSafe(int numerator, int denominator)
	{
		if (numerator != (short)numerator)
		{
			return DivideToFix16(numerator, denominator);
		}
		return (numerator << 16) / denominator;
	}

	public static int ShiftLeft10(int value)
	{
		return value << 10;
	}

	/// <summary>
	/// Flooring after adding 0.5 sends 2.5 to 3 and -2.5 to -2.
	/// </summary>
	public static int RoundToInt(float value)
	{
		return (int)Math.Floor(value + 0.5);
	}

	public static int FloorToIntClamped(float value)
	{
		double floored = Math.Floor((double)value);
		// NaN fails this comparison, so NaN input ends up as int.MaxValue.
		floored = floored < 2147483647.0 ? floored : 2147483647.0;
		floored = floored > -2147483648.0 ? floored : -2147483648.0;
		return (int)floored;
	}

	public static int RoundShiftRight16(int value)
	{
		return value + 32768 >> 16;
	}

	public static int Sign(float value)
	{
		if (value < 0f)
		{
			return -1;
		}
		if (value > 0f)
		{
			return 1;
		}
		return 0;
	}

	public static bool IsNotSame(float value)
	{
		// Only NaN compares unequal to itself.
		return !(value == value);
	}

	public static bool IsFinite(float value)
	{
		// Infinity or NaN times zero is NaN, which never equals zero.
		return value * 0f == 0f;
	}

	/// <summary>
	/// An empty array yields 1 and so false, and tiny nonzero factors that underflow, such as 1e-30
	/// twice, yield true.
	/// </summary>
	public static bool ProductIsZero(float[] values)
	{
		float product = 1f;
		for (int i = 0; i < values.Length; i++)
		{
			product *= values[i];
		}
		return product == 0f;
	}

	public static unsafe int FloatBits(float value)
	{
		return *(int*)(&value);
	}

	public static unsafe float FloatFromBits(int bits)
	{
		return *(float*)(&bits);
	}

	/// <summary>
	/// Negative inputs become the negation of their low 31 bits, so -1 gives -2147483647; on float
	/// bits the result's sign follows the float's sign.
	/// </summary>
	public static int AbsInt(int value)
	{
		if (value < 0)
		{
			value &= int.MaxValue;
			value = -value;
		}
		return value;
	}

	/// <summary>
	/// signMask is 0 or -1, the xor-subtract takes the absolute value, and the OR restores bit 31.
	/// This undoes AbsInt on negatives: -5 becomes 0x80000005.
	/// </summary>
	public static int AbsSigned(int value)
	{
		int signMask = value >> 31;
		value = (value ^ signMask) - signMask;
		value |= ShiftLeftBy(signMask, 31);
		return value;
	}

	public static int AbsFloatBits(float value)
	{
		return AbsInt(FloatBits(value));
	}

	public static float IntAbsToFloat(int value)
	{
		return FloatFromBits(AbsSigned(value));
	}

	public static float CopySign(float magnitude, float sign)
	{
		int magnitudeBits = FloatBits(magnitude);
		int signBits = FloatBits(sign);
		// The magnitude's low 31 bits are joined with bit 31 of sign, so a negative zero or NaN
		// sign is copied too.
		return FloatFromBits((int)((magnitudeBits & int.MaxValue) | (signBits & 2147483648L)));
	}

	public static double CopySign(double magnitude, double sign)
	{
		// Math.Sign returns 0 for -0.0, giving a positive result, and throws ArithmeticException
		// for NaN.
		if (Math.Sign(sign) < 0)
		{
			return -Math.Abs(magnitude);
		}
		return Math.Abs(magnitude);
	}

	public static float Lerp(float from, float to, float t)
	{
		return from + (to - from) * t;
	}

	public static int ShiftLeft6(int value)
	{
		return value << 6;
	}

	public static int MulFix6(int a, int b)
	{
		// The product is not widened, so it must fit in an int.
		return a * b >> 6;
	}

	public static float Average(float a, float b)
	{
		return (a + b) * 0.5f;
	}

	public static float DegreesToRadians(float degrees)
	{
		return degrees * 0.017453292f;
	}

	public static float RadiansToDegrees(float radians)
	{
		return 57.295776f * radians;
	}

	public static bool IsAbsAtMost(float value, float tolerance)
	{
		return Math.Abs(value) <= tolerance;
	}

	public static bool IsNearZero(float value)
	{
		// The tolerance is 1/4096.
		return IsAbsAtMost(value, 0.00024414062f);
	}

	public static bool IsNearlyEqual(float a, float b, float tolerance)
	{
		return Math.Abs(a - b) <= tolerance;
	}

	public static float SinCos(float radians, out float cosValue)
	{
		float sinValue = (float)Math.Sin((double)radians);
		cosValue = (float)Math.Cos((double)radians);
		// Snapping tiny results makes values like cos of a float pi/2 exactly zero.
		if (IsNearZero(cosValue))
		{
			cosValue = 0f;
		}
		if (IsNearZero(sinValue))
		{
			sinValue = 0f;
		}
		return sinValue;
	}

	public static int MulRound8(int a, int b)
	{
		// This approximates rounded division by 255: 255*255 gives 255.
		int product = a * b + 128;
		return product + (product >> 8) >> 8;
	}

	/// <summary>
	/// Returns the number of leading zero bits, 32 for zero; 0x100 narrows through the 8-bit step
	/// to 23.
	/// </summary>
	public static int HighestSetBit(int value)
	{
		if (value == 0)
		{
			return 32;
		}
		int count = 31;
		if ((value & 4294901760L) != 0L)
		{
			ShiftDown(ref count, ref value, 16);
		}
		if ((value & 65280) != 0)
		{
			ShiftDown(ref count, ref value, 8);
		}
		if ((value & 240) != 0)
		{
			ShiftDown(ref count, ref value, 4);
		}
		if ((value & 12) != 0)
		{
			ShiftDown(ref count, ref value, 2);
		}
		if ((value & 2) != 0)
		{
			ShiftDown(ref count, ref value, 1);
		}
		return count;
	}

	public static int ShiftRight16(int value)
	{
		return value >> 16;
	}

	public static int CeilShiftRight16(int value)
	{
		return value + 65536 - 1 >> 16;
	}

	public static float Fraction(float value)
	{
		// For -1.25 this gives 0.75.
		return value - (float)Math.Floor((double)value);
	}

	public static int ClampToInt(float value)
	{
		value = Math.Min(value, 2.1474835E+09f);
		value = Math.Max(value, -2.1474835E+09f);
		return (int)value;
	}

	public static float Clamp(float value, float min, float max)
	{
		// When min exceeds max, the result is min.
		return Math.Max(Math.Min(value, max), min);
	}

	public static int OverflowFlags(IntRect rect, int shift)
	{
		return OverflowAmount(rect.Left, shift) | OverflowAmount(rect.Right, shift) | OverflowAmount(rect.Top, shift) | OverflowAmount(rect.Bottom, shift);
	}

	public static int OverflowAmount(int value, int shift)
	{
		// Shifting out 16+shift bits and arithmetically back sign-extends the low 16-shift bits,
		// so the difference is zero only when value fits. With shift 0, 40000 gives -65536.
		int totalShift = 16 + shift;
		return (ShiftLeftBy(value, totalShift) >> totalShift) - value;
	}

	public static int ShiftLeftBy(int value, int shift)
	{
		return value << shift;
	}

	public static bool FitsInt16Range(float value)
	{
		return Math.Abs(value) < 32767f;
	}

	public static bool IsWithinRange(FloatRect2 rect)
	{
		return FitsInt16Range(rect.Left) && FitsInt16Range(rect.Top) && FitsInt16Range(rect.Right) && FitsInt16Range(rect.Bottom);
	}

	public static bool IsOutsideLimits(FloatRect2 rect)
	{
		float limit = float.MaxValue * 0.25f;
		// Left and Top are tested only against the lower bound and Right and Bottom only against
		// the upper; a NaN edge makes the result true.
		if (rect.Left >= -limit && rect.Top >= -limit && rect.Right <= limit)
		{
			return !(rect.Bottom <= limit);
		}
		return true;
	}

	/// <summary>
	/// One halving step of the leading-zero search.
	/// </summary>
	private static void ShiftDown(ref int count, ref int value, int shift)
	{
		count = count - shift;
		value = value >> shift;
	}
}
