/*
 * Provides helpers over BigNumber values: fixed-length byte output, random values within bounds,
 * unsigned byte conversion, and modular operations. Each modular operation checks its modulus,
 * reduces the value if needed, turns both into word arrays of equal length and hands them to
 * FieldHelper2. The smaller classes below map layout items, grow a shared byte buffer in steps of
 * 1000, write a tagged entry table with a header and padding, and read big-endian 32-bit integers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

internal static class BigIntegerHelpers
{
	public static readonly BigNumber One = BigNumber.axic;

	public static readonly BigNumber Zero = BigNumber.axid;

	public static byte[] ToByteArray(BigNumber value) => value.axjr();

	/// <summary>
	/// The value's bytes are returned unchanged when they already fill length. Shorter results are
	/// right-aligned in a new zeroed array, so 3 bytes padded to 5 become two zero bytes followed
	/// by the three bytes. Longer results throw.
	/// </summary>
	public static byte[] ToByteArrayPadded(int length, BigNumber value)
	{
		byte[] bytes = value.axjr();
		int count = bytes.Length;
		
		if (count == length)
			return bytes;
		
		if (count > length)
			throw new ArgumentException(StringTable2.Lookup(-2077849667), StringTable2.Lookup(-2077849634));

		byte[] result = new byte[length];
		Array.Copy(bytes, 0, result, length - count, count);
		return result;
	}

	/// <summary>
	/// Right-aligns like ToByteArrayPadded, but writes into the caller's buffer. The span from
	/// offset to offset + padding goes to ByteArrayHelper.achx with 0 before the value's bytes are
	/// copied after it.
	/// </summary>
	public static void WriteBytesPadded(BigNumber value, byte[] buffer, int offset, int length)
	{
		byte[] bytes = value.axjr();
		int count = bytes.Length;
		if (count > length)
			throw new ArgumentException(StringTable2.Lookup(-2077849667), StringTable2.Lookup(-2077849653));
		int padding = length - count;
		ByteArrayHelper.achx(buffer, offset, offset + padding, 0);
		Array.Copy(bytes, 0, buffer, offset + padding, count);
	}

	public static BigNumber CreateRandom(int size, RandomSource3 random) => new BigNumber(size, random);
	/// <summary>
	/// Create a random BigInteger within a range.
	/// </summary>

	public static BigNumber RandomInRange(BigNumber min, BigNumber max, RandomSource3 random)
	{
		// Equal bounds return min with no randomness, and min above max throws.
		int comparison = min.CompareTo(max);
		if (comparison >= 0)
		{
			if (comparison > 0)
				throw new ArgumentException(StringTable2.Lookup(-2077849664));
			return min;
		}
		
		// When min.axjc() is more than half of max.axjc(), the draw recurses on the range from
		// axic to max.axjp(min) and then combines the result with min through axiy.
		if (min.axjc() > max.axjc() / 2)
			return RandomInRange(BigNumber.axic, max.axjp(min), random).axiy(min);
		// Builds up to 1000 candidates and returns the first one within min and max inclusive.
		for (int attempt = 0; attempt < 1000; ++attempt)
		{
			var candidate = new BigNumber(max.axjc(), random);
			if (candidate.CompareTo(min) >= 0 && candidate.CompareTo(max) <= 0)
			{
				return candidate;
			}
		}
		
		// Reached only after all 1000 candidates fall outside the range.
		return new BigNumber(max.axjp(min).axjc() - 1, random).axiy(min);
	}

	/// <summary>
	/// Convert from an unsigned byte array to a BigInteger.
	/// </summary>

	public static BigNumber FromBytes(byte[] bytes) => new BigNumber(+1, bytes);
	/// <summary>
	/// Convert from a part of an unsigned byte array to a BigInteger.
	/// </summary>

	public static BigNumber FromBytesRange(byte[] bytes, int offset, int length) => new BigNumber(+1, bytes, offset, length);
	public static int BitCount(BigNumber value) => value.axjn();
	public static int LowestSetBit(BigNumber value) => value.axjo();

	public static BigNumber ModInverse(BigNumber modulus, BigNumber value)
	{
		// To proceed, axje(0) must be true and axjm() must be 1. A value with negative axjm() or a
		// larger axjc() than the modulus is first reduced with axjc(modulus).
		if (!modulus.axje(0))
			throw new ArgumentException(StringTable2.Lookup(-2077850082), StringTable2.Lookup(-2077850100));
		if (modulus.axjm() != 1)
			throw new ArithmeticException(StringTable2.Lookup(-2077850055));
		if (value.axjm() < 0 || value.axjc() > modulus.axjc())
			value = value.axjc(modulus);
		int bits = modulus.axjc();
		// Both word arrays are sized from the modulus's axjc(), so their lengths match, and the
		// result gets the same word count. A return of 0 from eyyv throws.
		uint[] modulusWords = ArrayFactory.ahoh(bits, modulus);
		uint[] valueWords = ArrayFactory.ahoh(bits, value);
		int wordCount = modulusWords.Length;
		uint[] result = ArrayFactory.ahoh(wordCount);
		if (FieldHelper2.eyyv(modulusWords, valueWords, result) == 0)
		{
			throw new ArithmeticException(StringTable2.Lookup(-2077850030));
		}
		
		return ArrayFactory.ahos(wordCount, result);
	}

	public static BigNumber ModDivide(BigNumber modulus, BigNumber value)
	{
		if (!modulus.axje(0))
			throw new ArgumentException(StringTable2.Lookup(-2077850082), StringTable2.Lookup(-2077849998));
		if (modulus.axjm() != 1)
			throw new ArithmeticException(StringTable2.Lookup(-2077850055));
		// A modulus equal to Zero yields One, and a value that reduces to Zero yields Zero without
		// calling eyyw.
		if (modulus.Equals(Zero))
			return One;
		if (value.axjm() < 0 || value.axjc() > modulus.axjc())
			value = value.axjc(modulus);
		if (value.Equals(Zero))
			return Zero;
		int bits = modulus.axjc();
		uint[] modulusWords = ArrayFactory.ahoh(bits, modulus);
		uint[] valueWords = ArrayFactory.ahoh(bits, value);
		int wordCount = modulusWords.Length;
		uint[] result = ArrayFactory.ahoh(wordCount);
		if (!FieldHelper2.eyyw(modulusWords, valueWords, result))
			throw new ArithmeticException(StringTable2.Lookup(-2077850030));
		return ArrayFactory.ahos(wordCount, result);
	}

	/// <summary>
	/// Applies the same checks and reduction as ModInverse, with no zero shortcut. It returns true
	/// when eyyt gives a nonzero result.
	/// </summary>
	public static bool HasCommonFactor(BigNumber modulus, BigNumber value)
	{
		if (!modulus.axje(0))
			throw new ArgumentException(StringTable2.Lookup(-2077850082), StringTable2.Lookup(-2077850001));
		if (modulus.axjm() != 1)
			throw new ArithmeticException(StringTable2.Lookup(-2077850055));
		if (value.axjm() < 0 || value.axjc() > modulus.axjc())
			value = value.axjc(modulus);


		int bits = modulus.axjc();
		uint[] modulusWords = ArrayFactory.ahoh(bits, modulus);
		uint[] valueWords = ArrayFactory.ahoh(bits, value);
		return FieldHelper2.eyyt(modulusWords, valueWords) != 0;
	}

	public static bool IsCoprimeTo(BigNumber modulus, BigNumber value)
	{
		if (!modulus.axje(0))
			throw new ArgumentException(StringTable2.Lookup(-2077850082), StringTable2.Lookup(-2077850012));
		if (modulus.axjm() != 1)
			throw new ArithmeticException(StringTable2.Lookup(-2077850055));
		if (value.axjm() < 0 || value.axjc() > modulus.axjc())
			value = value.axjc(modulus);

		// A zero value returns true before any word conversion.
		if (value.Equals(Zero))
			return true;
		var bits = modulus.axjc();
		uint[] modulusWords = ArrayFactory.ahoh(bits, modulus);
		uint[] valueWords = ArrayFactory.ahoh(bits, value);
		return FieldHelper2.eyyu(modulusWords, valueWords);
	}
}
internal sealed class MappedItemSource : LayoutBase5
{

	/// <summary>
	/// ToArray takes a snapshot, so dmar() is enumerated only once per build.
	/// </summary>
	protected override IReadOnlyCollection<ParagraphBoundsGroup> BuildItems()
		=> dmar().Select(x => x.ddwi()).ToArray();
}
internal sealed class BufferExpander : spp
{
	// fields
	private ldh holder;

	// constructors
	public BufferExpander(ldh target)
	{
		holder = target;
	}

	// methods
	public override void Begin() => eabh(holder.coji, 0);

	/// <summary>
	/// eabh gets the new array together with the old cojj before the count is raised by 1000. Grow
	/// always reports success.
	/// </summary>
	public override bool Grow()
	{
		var newData = ByteSink2.ybt(holder.coji, holder.cojj + 1000);
		eabh(newData, holder.cojj);
		holder.coji = newData;
		holder.cojj += 1000;
		return true;
	}

	/// <summary>
	/// Removes the amount returned by eabi() from the holder's count.
	/// </summary>
	public override void Rewind() => holder.cojj -= eabi();
}
internal sealed class EntryTableWriter
{

	// fields
	private readonly Encoding encoding;
	private readonly List<hgp> items;

	// constructor(s)
	internal EntryTableWriter(Encoding e)
	{
		encoding = e;
		items = new List<hgp>();
	}

	// methods
	internal void AddEntry(kas tag, string value)
		=> items.Add(new hgp(tag, encoding.GetBytes(value)));
	internal void WriteTo(RecordWriter5 output) 
	{
		// The starting 12 covers the three 4-byte header words (magic, length, count). Item sizes
		// are added on top, so items of 20 and 8 bytes give 40, and that total then drives the
		// block padding.
		var length = 12;
		foreach (var item in items)
		{
			length += item.bpcb();
		}

		// Write the extension header
		output.dtei(0x45585448u); // Extension magic.
		output.dtei((uint)length);
		output.dtei((uint)items.Count);
		foreach (var item in items)
		{
			item.bpcb(output);
		}
		ExportHelpers.PadToBlockSize(output, length);
	}

}
internal sealed class BigEndianIntReader : agr
{

	/// <summary>
	/// Reads four bytes from offset with the most significant byte first, so 00 00 01 02 gives 258.
	/// </summary>
	public override int ReadInt32(byte[] buffer, int offset) => ((buffer[offset] & 0xFF) << 24) | ((buffer[offset + 1] & 0xFF) << 16) | ((buffer[offset + 2] & 0xFF) << 8) | (buffer[offset + 3] & 0xFF);

	public override string GetFormatName() => StringTable2.Lookup(-2076873695);
}
