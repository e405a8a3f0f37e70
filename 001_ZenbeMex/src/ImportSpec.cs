/*
 * Parses a comma-separated spec made of a GUID, a name, then one or more flag:value pairs that
 * become ImportEntry items in input order. Flags are matched by hash and then by exact text, and
 * the first letter of each value chooses how the rest is read. All parsing runs in the
 * constructor, so a malformed spec throws from new ImportSpec.
 */
using System;
using System.Collections.Generic;

internal sealed class ImportSpec
{
	private static readonly char[] Separators = new char[1] { ',' };

	private Guid recordId;

	private string recordName;

	private readonly List<ImportEntry> entries = new List<ImportEntry>();

	public Guid RecordId()
	{
		return recordId;
	}

	private void SetRecordId(Guid value)
	{
		recordId = value;
	}

	public string RecordName()
	{
		return recordName;
	}

	private void SetRecordName(string value)
	{
		recordName = value;
	}

	public ImportSpec(string text)
	{
		Parse(text);
	}

	public List<ImportEntry>.Enumerator GetEntries()
	{
		return entries.GetEnumerator();
	}

	private void Parse(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			throw new ArgumentNullException();
		}
		// Empty pieces are dropped, so "x,,y" gives two parts; requiring three means at least one
		// pair after the GUID and the name.
		string[] parts = text.Split(Separators, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length < 3)
		{
			throw new ArgumentException();
		}
		// new Guid throws FormatException when the first piece is not a GUID.
		SetRecordId(new Guid(parts[0]));
		SetRecordName(parts[1]);
		for (int i = 2; i < parts.Length; i++)
		{
			// A piece with no colon leaves pair with one element, so pair[1] throws; text after a
			// second colon is ignored.
			string[] pair = parts[i].Split(':');
			TaggedUnion2 flag = ParseFlag(pair[0]);
			TaggedUnion value = ParseValue(pair[1]);
			entries.Add(new ImportEntry(value, flag));
		}
	}

	/// <summary>
	/// The hash from FnvHasher narrows the case, and the exact string compare rejects other text
	/// with the same hash. Unknown text, collisions included, yields default(TaggedUnion2) rather
	/// than an error. Some names map to ImportFlagBits powers of two and others to ImportFlagByte
	/// values.
	/// </summary>
	private static TaggedUnion2 ParseFlag(string text)
	{
		switch (FnvHasher.ComputeFnvHash(text))
		{
		case 4228665076u:
			if (!(text == StringTable2.Lookup(-2076887426)))
			{
				return default(TaggedUnion2);
			}
			return new TaggedUnion2((ImportFlagBits)32768);
		case 4245442695u:
			if (!(text == StringTable2.Lookup(-2076896511)))
			{
				return default(TaggedUnion2);
			}
			return new TaggedUnion2((ImportFlagBits)16384);
		case 3876335077u:
			if (!(text == StringTable2.Lookup(-2076873746)))
			{
				return default(TaggedUnion2);
			}
			return new TaggedUnion2((ImportFlagBits)8192);
		case 3826002220u:
			if (!(text == StringTable2.Lookup(-2076887082)))
			{
				return default(TaggedUnion2);
			}
			return new TaggedUnion2((ImportFlagBits)4096);
		case 3919629460u:
			if (!(text == StringTable2.Lookup(-2076551479)))
			{
				return default(TaggedUnion2);
			}
			return new TaggedUnion2((ImportFlagByte)16);
		case 1538531746u:
			if (!(text == StringTable2.Lookup(-2076274872)))
			{
				return default(TaggedUnion2);
			}
			return new TaggedUnion2((ImportFlagBits)32);
		case 3936407079u:
			if (!(text == StringTable2.Lookup(-2076551458)))
			{
				return default(TaggedUnion2);
			}
			return new TaggedUnion2((ImportFlagByte)8);
		case 3633238164u:
			if (!(text == StringTable2.Lookup(-2076551543)))
			{
				return default(TaggedUnion2);
			}
			return new TaggedUnion2((ImportFlagBits)4);
		case 2191394620u:
			if (!(text == StringTable2.Lookup(-2076551583)))
			{
				return default(TaggedUnion2);
			}
			return new TaggedUnion2((ImportFlagBits)1);
		case 161830185u:
			if (!(text == StringTable2.Lookup(-2076551522)))
			{
				return default(TaggedUnion2);
			}
			return new TaggedUnion2((ImportFlagBits)2);
		case 482565057u:
			if (!(text == StringTable2.Lookup(-2076551548)))
			{
				return default(TaggedUnion2);
			}
			return new TaggedUnion2((ImportFlagBits)8);
		case 1288937191u:
			if (!(text == StringTable2.Lookup(-2076551566)))
			{
				return default(TaggedUnion2);
			}
			return new TaggedUnion2((ImportFlagBits)128);
		case 3555823768u:
			if (!(text == StringTable2.Lookup(-2076551498)))
			{
				return default(TaggedUnion2);
			}
			return new TaggedUnion2((ImportFlagByte)1);
		case 3572601387u:
			if (!(text == StringTable2.Lookup(-2076551518)))
			{
				return default(TaggedUnion2);
			}
			return new TaggedUnion2((ImportFlagByte)2);
		case 136254237u:
			if (!(text == StringTable2.Lookup(-2076551586)))
			{
				return default(TaggedUnion2);
			}
			return new TaggedUnion2((ImportFlagBits)512);
		case 3307549584u:
			if (!(text == StringTable2.Lookup(-2076551614)))
			{
				return default(TaggedUnion2);
			}
			return new TaggedUnion2((ImportFlagBits)64);
		case 1697318111u:
			if (!(text == StringTable2.Lookup(-2077014167)))
			{
				return default(TaggedUnion2);
			}
			return new TaggedUnion2((ImportFlagBits)16);
		case 3042631512u:
			if (!(text == StringTable2.Lookup(-2076551639)))
			{
				return default(TaggedUnion2);
			}
			return new TaggedUnion2((ImportFlagBits)256);
		case 2714341963u:
			if (!(text == StringTable2.Lookup(-2076437354)))
			{
				return default(TaggedUnion2);
			}
			return new TaggedUnion2((ImportFlagBits)2048);
		case 3243851171u:
			if (!(text == StringTable2.Lookup(-2076551446)))
			{
				return default(TaggedUnion2);
			}
			return new TaggedUnion2((ImportFlagByte)32);
		case 1481769964u:
			if (!(text == StringTable2.Lookup(-2076551484)))
			{
				return default(TaggedUnion2);
			}
			return new TaggedUnion2((ImportFlagByte)4);
		default:
			return default(TaggedUnion2);
		}
	}

	/// <summary>
	/// Null or empty text gives default(TaggedUnion), and a first letter other than a, b or h
	/// throws. For example, "a3" becomes IndexKind 3 and "b12" becomes SlotIndex 12.
	/// </summary>
	private static TaggedUnion ParseValue(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return default(TaggedUnion);
		}
		switch (text[0])
		{
		case 'a':
			return new TaggedUnion(ParseIndexKind(text));
		case 'b':
			return new TaggedUnion(ParseSlotIndex(text));
		case 'h':
		{
			ChannelId verticalAlignment = ParseAlignment(text, out var horizontalAlignment);
			return new TaggedUnion(verticalAlignment, horizontalAlignment);
		}
		default:
			throw new InvalidOperationException(StringTable2.Lookup(-2076554977));
		}
	}

	/// <summary>
	/// Everything after the first letter must parse as an integer or int.Parse throws, and the
	/// number is cast without a range check.
	/// </summary>
	private static IndexKind ParseIndexKind(string text)
	{
		int n = int.Parse(text.Substring(1));
		return (IndexKind)n;
	}

	private static SlotIndex ParseSlotIndex(string text)
	{
		int n = int.Parse(text.Substring(1));
		return (SlotIndex)n;
	}

	/// <summary>
	/// Reads the digit at index 1 as an offset from ChannelId.Baseline and the integer from index 3
	/// onward as a fill code, skipping index 2. Example: "h2x6" gives offset 2 and code 6, so fill
	/// is Justify and the result is Baseline + 2. Unlisted codes such as 5 or 7 leave fill as None,
	/// and text shorter than four characters makes Substring or int.Parse throw.
	/// </summary>
	private static ChannelId ParseAlignment(string text, out FillKind2 fill)
	{
		ChannelId baseValue = ChannelId.Baseline;
		int offset = int.Parse(text.Substring(1, 1));
		int code = int.Parse(text.Substring(3));
		fill = FillKind2.None;
		switch (code)
		{
		case 1:
			fill = FillKind2.Left;
			break;
		case 2:
			fill = FillKind2.Center;
			break;
		case 3:
			fill = FillKind2.Right;
			break;
		case 4:
			fill = FillKind2.Distribute;
			break;
		case 6:
			fill = FillKind2.Justify;
			break;
		case 8:
			fill = FillKind2.ThaiDistributed;
			break;
		case 9:
			fill = FillKind2.KashidaLow;
			break;
		case 12:
			fill = FillKind2.KashidaHigh;
			break;
		}
		return (ChannelId)((int)baseValue + offset);
	}
}
