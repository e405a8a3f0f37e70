/*
 * Parses tagged binary blocks: the first four bytes of each block, read big-endian, decide which
 * subclass ReadBlock builds, and that value is also kept as secondaryTypeTag. The static
 * constructor builds every tag constant once from string-table entries through TagFromString, so
 * the constants compare directly with values read from the data. NameOfPrimaryTag and
 * NameOfSecondaryTag map tag values back to table strings for ToString, and fall back to a default
 * entry for unknown values. A block keeps a reference to the caller's byte array plus an offset
 * and length, not a copy.
 */
using System;
using System.Text;

internal abstract class BlockBase
{
	private static readonly int primaryTag1;

	private static readonly int primaryTag2;

	private static readonly int primaryTag3;

	private static readonly int primaryTag4;

	private static readonly int primaryTag5;

	private static readonly int primaryTag6;

	private static readonly int primaryTag7;

	private static readonly int primaryTag8;

	private static readonly int primaryTag9;

	private static readonly int primaryTag10;

	private static readonly int primaryTag11;

	private static readonly int primaryTag12;

	private static readonly int primaryTag13;

	private static readonly int primaryTag14;

	private static readonly int secondaryTag1;

	private static readonly int secondaryTag2;

	private static readonly int secondaryTag3;

	private static readonly int secondaryTag4;

	private static readonly int secondaryTag5;

	private static readonly int secondaryTag6;

	private static readonly int secondaryTag7;

	private static readonly int secondaryTag8;

	private static readonly int secondaryTag9;

	private static readonly int secondaryTag10;

	public int typeTag;

	public int secondaryTypeTag;

	public byte[] data;

	public int offset;

	public int length;

	/// <summary>
	/// Every constant comes from TagFromString; secondaryTag1 and primaryTag2 are built from the
	/// same table entry, so they hold the same value.
	/// </summary>
	static BlockBase()
	{
		primaryTag1 = TagFromString(StringTable.cgza(1247433684));
		primaryTag2 = TagFromString(StringTable.cgza(1247600209));
		primaryTag3 = TagFromString(StringTable.cgza(1247433665));
		primaryTag4 = TagFromString(StringTable.cgza(1247160400));
		primaryTag5 = TagFromString(StringTable.cgza(1247435798));
		primaryTag6 = TagFromString(StringTable.cgza(1247435779));
		primaryTag7 = TagFromString(StringTable.cgza(1247433720));
		primaryTag8 = TagFromString(StringTable.cgza(1247434027));
		primaryTag9 = TagFromString(StringTable.cgza(1247433717));
		primaryTag10 = TagFromString(StringTable.cgza(1247433698));
		primaryTag11 = TagFromString(StringTable.cgza(1247433695));
		primaryTag12 = TagFromString(StringTable.cgza(1247435801));
		primaryTag13 = TagFromString(StringTable.cgza(1247434016));
		primaryTag14 = TagFromString(StringTable.cgza(1247434013));
		secondaryTag1 = TagFromString(StringTable.cgza(1247600209));
		secondaryTag2 = TagFromString(StringTable.cgza(1247207609));
		secondaryTag3 = TagFromString(StringTable.cgza(1247433994));
		secondaryTag4 = TagFromString(StringTable.cgza(1247433991));
		secondaryTag5 = TagFromString(StringTable.cgza(1247435820));
		secondaryTag6 = TagFromString(StringTable.cgza(1247433980));
		secondaryTag7 = TagFromString(StringTable.cgza(1247433961));
		secondaryTag8 = TagFromString(StringTable.cgza(1247433958));
		secondaryTag9 = TagFromString(StringTable.cgza(1247649339));
		secondaryTag10 = TagFromString(StringTable.cgza(1247083293));
	}

	/// <summary>
	/// tag is stored unchanged as typeTag, while the secondary tag is read from the data at start;
	/// the array itself is stored by reference, and offset and length are not checked here.
	/// </summary>
	protected internal BlockBase(int tag, byte[] bytes, int start, int size)
	{
		typeTag = tag;
		data = bytes;
		offset = start;
		length = size;
		secondaryTypeTag = BinaryStructure.ReadBigEndianInt32(bytes, start);
	}

	/// <summary>
	/// Linear chain of equality tests where the first equal constant wins; any value that matches
	/// no constant gets a default table entry.
	/// </summary>
	public static string NameOfSecondaryTag(int tag)
	{
		if (tag == secondaryTag1)
		{
			return StringTable.cgza(1247600209);
		}
		if (tag == secondaryTag2)
		{
			return StringTable.cgza(1247600209);
		}
		if (tag == secondaryTag3)
		{
			return StringTable.cgza(1247433994);
		}
		if (tag == secondaryTag4)
		{
			return StringTable.cgza(1247433991);
		}
		if (tag == secondaryTag5)
		{
			return StringTable.cgza(1247435820);
		}
		if (tag == secondaryTag6)
		{
			return StringTable.cgza(1247433980);
		}
		if (tag == secondaryTag7)
		{
			return StringTable.cgza(1247433961);
		}
		if (tag == secondaryTag8)
		{
			return StringTable.cgza(1247433958);
		}
		if (tag == secondaryTag9)
		{
			return StringTable.cgza(1247649339);
		}
		if (tag == secondaryTag10)
		{
			return StringTable.cgza(1247083293);
		}
		return StringTable.cgza(1247433939);
	}

	/// <summary>
	/// Same linear lookup for the primary tags, with a default entry of its own.
	/// </summary>
	public static string NameOfPrimaryTag(int tag)
	{
		if (tag == primaryTag1)
		{
			return StringTable.cgza(1247433684);
		}
		if (tag == primaryTag2)
		{
			return StringTable.cgza(1247600209);
		}
		if (tag == primaryTag3)
		{
			return StringTable.cgza(1247433665);
		}
		if (tag == primaryTag4)
		{
			return StringTable.cgza(1247160400);
		}
		if (tag == primaryTag5)
		{
			return StringTable.cgza(1247435798);
		}
		if (tag == primaryTag6)
		{
			return StringTable.cgza(1247435779);
		}
		if (tag == primaryTag7)
		{
			return StringTable.cgza(1247433720);
		}
		if (tag == primaryTag9)
		{
			return StringTable.cgza(1247433717);
		}
		if (tag == primaryTag10)
		{
			return StringTable.cgza(1247433698);
		}
		if (tag == primaryTag11)
		{
			return StringTable.cgza(1247433695);
		}
		if (tag == primaryTag12)
		{
			return StringTable.cgza(1247435801);
		}
		if (tag == primaryTag13)
		{
			return StringTable.cgza(1247434016);
		}
		if (tag == primaryTag14)
		{
			return StringTable.cgza(1247434013);
		}
		return StringTable.cgza(1247433920);
	}

	/// <summary>
	/// Dispatches on the big-endian value at start and passes all four arguments unchanged to the
	/// chosen constructor; the tests run in the order written, so if two constants were equal the
	/// earlier branch would win.
	/// </summary>
	public static BlockBase ReadBlock(int tag, byte[] bytes, int start, int size)
	{
		int blockTag = BinaryStructure.ReadBigEndianInt32(bytes, start);
		if (blockTag == secondaryTag1)
		{
			return new ChunkRecord(tag, bytes, start, size);
		}
		if (blockTag == secondaryTag2)
		{
			return new LabelRecord(tag, bytes, start, size);
		}
		if (blockTag == secondaryTag5)
		{
			return new DataValue2(tag, bytes, start, size);
		}
		if (blockTag == secondaryTag6)
		{
			return new emt(tag, bytes, start, size);
		}
		if (blockTag == secondaryTag3)
		{
			return new ArrayShape(tag, bytes, start, size);
		}
		if (blockTag == secondaryTag4)
		{
			return new iuf(tag, bytes, start, size);
		}
		if (blockTag == secondaryTag7)
		{
			return new fku(tag, bytes, start, size);
		}
		if (blockTag == secondaryTag8)
		{
			return new tqe(tag, bytes, start, size);
		}
		if (blockTag == secondaryTag9)
		{
			return new hxy(tag, bytes, start, size);
		}
		if (blockTag == secondaryTag10)
		{
			return new mhz(tag, bytes, start, size);
		}
		// The message for an unknown tag contains its bytes in BitConverter's machine order,
		// decoded as UTF-8, followed by the numeric value.
		byte[] tagBytes = BitConverter.GetBytes(blockTag);
		throw new ArgumentException(StringTable.cgza(1247433896) + Encoding.UTF8.GetString(tagBytes, 0, tagBytes.Length) + StringTable.cgza(1247083904) + blockTag + StringTable.cgza(1247083896));
	}

	/// <summary>
	/// Joins the primary name, a separator string from the table, and the secondary name.
	/// </summary>
	public override string ToString()
	{
		return NameOfPrimaryTag(typeTag) + StringTable.cgza(1247032332) + NameOfSecondaryTag(secondaryTypeTag);
	}

	/// <summary>
	/// Reverses the UTF-8 bytes before BitConverter.ToInt32 so that on a little-endian machine the
	/// result equals a big-endian read of the text. For example, "abcd" (61 62 63 64) reversed is
	/// 64 63 62 61, which ToInt32 reads as 0x61626364. For a longer name only its last four bytes
	/// count, and a name shorter than four bytes makes ToInt32 throw.
	/// </summary>
	private static int TagFromString(string name)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(name);
		Array.Reverse(bytes);
		return BitConverter.ToInt32(bytes, 0);
	}
}
