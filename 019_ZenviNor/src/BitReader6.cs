/// <summary>
/// Reads a bit stream stored as big-endian-ordered 32-bit words: Open loads a byte count and that
/// many bytes of words, then ReadBit and ReadBits consume bits from the most significant end of
/// each word, moving to the next word after 32 bits. Reset clears the words and the position, and
/// Open calls it first.
/// </summary>
internal sealed class BitReader6 : BitSource
{
	private uint[] words;

	private int wordIndex;

	private int bitIndex;

	public void Reset()
	{
		words = null;
		bitIndex = 0;
		wordIndex = 0;
	}

	public bool Open(ByteReader stream)
	{
		Reset();
		if (!stream.Read(out int value))
		{
			return false;
		}
		// The byte count must be positive and a multiple of 4, so it maps to whole words; for
		// example, 12 bytes gives 3 words.
		if (value == 0 || (value & 3) != 0)
		{
			return false;
		}
		if (value > stream.Remaining())
		{
			return false;
		}
		int num = value / 4;
		words = new uint[num];
		if (!stream.Read(words))
		{
			return false;
		}
		wordIndex = 0;
		bitIndex = 0;
		return true;
	}

	public bool ReadBit()
	{
		int num = 1 << 31 - bitIndex;
		// Past the last word, this returns false, which looks the same as reading a zero bit.
		if (wordIndex == words.Length)
		{
			return false;
		}
		bool result = ((long)words[wordIndex] & (long)num) != 0;
		bitIndex++;
		if (bitIndex == 32)
		{
			wordIndex++;
			bitIndex = 0;
		}
		return result;
	}

	public uint ReadBits(int qty)
	{
		int num = 32 - bitIndex;
		uint result = 0u;
		if (qty <= num)
		{
			if (wordIndex == words.Length)
			{
				return 0u;
			}
			result = words[wordIndex] << bitIndex >> 32 - qty;
			bitIndex += qty;
			if (bitIndex == 32)
			{
				wordIndex++;
				bitIndex = 0;
			}
		}
		else
		{
			// A read that crosses into the next word needs that word to exist, so this returns 0
			// when the current word is the last one.
			if (wordIndex + 1 == words.Length)
			{
				return 0u;
			}
			uint num2 = words[wordIndex] << bitIndex;
			bitIndex = qty - num;
			wordIndex++;
			uint num3 = words[wordIndex] >> 32 - bitIndex;
			// Example: with bitIndex 28 and qty 8, the 4 leftover bits of the old word are shifted
			// into bits 7..4, and the top 4 bits of the next word fill bits 3..0.
			result = num2 >> 32 - bitIndex - num | num3;
		}
		return result;
	}

	public void Close()
	{
	}
}
