/*
 * Runs bytes through an IByteSink3, either made by GeneratorFactory for a DataSource or passed in,
 * and returns the array it fills. Each path calls the sink in one order: the parameterless call,
 * then the byte-feeding overload, then the int-returning overload to size the result, then the
 * overload that fills it. It also provides a string hash.
 */
using System;
using System.IO;

internal static class DataTransforms
{
	public static byte[] TransformBlock(DataSource source, byte[] input, int offset, int count)
	{
		IByteSink3 sink = GeneratorFactory.CreateContext(source);
		return ComputeHash(sink, input, offset, count);
	}

	public static byte[] TransformAll(DataSource source, byte[] input)
	{
		return TransformBlock(source, input, 0, input.Length);
	}

	/// <summary>
	/// A null input throws before the sink is used; offset and count are passed on unchecked.
	/// </summary>
	public static byte[] ComputeHash(IByteSink3 sink, byte[] input, int offset, int count)
	{
		if (input == null)
		{
			throw new ArgumentNullException(nameof(input));
		}
		sink.__n1ea4b0887b0fd8b8e895780f();
		sink.__nd44217c7cecd121f5702657d(input, offset, count);
		byte[] array = new byte[sink.__nd44217c7cecd121f5702657d()];
		sink.__nd44217c7cecd121f5702657d(array, 0);
		return array;
	}

	public static byte[] ComputeHashAll(IByteSink3 sink, byte[] input)
	{
		return ComputeHash(sink, input, 0, input.Length);
	}

	/// <summary>
	/// Reads 4096-byte chunks until Read returns 0 and passes on only the bytes read; the stream is
	/// neither rewound nor closed.
	/// </summary>
	public static byte[] ComputeHashFromStream(DataSource source, Stream stream)
	{
		IByteSink3 sink = GeneratorFactory.CreateContext(source);
		sink.__n1ea4b0887b0fd8b8e895780f();
		byte[] array = new byte[4096];
		int num;
		do
		{
			num = stream.Read(array, 0, 4096);
			if (num > 0)
			{
				sink.__nd44217c7cecd121f5702657d(array, 0, num);
			}
		}
		while (num > 0);
		byte[] array2 = new byte[sink.__nd44217c7cecd121f5702657d()];
		sink.__nd44217c7cecd121f5702657d(array2, 0);
		return array2;
	}

	public static ContentHash WrapBytes(byte[] data)
	{
		return new ContentHash(data);
	}

	public static int HashString(string value)
	{
		int hash1 = 352654597;
		int hash2 = hash1;
		int i = 0;
		// Each step packs chars 0-1 into low and 2-3 into high, as 16-bit halves; chars past the
		// end count as 0.
		for (int remaining = value.Length; remaining > 0; remaining -= 4)
		{
			int c0 = value[i];
			int c1 = remaining <= 1 ? 0 : value[i + 1];
			int c2 = remaining <= 2 ? 0 : value[i + 2];
			int c3 = remaining <= 3 ? 0 : value[i + 3];
			int low = c1;
			low <<= 16;
			low += c0;
			int high = c3;
			high <<= 16;
			high += c2;
			hash1 = (hash1 << 5) + hash1 + (hash1 >> 27) ^ low;
			// For "ab", low is (98 << 16) + 97 = 6422625, which is mixed into hash1, and the loop
			// stops with hash2 unchanged.
			if (remaining <= 2)
			{
				break;
			}
			hash2 = (hash2 << 5) + hash2 + (hash2 >> 27) ^ high;
			i += 4;
		}
		// An empty string skips the loop and combines the two start values.
		return hash1 + hash2 * 1566083941;
	}
}
