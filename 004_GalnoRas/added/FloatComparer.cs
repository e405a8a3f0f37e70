using System;
using System.Drawing;

/// <summary>
/// Number helpers: tolerant comparison of floating-point values, rounding, clamping, angles,
/// rectangles and hash-table sizes.
/// </summary>
internal static class FloatComparer
{
	/// <summary>
	/// Values closer than this are taken as equal.
	/// </summary>
	private const double Tolerance = 1e-6;

	public static bool IsZero(float value)
	{
		return Math.Abs(value) < Tolerance;
	}

	public static bool IsZero(double value)
	{
		return Math.Abs(value) < Tolerance;
	}

	public static bool AreEqual(float first, float second)
	{
		return IsZero(first - second);
	}

	public static bool AreEqual(double first, double second)
	{
		return IsZero(first - second);
	}

	public static bool IsClose(float first, float second, float epsilon)
	{
		return Math.Abs(first - second) <= epsilon;
	}

	public static bool IsLessOrEqual(float first, float second)
	{
		return first < second || AreEqual(first, second);
	}

	public static bool IsLessOrEqual(float first, float second, float epsilon)
	{
		return first <= second + epsilon;
	}

	public static bool IsGreaterOrEqual(float first, float second)
	{
		return first > second || AreEqual(first, second);
	}

	public static bool IsNaN(float value)
	{
		return float.IsNaN(value);
	}

	public static bool IsNaN(double value)
	{
		return double.IsNaN(value);
	}

	public static bool IsOdd(int value)
	{
		return (value & 1) != 0;
	}

	public static int RoundToInt(double value)
	{
		return (int)Math.Round(value, MidpointRounding.AwayFromZero);
	}

	public static int Round(float value)
	{
		return RoundToInt(value);
	}

	public static int Round(double value)
	{
		return RoundToInt(value);
	}

	public static float Clamp(float value, float min, float max)
	{
		return value < min ? min : (value > max ? max : value);
	}

	public static double Clamp(double value, double min, double max)
	{
		return value < min ? min : (value > max ? max : value);
	}

	public static int Clamp(int value, int min, int max)
	{
		return value < min ? min : (value > max ? max : value);
	}

	public static float Square(float value)
	{
		return value * value;
	}

	public static double Square(double value)
	{
		return value * value;
	}

	public static float Min(float[] values)
	{
		float result = values[0];
		for (int i = 1; i < values.Length; i++)
		{
			result = Math.Min(result, values[i]);
		}
		return result;
	}

	public static float Max(float[] values)
	{
		float result = values[0];
		for (int i = 1; i < values.Length; i++)
		{
			result = Math.Max(result, values[i]);
		}
		return result;
	}

	public static double Factorial(int value)
	{
		double result = 1;
		for (int i = 2; i <= value; i++)
		{
			result *= i;
		}
		return result;
	}

	public static float DegreesToRadians(float degrees)
	{
		return (float)(degrees * Math.PI / 180);
	}

	public static double DegreesToRadians(double degrees)
	{
		return degrees * Math.PI / 180;
	}

	public static double ToDegrees(double radians)
	{
		return radians * 180 / Math.PI;
	}

	/// <summary>
	/// The same rectangle with a non-negative width and height.
	/// </summary>
	public static RectangleF Normalize(RectangleF rectangle)
	{
		return RectangleF.FromLTRB(Math.Min(rectangle.Left, rectangle.Right), Math.Min(rectangle.Top, rectangle.Bottom), Math.Max(rectangle.Left, rectangle.Right), Math.Max(rectangle.Top, rectangle.Bottom));
	}

	/// <summary>
	/// The smallest whole-pixel rectangle that holds the given one.
	/// </summary>
	public static Rectangle ToRectangle(RectangleF rectangle)
	{
		return Rectangle.FromLTRB((int)Math.Floor(rectangle.Left), (int)Math.Floor(rectangle.Top), (int)Math.Ceiling(rectangle.Right), (int)Math.Ceiling(rectangle.Bottom));
	}

	public static long AlignUp(long value, int alignment)
	{
		return (value + alignment - 1) / alignment * alignment;
	}

	/// <summary>
	/// The smallest power of two not below the given value.
	/// </summary>
	public static int GetPowerOf2(int value)
	{
		int result = 1;
		while (result < value)
		{
			result <<= 1;
		}
		return result;
	}

	/// <summary>
	/// The smallest prime not below the given value, used as a hash-table size.
	/// </summary>
	public static int GetPrime(int min)
	{
		for (int candidate = Math.Max(min, 2) | 1; candidate < int.MaxValue; candidate += 2)
		{
			if (IsPrime(candidate))
			{
				return candidate;
			}
		}
		return min;
	}

	private static bool IsPrime(int candidate)
	{
		int limit = (int)Math.Sqrt(candidate);
		for (int divisor = 3; divisor <= limit; divisor += 2)
		{
			if (candidate % divisor == 0)
			{
				return false;
			}
		}
		return true;
	}
}
