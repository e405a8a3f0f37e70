/// <summary>
/// Holds one record read from binary input: a four-character tag, an offset, a start value, an end
/// value and flags. HasDifferentRange reports whether the start and end values differ.
/// </summary>
internal sealed class FourCcRecord
{
	internal FourCcRecord(string tag, uint offset, uint startValue, uint endValue, uint flags)
	{
		this.tag = tag;
		this.offset = offset;
		this.startValue = startValue;
		this.endValue = endValue;
		this.flags = flags;
	}

	internal static FourCcRecord ReadRecord(BinaryInput input)
	{
		// C# evaluates arguments left to right, so the five emrd reads land in tag, offset, start,
		// end and flags in that order.
		return new FourCcRecord(FourCcRecord.TagFromUInt32(input.emrd()), input.emrd(), input.emrd(), input.emrd(), input.emrd());
	}

	internal string GetTag()
	{
		return this.tag;
	}

	internal uint GetOffset()
	{
		return this.offset;
	}

	internal uint GetStartValue()
	{
		return this.startValue;
	}

	internal uint GetEndValue()
	{
		return this.endValue;
	}

	internal bool HasDifferentRange()
	{
		return this.GetStartValue() != this.GetEndValue();
	}

	internal uint GetFlags()
	{
		return this.flags;
	}

	private static string TagFromUInt32(uint value)
	{
		char[] array = new char[4];
		// Fills from the last character backwards, so the most significant byte comes first; e.g.
		// 0x41424344 gives the characters with codes 0x41, 0x42, 0x43, 0x44.
		for (int i = 3; i >= 0; i--)
		{
			array[i] = (char)(value & byte.MaxValue);
			value >>= 8;
		}
		return new string(array);
	}

	private readonly string tag;

	private readonly uint offset;

	private readonly uint startValue;

	private readonly uint endValue;

	private readonly uint flags;
}
