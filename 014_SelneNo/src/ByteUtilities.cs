/*
 * Static helpers for byte and string work: a subsequence search, exact and tolerance-based byte
 * comparisons, a bounded random integer from a supplied generator, and an empty temporary file.
 * The methods do not call each other, and every caller of GetRandom gets the same static Random.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using SelneNo.CoreExceptions;

internal sealed class ByteUtilities
{
	private static readonly object syncRoot = new object();

	private static readonly Dictionary<object, string> cache = new Dictionary<object, string>();

	private static readonly Random random = new Random();

	public static bool Is64Bit()
	{
		// A pointer size of 8 bytes means the process runs as 64-bit.
		return System.Runtime.InteropServices.Marshal.SizeOf(typeof(System.IntPtr)) == 8;
	}

	internal static Random GetRandom()
	{
		return random;
	}

	public static string TrimAtNull(string text)
	{
		int num = text.IndexOf('\0');
		// Cuts at the first NUL. For example, "ab\0c" gives "ab" and "\0c" gives "".
		if (num >= 0)
		{
			return text.Substring(0, num);
		}
		return text;
	}

	/// <summary>
	/// Returns the first index at or after start where pattern[patternOffset .. patternOffset +
	/// length) appears in full, or -1. For example, data {1,2,3,2,3} with start 2, pattern {2,3},
	/// offset 0 and length 2 gives 3.
	/// </summary>
	public static int IndexOfSequence(byte[] data, int start, byte[] pattern, int patternOffset, int length)
	{
		// Each argument is checked before searching, and a failed check throws. Data and pattern
		// must be non-empty, offset and start must index their arrays, and length must fit in the
		// pattern after the offset.
		if (data == null || data.Length == 0)
		{
			throw new IndexOutOFRangeException(StringDecoder.DecodeString(312529653));
		}
		if (pattern == null || pattern.Length == 0)
		{
			throw new IndexOutOFRangeException(StringDecoder.DecodeString(312529593));
		}
		if (patternOffset < 0 || patternOffset >= pattern.Length)
		{
			throw new IndexOutOFRangeException(StringDecoder.DecodeString(312529534));
		}
		if (start < 0 || start >= data.Length)
		{
			throw new IndexOutOFRangeException(StringDecoder.DecodeString(312529445));
		}
		if (length <= 0 || length > pattern.Length - patternOffset)
		{
			throw new IndexOutOFRangeException(StringDecoder.DecodeString(312530408));
		}
		int num = data.Length;
		int i = start;
		while (i < num)
		{
			int num2 = i;
			int j = 0;
			// A match that runs into the end of data stops early with j below length, so it is not
			// reported.
			while (j < length && i < num && data[i] == pattern[patternOffset + j])
			{
				j++;
				i++;
			}
			if (j == length)
			{
				return num2;
			}
			// The search restarts one past the candidate start, not where the comparison stopped,
			// so a match overlapping a failed partial match is still found.
			i = num2 + 1;
		}
		return -1;
	}

	/// <summary>
	/// Compares the lengths first and then each byte in turn. Both arrays must be non-null.
	/// </summary>
	public static bool ArraysEqual(byte[] first, byte[] second)
	{
		if (first.Length != second.Length)
		{
			return false;
		}
		int num = first.Length;
		for (int i = 0; i < num; i++)
		{
			if (first[i] != second[i])
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Returns true when every pair of bytes in the two ranges differs by at most tolerance; 10
	/// against 13 with tolerance 2 fails. A range that runs past its array throws instead.
	/// </summary>
	public static bool ArraysWithinTolerance(byte[] first, int firstOffset, byte[] second, int secondOffset, int count, int tolerance)
	{
		if (firstOffset + count > first.Length)
		{
			throw new FrameworkException(StringDecoder.DecodeString(312530267));
		}
		if (secondOffset + count > second.Length)
		{
			throw new FrameworkException(StringDecoder.DecodeString(312530207));
		}
		for (int i = 0; i < count; i++)
		{
			if (System.Math.Abs(first[firstOffset + i] - second[secondOffset + i]) > tolerance)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The same per-byte tolerance check as ArraysWithinTolerance, over IList&lt;byte&gt; ranges.
	/// </summary>
	public static bool ListsWithinTolerance(IList<byte> first, int firstOffset, IList<byte> second, int secondOffset, int count, int tolerance)
	{
		if (firstOffset + count > first.Count)
		{
			throw new FrameworkException(StringDecoder.DecodeString(312530112));
		}
		if (secondOffset + count > second.Count)
		{
			throw new FrameworkException(StringDecoder.DecodeString(312530049));
		}
		for (int i = 0; i < count; i++)
		{
			if (System.Math.Abs(first[firstOffset + i] - second[secondOffset + i]) > tolerance)
			{
				return false;
			}
		}
		return true;
	}

	public static int NextRandomInt(int min, int max, System.Security.Cryptography.RandomNumberGenerator generator)
	{
		// The arguments must satisfy 0 <= min <= max. When min equals max, min is returned without
		// drawing any bytes from the generator.
		if (max < min)
		{
			throw new ArgumentException(StringDecoder.DecodeString(312530015));
		}
		if (min < 0)
		{
			throw new ArgumentException(StringDecoder.DecodeString(312530018));
		}
		if (min == max)
		{
			return min;
		}
		byte[] array = new byte[8];
		generator.GetBytes(array);
		// Eight random bytes form a ulong; its top 53 bits, as a fraction of 2^53, are scaled into
		// max - min and truncated. For example, 2^63 with min 10 and max 20 gives 15.
		return (int)((double)(System.BitConverter.ToUInt64(array, 0) >> 11) / 9007199254740992.0 * (double)(max - min)) + min;
	}

	/// <summary>
	/// Creates the file and closes it at once, leaving it empty, under a random name with a decoded
	/// suffix in the temp folder. CreateNew throws rather than overwrite an existing file, and
	/// nothing here deletes the file.
	/// </summary>
	public static string CreateTempFile()
	{
		string text = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName() + StringDecoder.DecodeString(312487270));
		using (new System.IO.FileStream(text, System.IO.FileMode.CreateNew, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite, 4))
		{
		}
		return text;
	}
}
