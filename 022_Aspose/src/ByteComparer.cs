#pragma warning disable RCS1160 // Abstract type should not have public constructors.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using Aspose.PSD.CoreExceptions;

/// <summary>
/// Shared static helpers for byte-sequence comparison, pattern search, rounding-up division and
/// random integers.
/// </summary>
internal sealed class ByteComparer
{
	/// <summary>
	/// One shared Random instance; System.Random is not thread-safe, so concurrent callers of
	/// GetRandom can corrupt its state.
	/// </summary>
	private static Random random = new Random();

	internal static Random GetRandom()
	{
		return random;
	}

    public static bool Is64Bit()
    {
        return Marshal.SizeOf(typeof(IntPtr)) == 8;
    }

    /// <summary>
    /// Returns string representation if symbols \0, next to \0 will be ignored which may be in string representation
    /// </summary>
    /// <param name="source">Source string to work with</param>
    /// <returns>Target string</returns>
    public static string TrimAtNull(string source)
    {
        int nullTermPos = source.IndexOf((char)0);
        if (nullTermPos >= 0)
        {
            return source.Substring(0, nullTermPos);
        }


        return source;
	}

	/// <summary>
	/// Searches a from index b for g bytes of c starting at index d and returns the match start,
	/// or -1.
	/// </summary>
	public static int IndexOfSequence(byte[] a, int b, byte[] c, int d, int g)
	{
		if (a == null || a.Length == 0)
		{
			throw new IndexOutOFRangeException("Array ia A is not correct");
		}

		if (c == null || c.Length == 0)
		{
			throw new IndexOutOFRangeException("Array pattern is not correct");
		}

		if (d < 0 || d >= c.Length)
		{
			throw new IndexOutOFRangeException("Start position is not correct");
		}

		if (b < 0 || b >= a.Length)
		{
			throw new IndexOutOFRangeException("Position is not correct");
		}

		// The pattern length must fit in the pattern after the start offset, e.g. c.Length 10, d 3
		// allows g up to 7.
		if (g <= 0 || g > c.Length - d)
		{
			throw new IndexOutOFRangeException("Pattern length is not correct");
		}

		// Finding the first occurence.
		int fullLength = a.Length;
		int i = b;
		while (i < fullLength)
		{
			int tempIndex = i;

			int j = 0;
			for (; j < g && (i < fullLength && a[i] == c[d + j]); i++, j++)
			{
			}

			if (j == g)
			{
				return tempIndex;
			}

			// A mismatch restarts one byte after the last candidate, so overlapping matches are
			// found; worst case is O(a.Length * g).
			i = tempIndex + 1;
		}

		return -1;
	}

	/// <summary>
	/// Both arrays must be non-null; differing lengths return false before any byte is read.
	/// </summary>
	public static bool BytesEqual(byte[] a, byte[] b)
        {
            if (a.Length != b.Length)
            {
                return false;
            }
            for (int i = 0, count = a.Length; i < count; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }
            return true;
	}

	/// <summary>
	/// True when each of the g byte pairs differs by at most k, e.g. 100 and 103 pass with k 3 and
	/// fail with k 2.
	/// </summary>
	public static bool BytesWithinTolerance(byte[] a, int b, byte[] c, int d, int g, int k)
	{
		if (b + g > a.Length)
		{
			throw new FrameworkException("SubCompare failure");
		}

		if (d + g > c.Length)
		{
			throw new FrameworkException("SubCompare failure");
		}

		for (int i = 0; i < g; i++)
		{
			if (Math.Abs(a[b + i] - c[d + i]) > k)
			{
				return false;
			}
		}

		return true;
	}

	public static bool ListWithinTolerance(IList<byte> a, int b, IList<byte> c, int d, int g, int k)
	{
		if (b + g > a.Count)
		{
			throw new FrameworkException("SubCompare failure");
		}

		if (d + g > c.Count)
		{
			throw new FrameworkException("SubCompare failure");
		}

		for (int i = 0; i < g; i++)
		{
			if (Math.Abs(a[b + i] - c[d + i]) > k)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Returns 1 whenever b is not positive or a is at most b, so 0 / 5 and 5 / 5 both give 1;
	/// otherwise it rounds up, e.g. 11 / 5 gives 3.
	/// </summary>
	public static long CeilDivide(long a, int b)
        {
            long res = 1;
            if (b > 0)
            {
                if (a > b)
                {
                    res = a % b != 0 ? a / b + 1 : a / b;
                }
            }

            return res;
	}

	/// <summary>
	/// Returns a random integer.
	/// </summary>
	/// <param name="a">The lower bound.</param>
	/// <param name="b">The upper bound. Must be greater than <paramref name="a"/>.</param>
	/// <param name="c">The crypto-secure random number generator.</param>
	public static int NextRandomInt(int a, int b, RandomNumberGenerator c)
	{
		if (b < a)
		{
			throw new ArgumentException("minValue must be less than or equal to (maxValue - 1).");
		}

		if (a < 0)
		{
			throw new ArgumentException("minValue must be positive.");
		}

		if (a == b)
		{
			return a;
		}

		// The top 53 bits of eight random bytes are scaled to [0, 1), then spread over b - a, so b is
		// never returned.
		byte[] randomNum = new byte[8];
		c.GetBytes(randomNum);

		double asciiValueOfRandomCharacter = (BitConverter
			.ToUInt64(randomNum, 0) >> 11) / 9007199254740992.0;
		// With a 0 and b 10 a fraction of 0.37 gives 3.
		int range = b - a;
		return (int)(asciiValueOfRandomCharacter * range) + a;
	}
}
