/*
 * Static fixed-point helpers with 6, 8, 16, 32 and 48 fractional bits, plus float bit-pattern
 * conversions, rounding, clamping and range tests on values and rectangles. No method keeps state.
 * A few methods build on others: the sign and bit conversions use FloatBits and BitsToFloat,
 * SinCos uses the tolerance tests, and PackShiftedFields uses ShiftRemainder.
 */
using System;
using System.Runtime.CompilerServices;

internal static class FixedPoint
{
	public static void Swap<T>(ref T first, ref T second)
	{
		T temp = first;
		first = second;
		second = temp;
	}

	public static int FloatToFixed16(float value)
	{
		// Scales by 65536 so 1.5f becomes 98304; the cast truncates toward zero.
		return (int)(value * 65536f);
	}

	public static int IntToFixed16(int value)
	{
		return value * 65536;
	}

	public static long FloatToFixed48(float value)
	{
		return (long)(value * 2.8147498E+14f);
	}

	public static long IntToFixed32(int value)
	{
		return (long)value << 32;
	}

	public static int FixedToInt(long value)
	{
		return (int)(value >> 32);
	}

	public static int FloatToFixed6(float value)
	{
		return (int)(value * 64f);
	}

	public static int FloatToFixed8(float value)
	{
		return (int)(value * 256f);
	}

	public static int RoundFixed8ToInt(int value)
	{
		// Adding half of 256 before the arithmetic shift rounds halves upward: 384 (1.5) gives 2,
		// and -384 gives -1.
		return value + 128 >> 8;
	}

	public static bool FitsIn21Bits(int value)
	{
		return Math.Abs(value) <= 2097151;
	}

	public static int ShiftRight6(int value)
	{
		return value >> 6;
	}

	public static int CeilShiftRight6(int value)
	{
		// Adding 63 turns the floor shift into a ceiling: 65 gives 2, 64 gives 1.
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

	public static int MulFixed16(int a, int b)
	{
		// The product is widened to 64 bits before the 16 fraction bits are dropped: 1.5 (98304)
		// times 2.0 (131072) gives 196608, which is 3.0.
		return (int)((long)a * (long)b >> 16);
	}

	public static int DivToFixed16(int a, int b)
	{
		double dividend = a;
		double divisor = b;
		// Going through double avoids the overflow a << 16 would cause; a = 1, b = 3 gives 21845.
		return (int)(dividend / divisor * 65536.0);
	}

	public static int DivFixed16(int a, int b)
	{
		return (a << 16) / b;
	}

	public static int SafeDivFixed16(int a, int b)
	{
		// When a fits in 16 signed bits the shift cannot overflow, so the integer path is used,
		// and a b of zero throws there; larger a uses the double path.
		if ((int)(short)a == a)
		{
			return (a << 16) / b;
		}
		return DivToFixed16(a, b);
	}

	public static int ShiftLeft10(int value)
	{
		return value << 10;
	}

	public static int RoundToInt(float value)
	{
		return (int)Math.Floor(value + 0.5);
	}

	public static int FloatToIntClamped(float value)
	{
		double clamped = Math.Floor(value);
		// NaN fails the comparison and becomes int.MaxValue; the next line clamps the low end.
		clamped = ((!(clamped < 2147483647.0)) ? 2147483647.0 : clamped);
		clamped = ((!(clamped > -2147483648.0)) ? (-2.147483648E+09) : clamped);
		return (int)clamped;
	}

	public static int RoundShiftRight16(int value)
	{
		return value + 32768 >> 16;
	}

	public static int Sign(float value)
	{
		if ((double)value < 0.0)
		{
			return -1;
		}
		return (((double)value > 0.0) ? 1 : 0);
	}

	public static bool IsNaN(float value)
	{
		return !(value == value);
	}

	public static bool IsFinite(float value)
	{
		// Multiplying by zero gives 0 for finite input and NaN for infinities or NaN, which fails
		// the test.
		return (double)(value * 0f) == 0.0;
	}

	public static bool HasZeroFactor(float[] values)
	{
		float product = 1f;
		foreach (float factor in values)
		{
			product *= factor;
		}
		return (double)product == 0.0;
	}

	public static int FloatBits(float value)
	{
		return Unsafe.As<float, int>(ref value);
	}

	public static float BitsToFloat(int value)
	{
		return Unsafe.As<int, float>(ref value);
	}

	/// <summary>
	/// For a negative float bit pattern this clears the sign bit and negates the magnitude, so
	/// integer comparison of results follows float order; AbsBranchless reverses it.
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

	public static int AbsBranchless(int value)
	{
		// mask is -1 for negative input and 0 otherwise; XOR and subtract give the magnitude, then
		// the OR sets bit 31 again, so -5 becomes 5 with the sign bit set.
		int mask = value >> 31;
		value = (value ^ mask) - mask;
		value |= ShiftLeftBy(mask, 31);
		return value;
	}

	public static int FloatBitsAbs(float value)
	{
		int bits = FloatBits(value);
		return AbsInt(bits);
	}

	public static float AbsBranchlessFloat(int value)
	{
		int bits = AbsBranchless(value);
		return BitsToFloat(bits);
	}

	public static float CopySign(float magnitude, float sign)
	{
		int magnitudeBits = (int)FloatBits(magnitude);
		int signBits = (int)FloatBits(sign);
		int resultBits = (int)(((uint)magnitudeBits & 0x7FFFFFFFu) | ((uint)signBits & 0x80000000u));
		return BitsToFloat(resultBits);
	}

	public static double CopySignDouble(double magnitude, double sign)
	{
		// Math.Sign treats -0.0 as zero, so a negative-zero sign gives a positive result, unlike
		// the bit copy in CopySign.
		if (Math.Sign(sign) >= 0)
		{
			return Math.Abs(magnitude);
		}
		return -Math.Abs(magnitude);
	}

	public static float Lerp(float start, float end, float amount)
	{
		return start + (end - start) * amount;
	}

	public static int ShiftLeft6(int value)
	{
		return value << 6;
	}

	public static int MulShiftRight6(int a, int b)
	{
		return a * b >> 6;
	}

	public static float Average(float a, float b)
	{
		return (a + b) * 0.5f;
	}

	public static float DegToRad(float value)
	{
		return value * 0.017453292f;
	}

	public static float RadToDeg(float value)
	{
		return 57.295776f * value;
	}

	public static bool WithinTolerance(float value, float tolerance)
	{
		return Math.Abs(value) <= tolerance;
	}

	public static bool IsNearZero(float value)
	{
		return WithinTolerance(value, 0.00024414062f);
	}

	public static bool IsNear(float a, float b, float tolerance)
	{
		return Math.Abs(a - b) <= tolerance;
	}

	public static float SinCos(float angle, out float cos)
	{
		float sin = (float)Math.Sin(angle);
		cos = (float)Math.Cos(angle);
		// Results within IsNearZero's tolerance snap to exactly 0, so an angle of π/2 yields a
		// cosine of 0 rather than a tiny residue.
		if (IsNearZero(cos))
		{
			cos = 0f;
		}
		if (IsNearZero(sin))
		{
			sin = 0f;
		}
		return sin;
	}

	public static int MulRound8(int a, int b)
	{
		// Adding 128 and then p + (p >> 8) approximates rounded division by 255: 255 * 255 gives
		// 65153, then 254, then 65407 >> 8 = 255.
		int product = a * b + 128;
		return product + (product >> 8) >> 8;
	}

	/// <summary>
	/// Returns the number of leading zero bits by halving the search window, 32 for zero and 0 for
	/// negatives: 0x10000 passes only the first test, leaving 15.
	/// </summary>
	public static int HighestSetBit(int value)
	{
		if (value == 0)
		{
			return 32;
		}
		int result = 31;
		if (((uint)value & 0xFFFF0000u) != 0)
		{
			ShiftDown(ref result, ref value, 16);
		}
		if (((uint)value & 0xFF00u) != 0)
		{
			ShiftDown(ref result, ref value, 8);
		}
		if (((uint)value & 0xF0u) != 0)
		{
			ShiftDown(ref result, ref value, 4);
		}
		if (((uint)value & 0xCu) != 0)
		{
			ShiftDown(ref result, ref value, 2);
		}
		if (((uint)value & 2u) != 0)
		{
			ShiftDown(ref result, ref value, 1);
		}
		return result;
	}

	public static int IntegerPart(int value)
	{
		return value >> 16;
	}

	public static int CeilFixed16(int value)
	{
		return value + 65536 - 1 >> 16;
	}

	public static float Fraction(float value)
	{
		return value - (float)Math.Floor(value);
	}

	public static int SaturateToInt(float value)
	{
		value = Math.Min(value, 2.1474835E+09f);
		value = Math.Max(value, -2.1474835E+09f);
		return (int)value;
	}

	public static float Clamp(float value, float min, float max)
	{
		return Math.Max(Math.Min(value, max), min);
	}

	/// <summary>
	/// The OR is zero only when every anchor field gives zero from ShiftRemainder.
	/// </summary>
	public static int PackShiftedFields(Anchor anchor, int shift)
	{
		return ShiftRemainder(anchor.left, shift) | ShiftRemainder(anchor.right, shift) | ShiftRemainder(anchor.top, shift) | ShiftRemainder(anchor.bottom, shift);
	}

	public static int ShiftRemainder(int value, int shift)
	{
		// Shifting left and then arithmetically right by 16 + shift sign-extends the low 16 -
		// shift bits, so the result is 0 only if value fits there; with shift 0, 100 gives 0 and
		// 40000 gives -65536.
		int total = 16 + shift;
		return (ShiftLeftBy(value, total) >> total) - value;
	}

	public static int ShiftLeftBy(int value, int shift)
	{
		return value << shift;
	}

	public static bool IsWithin32767(float value)
	{
		return Math.Abs(value) < 32767f;
	}

	public static bool IsRangeSafe(FloatRect rect)
	{
		if (IsWithin32767(rect.left) && IsWithin32767(rect.top) && IsWithin32767(rect.right))
		{
			return IsWithin32767(rect.bottom);
		}
		return false;
	}

	public static bool IsOutOfRange(FloatRect rect)
	{
		float limit = float.MaxValue * 0.25f;
		// The negated comparisons make NaN count as out of range.
		return !(rect.left >= -limit) || !(rect.top >= -limit) || !(rect.right <= limit) || !(rect.bottom <= limit);
	}

	private static void ShiftDown(ref int result, ref int value, int shift)
	{
		result -= shift;
		value >>= shift;
	}
}
