/*
 * Packs booleans four at a time into one character: bits fill from the lowest position, and each
 * full group is formatted and only its first character is kept.
 */
using System.Text;

internal sealed class BitPacker
{
	private readonly StringBuilder builder = new StringBuilder();
	private int bits;
	private int bitCount;

	internal BitPacker()
	{
	}

	public override string ToString() { return builder.ToString(); }

	internal void AppendChar(char val)
	{
		builder.Append(val);
	}

	internal void AppendBit(bool val)
	{
		if (val)
		{
			bits |= (1 << bitCount);
		}
		bitCount++;
		// Example: true, false, true, true gives 1 + 4 + 8 = 13 before formatting; a group of
		// fewer than four bits is never appended.
		if (bitCount > 3)
		{
			var rst = bits.ToString(ResourceStrings2.GetString(-923307351));
			AppendChar(rst[0]);
			bits = 0;
			bitCount = 0;
		}
	}
}
