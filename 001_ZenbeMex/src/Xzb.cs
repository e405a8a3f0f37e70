/*
 * Stores a bit vector as little-endian int words, with word 0 holding bits 0 to 31, and does
 * carry-less arithmetic on it in which addition is XOR. Values come from an Hzb's bytes or a size,
 * combine through l, n, o and k, and convert back with h. d counts words up to the highest nonzero
 * one, and the size-aware methods, Equals and GetHashCode included, use it, so trailing zero words
 * do not change a result. Several methods mutate words in place and may replace the array.
 */
using System;
using System.Text;

internal sealed class Xzb
{
	private int[] words;

	public Xzb(int length)
	{
		words = new int[length];
	}

	private Xzb(int[] words)
	{
		this.words = words;
	}

	public Xzb(Hzb value)
		: this(value, 0)
	{
	}

	/// <summary>
	/// Packs the bytes of value.Sa() big-endian: the first byteCount % 4 bytes fill the top word,
	/// then each group of four fills the next lower word. For 5 bytes, byte 0 goes to words[1] and
	/// bytes 1 to 4 to words[0]. ea() of -1 throws, 0 yields one zero word, and minLength only pads
	/// the array.
	/// </summary>
	public Xzb(Hzb value, int minLength)
	{
		if (value.ea() == -1)
		{
			throw new ArgumentException(iEb.i(-612681361), iEb.i(-612681406));
		}
		if (value.ea() == 0)
		{
			words = new int[1];
			return;
		}
		byte[] bytes = value.Sa();
		int byteCount = bytes.Length;
		int wordIndex = (byteCount + 3) / 4;
		words = new int[Math.Max(wordIndex, minLength)];
		int leadingBytes = byteCount % 4;
		int position = 0;
		if (leadingBytes > 0)
		{
			int leadingWord = bytes[position++];
			while (position < leadingBytes)
			{
				leadingWord = ((leadingWord << 8) | bytes[position++]);
			}
			words[--wordIndex] = leadingWord;
		}
		while (wordIndex > 0)
		{
			int word = bytes[position++];
			for (int i = 1; i < 4; i++)
			{
				word = ((word << 8) | bytes[position++]);
			}
			words[--wordIndex] = word;
		}
	}

	public int d()
	{
		int length = words.Length;
		if (length < 1)
		{
			return 0;
		}
		// When words[0] is nonzero the downward scan needs no bound check, because it must stop at
		// index 0 at the latest.
		if (words[0] != 0)
		{
			int[] array;
			int index;
			do
			{
				array = words;
				index = length - 1;
				length = index;
			}
			while (array[index] == 0);
			return length + 1;
		}
		do
		{
			if (words[--length] != 0)
			{
				return length + 1;
			}
		}
		while (length > 0);
		return 0;
	}

	public int e()
	{
		int used = d();
		if (used == 0)
		{
			return 0;
		}
		int last = used - 1;
		uint highWord = (uint)words[last];
		// Counts bits with the top word treated as unsigned. For a top word of 256 in word 0,
		// bitLength starts at 1, the >255 branch adds 8 and leaves highWord at 1, and the result
		// is 9.
		int bitLength = (last << 5) + 1;
		if (highWord > 65535)
		{
			if (highWord > 16777215)
			{
				bitLength += 24;
				highWord >>= 24;
			}
			else
			{
				bitLength += 16;
				highWord >>= 16;
			}
		}
		else if (highWord > 255)
		{
			bitLength += 8;
			highWord >>= 8;
		}
		for (; highWord > 1; highWord >>= 1)
		{
			bitLength++;
		}
		return bitLength;
	}

	private int[] Resize(int newLength)
	{
		int[] array = new int[newLength];
		int oldLength = words.Length;
		int count = (oldLength < newLength) ? oldLength : newLength;
		Array.Copy(words, 0, array, 0, count);
		return array;
	}

	/// <summary>
	/// Returns Hzb.f for zero. Otherwise it builds an Hzb from 1 and the big-endian bytes, with
	/// leading zero bytes of the top word dropped; a top word of 0x00012345 above one more word
	/// gives 3 + 4 = 7 bytes.
	/// </summary>
	public Hzb h()
	{
		int used = d();
		if (used == 0)
		{
			return Hzb.f;
		}
		byte[] highBytes = new byte[4];
		int count = 0;
		bool started = false;
		for (int shift = 3; shift >= 0; shift--)
		{
			byte b = (byte)((uint)words[used - 1] >> 8 * shift);
			if (started || b != 0)
			{
				started = true;
				highBytes[count++] = b;
			}
		}
		int totalLength = 4 * (used - 1) + count;
		byte[] result = new byte[totalLength];
		for (int i = 0; i < count; i++)
		{
			result[i] = highBytes[i];
		}
		for (int wordIndex = used - 2; wordIndex >= 0; wordIndex--)
		{
			for (int shift = 3; shift >= 0; shift--)
			{
				result[count++] = (byte)((uint)words[wordIndex] >> 8 * shift);
			}
		}
		return new Hzb(1, result);
	}

	public void i()
	{
		int used = d();
		if (used != 0)
		{
			// Shifts left by one bit in place. If the top used word has its sign bit set, one more
			// word is counted and the array grows if needed, so that bit carries into bit 0 of the
			// next word instead of being lost.
			if (words[used - 1] < 0)
			{
				used++;
				if (used > words.Length)
				{
					words = Resize(words.Length + 1);
				}
			}
			bool carry = false;
			for (int i = 0; i < used; i++)
			{
				bool nextCarry = words[i] < 0;
				words[i] <<= 1;
				if (carry)
				{
					words[i] |= 1;
				}
				carry = nextCarry;
			}
		}
	}

	/// <summary>
	/// Returns a new value shifted left by 1 to 31 bits, with one extra word for the bits pushed
	/// out of the top. A zero value or a shift of 0 returns this object itself rather than a copy,
	/// and shifts above 31 throw.
	/// </summary>
	public Xzb j(int shift)
	{
		int used = d();
		if (used == 0)
		{
			return this;
		}
		if (shift == 0)
		{
			return this;
		}
		if (shift > 31)
		{
			throw new ArgumentException(iEb.i(-612681551) + shift + iEb.i(-612681580), iEb.i(-612681484));
		}
		int[] result = new int[used + 1];
		int reverseShift = 32 - shift;
		result[0] = words[0] << shift;
		for (int i = 1; i < used; i++)
		{
			result[i] = (words[i] << shift) | (int)((uint)words[i - 1] >> reverseShift);
		}
		result[used] = (int)((uint)words[used - 1] >> reverseShift);
		return new Xzb(result);
	}

	public void l(Xzb other, int wordShift)
	{
		// XORs other into this starting at word wordShift, growing the array first so every word
		// of other fits.
		int otherUsed = other.d();
		int required = otherUsed + wordShift;
		if (required > words.Length)
		{
			words = Resize(required);
		}
		for (int i = 0; i < otherUsed; i++)
		{
			words[i + wordShift] ^= other.words[i];
		}
	}

	public int f()
	{
		return words.Length;
	}

	public bool m(int bit)
	{
		// m tests, b flips and c sets one bit at word bit >> 5, position bit & 31. None of them
		// grows the array, so an index past its end throws IndexOutOfRangeException.
		int wordIndex = bit >> 5;
		int bitIndex = bit & 0x1F;
		int mask = 1 << bitIndex;
		return (words[wordIndex] & mask) != 0;
	}

	public void b(int bit)
	{
		int wordIndex = bit >> 5;
		int bitIndex = bit & 0x1F;
		int mask = 1 << bitIndex;
		words[wordIndex] ^= mask;
	}

	public void c(int bit)
	{
		int wordIndex = bit >> 5;
		int bitIndex = bit & 0x1F;
		int mask = 1 << bitIndex;
		words[wordIndex] |= mask;
	}

	public Xzb n(Xzb other, int bitLength)
	{
		// Multiplies without carries: for each set bit of this, other shifted left by that bit's
		// position is XORed into result. The outer loop walks the 32 positions inside a word,
		// shifted moves one bit per step, and l adds the word offset j. For this = 3 and other =
		// 5, bit 0 adds 101 and bit 1 adds 1010, giving 1111.
		int wordCount = (bitLength + 31) >> 5;
		if (words.Length < wordCount)
		{
			words = Resize(wordCount);
		}
		// The copy has one spare word, so the shifts by i never need to reallocate, and other
		// itself is not modified.
		Xzb shifted = new Xzb(other.Resize(other.f() + 1));
		// Sized for 2 × bitLength bits, the width of a product of two bitLength-bit values.
		Xzb result = new Xzb((bitLength + bitLength + 31) >> 5);
		int mask = 1;
		for (int i = 0; i < 32; i++)
		{
			for (int j = 0; j < wordCount; j++)
			{
				if ((words[j] & mask) != 0)
				{
					result.l(shifted, j);
				}
			}
			mask = (int)((uint)mask << 1);
			shifted.i();
		}
		return result;
	}

	public void o(int bitLength, int[] exponents)
	{
		// Reduces in place: each set bit i at or above bitLength is cleared, and bits i −
		// bitLength and i − bitLength + e for each e in exponents are flipped. With bitLength 3
		// and exponents {1}, a set bit 4 is cleared and bits 1 and 2 flip.
		int i;
		// Starts at 2·bitLength − 2, the top bit of a product of two reduced values, and runs
		// downward, so for exponents below bitLength every flipped bit lands below i and is
		// visited later if it is still at or above bitLength.
		for (i = bitLength + bitLength - 2; i >= bitLength; i--)
		{
			if (!m(i))
			{
				continue;
			}
			int offset = i - bitLength;
			b(offset);
			b(i);
			int count = exponents.Length;
			while (--count >= 0)
			{
				b(exponents[count] + offset);
			}
		}
		// Keeps only the words covering bitLength bits; + binds tighter than >>, so this is
		// (bitLength + 31) >> 5.
		words = Resize(bitLength + 31 >> 5);
	}

	public Xzb k(int bitLength)
	{
		int[] spread = new int[16]
		{
			0, 1, 4, 5, 16, 17, 20, 21, 64, 65,
			68, 69, 80, 81, 84, 85
		};
		int wordCount = bitLength + 31 >> 5;
		if (words.Length < wordCount)
		{
			words = Resize(wordCount);
		}
		// Result has twice as many words. For word i, the four nibbles of the low half are each
		// looked up in spread and stored in successive bytes of word 2i, and the high half fills
		// word 2i + 1 the same way. Each step shifts value down a byte before inserting at the
		// top, so nibble j ends in byte j.
		Xzb result = new Xzb(wordCount + wordCount);
		for (int i = 0; i < wordCount; i++)
		{
			int value = 0;
			for (int j = 0; j < 4; j++)
			{
				value = (int)((uint)value >> 8);
				int nibble = (int)((uint)words[i] >> j * 4) & 0xF;
				int spreadNibble = spread[nibble] << 24;
				value |= spreadNibble;
			}
			result.words[i + i] = value;
			value = 0;
			int upperHalf = (int)((uint)words[i] >> 16);
			for (int k = 0; k < 4; k++)
			{
				value = (int)((uint)value >> 8);
				int nibble = (int)((uint)upperHalf >> k * 4) & 0xF;
				int spreadNibble = spread[nibble] << 24;
				value |= spreadNibble;
			}
			result.words[i + i + 1] = value;
		}
		return result;
	}

	public override bool Equals(object obj)
	{
		if (!(obj is Xzb))
		{
			return false;
		}
		Xzb other = (Xzb)obj;
		// Only the used words from d are compared, so values that differ only in trailing zero
		// words are equal, and GetHashCode hashes those same words to stay consistent.
		int used = d();
		if (other.d() != used)
		{
			return false;
		}
		for (int i = 0; i < used; i++)
		{
			if (words[i] != other.words[i])
			{
				return false;
			}
		}
		return true;
	}

	public override int GetHashCode()
	{
		int used = d();
		int hash = used;
		while (--used >= 0)
		{
			hash *= 17;
			hash ^= words[used];
		}
		return hash;
	}

	internal Xzb p()
	{
		// Copies the array so later in-place changes to either object do not affect the other.
		return new Xzb((int[])words.Clone());
	}

	public override string ToString()
	{
		int used = d();
		if (used == 0)
		{
			return iEb.i(-612976464);
		}
		// The top word is written without padding and each lower word is padded to 32 characters;
		// a negative word already converts to 32 characters.
		StringBuilder stringBuilder = new StringBuilder(Convert.ToString(words[used - 1], 2));
		for (int wordIndex = used - 2; wordIndex >= 0; wordIndex--)
		{
			string text = Convert.ToString(words[wordIndex], 2);
			for (int i = text.Length; i < 32; i++)
			{
				text = iEb.i(-612976464) + text;
			}
			stringBuilder.Append(text);
		}
		return stringBuilder.ToString();
	}
}
