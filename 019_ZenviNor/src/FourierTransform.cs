/*
 * Runs in-place radix-2 fast Fourier transforms on complex data. Transform1D puts the input into
 * bit-reversed order, then performs log2(n) butterfly passes whose twiddle factors come from a
 * static cache that is filled on first use for each pass and direction. Both Transform2D overloads
 * run it over rows and then over columns. Lengths must be powers of two from 2 to 16384, which
 * matches the 14 slots in each cache. Forward results are divided by n, and the other direction is
 * left unscaled.
 */
using Aspose;
using ZenviNor;
using System;

internal static class FourierTransform
{
	private static readonly Complex[,][] rotationCache = new Complex[14, 2][];

	private static readonly int[][] reversedBitsCache = new int[14][];

	public static void Transform1D(Complex[] data, FftDirection dir)
	{
		int length = data.Length;
		int levels = Log2Ceiling(length);
		ReorderData(data);
		int step = 1;
		// Each pass merges blocks of size half into blocks of size step; for n = 8 the passes use
		// half 1, 2, 4 and step 2, 4, 8.
		for (int level = 1; level <= levels; level++)
		{
			Complex[] rotation = GetComplexRotation(level, dir);
			int half = step;
			step <<= 1;
			for (int j = 0; j < half; j++)
			{
				Complex twiddle = rotation[j];
				int even = j;
				while (even < length)
				{
					int odd = even + half;
					Complex evenValue = data[even];
					Complex oddValue = data[odd];
					// Computes t = odd × twiddle; the even slot becomes even + t and the odd slot
					// becomes even − t, using the copy evenValue taken before the update.
					double real = oddValue.Real * twiddle.Real - oddValue.Imaginary * twiddle.Imaginary;
					double imaginary = oddValue.Real * twiddle.Imaginary + oddValue.Imaginary * twiddle.Real;
					data[even].Real += real;
					data[even].Imaginary += imaginary;
					data[odd].Real = evenValue.Real - real;
					data[odd].Imaginary = evenValue.Imaginary - imaginary;
					even += step;
				}
			}
		}
		if (dir == FftDirection.Forward)
		{
			for (int k = 0; k < length; k++)
			{
				data[k].Real /= (double)length;
				data[k].Imaginary /= (double)length;
			}
		}
	}

	public static void Transform2D(Complex[,] data, FftDirection dir)
	{
		int rows = data.GetLength(0);
		int columns = data.GetLength(1);
		if (!IsPowerOfTwo(rows) || !IsPowerOfTwo(columns) || rows < 2 || rows > 16384 || columns < 2 || columns > 16384)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923425293));
		}
		Complex[] row = new Complex[columns];
		for (int i = 0; i < rows; i++)
		{
			for (int j = 0; j < columns; j++)
			{
				row[j] = data[i, j];
			}
			Transform1D(row, dir);
			for (int k = 0; k < columns; k++)
			{
				data[i, k] = row[k];
			}
		}
		Complex[] column = new Complex[rows];
		for (int l = 0; l < columns; l++)
		{
			for (int m = 0; m < rows; m++)
			{
				column[m] = data[m, l];
			}
			Transform1D(column, dir);
			for (int n = 0; n < rows; n++)
			{
				data[n, l] = column[n];
			}
		}
	}

	public static void Transform2D(IPixelBuffer data, FftDirection dir)
	{
		int width = data.GetWidth();
		int height = data.GetHeight();
		if (!IsPowerOfTwo(width) || !IsPowerOfTwo(height) || width < 2 || width > 16384 || height < 2 || height > 16384)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923425293));
		}
		for (int i = 0; i < width; i++)
		{
			Complex[] row = data.GetRow(i);
			Transform1D(row, dir);
			data.SetRow(i, row);
		}
		for (int j = 0; j < height; j++)
		{
			Complex[] column = data.GetColumn(j);
			Transform1D(column, dir);
			data.SetColumn(j, column);
		}
	}

	internal static bool IsPowerOfTwo(int number)
	{
		if (number <= 0)
		{
			return false;
		}
		return (number & (number - 1)) == 0;
	}

	/// <summary>
	/// Returns the smallest p with 2^p &gt;= number, capped at 31; for 5 the loop stops at 3
	/// because 8 &gt;= 5, and any number &lt;= 1 gives 0.
	/// </summary>
	internal static int Log2Ceiling(int number)
	{
		int power = 0;
		while (power < 31 && (1 << power) < number)
		{
			power++;
		}
		return power;
	}

	internal static int PowerOfTwo(int log2size)
	{
		if (log2size < 0 || log2size > 30)
		{
			return 0;
		}
		return 1 << log2size;
	}

	/// <summary>
	/// For 5 this returns 8; for values above 2^30, Log2Ceiling yields 31 and PowerOfTwo then
	/// returns 0.
	/// </summary>
	internal static int NextPowerOfTwo(int number)
	{
		if (IsPowerOfTwo(number))
		{
			return number;
		}
		return PowerOfTwo(Log2Ceiling(number));
	}

	private static Complex[] GetComplexRotation(int log2size, FftDirection dir)
	{
		int directionIndex = ((dir != FftDirection.Forward) ? 1 : 0);
		if (rotationCache[log2size - 1, directionIndex] == null)
		{
			// Pass log2size needs 2^(log2size−1) twiddles spaced by π/count scaled by dir. They
			// are built by repeatedly rotating (real, imaginary) by one step rather than calling
			// Cos and Sin for every entry.
			int count = 1 << log2size - 1;
			double real = 1.0;
			double imaginary = 0.0;
			double angle = Math.PI / (double)count * (double)dir;
			double cos = Math.Cos(angle);
			double sin = Math.Sin(angle);
			Complex[] rotation = new Complex[count];
			for (int i = 0; i < count; i++)
			{
				rotation[i] = new Complex(real, imaginary);
				double nextImaginary = real * sin + imaginary * cos;
				real = real * cos - imaginary * sin;
				imaginary = nextImaginary;
			}
			rotationCache[log2size - 1, directionIndex] = rotation;
		}
		return rotationCache[log2size - 1, directionIndex];
	}

	private static int[] GetReversedBits(int log2size)
	{
		if (log2size < 1 || log2size > 14)
		{
			throw new ArgumentOutOfRangeException();
		}
		if (reversedBitsCache[log2size - 1] == null)
		{
			int count = PowerOfTwo(log2size);
			int[] reversed = new int[count];
			for (int i = 0; i < count; i++)
			{
				int source = i;
				int result = 0;
				for (int j = 0; j < log2size; j++)
				{
					// Moves the low bit of source into result, reversing log2size bits; for
					// log2size 3, index 3 (011) becomes 6 (110).
					result = (result << 1) | (source & 1);
					source >>= 1;
				}
				reversed[i] = result;
			}
			reversedBitsCache[log2size - 1] = reversed;
		}
		return reversedBitsCache[log2size - 1];
	}

	private static void ReorderData(Complex[] data)
	{
		int length = data.Length;
		if (length < 2 || length > 16384 || !IsPowerOfTwo(length))
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923425293));
		}
		int[] reversed = GetReversedBits(Log2Ceiling(length));
		for (int i = 0; i < length; i++)
		{
			int swapIndex = reversed[i];
			// Bit reversal pairs indices symmetrically, so swapping only when swapIndex > i
			// exchanges each pair once; a second swap would restore the original order.
			if (swapIndex > i)
			{
				Complex temp = data[i];
				data[i] = data[swapIndex];
				data[swapIndex] = temp;
			}
		}
	}
}
