/*
 * Parses a binary header from a StreamCursor in up to three steps: a short prefix holding kind,
 * size and structure, a tagged header block, and, when flag bit 0x40 is set, a tagged list of ayr
 * entries. Offsets are stored relative to the header and become absolute when baseOffset is added,
 * while negative values are returned as -1 to mark them absent. The text and index getters search
 * the entries by jyv type. They return empty text or -1 when entries were not read or when no
 * entry matches.
 */
using System.Collections.Generic;
using System.Text;

internal sealed class DocumentHeaderReader
{
	private nlm kind;

	private int size;

	private gnv structure;

	private Encoding encoding;

	private int sectorSize;

	private int firstSector;

	private int miniStreamSize;

	private uint checksum;

	private readonly int baseOffset;

	private int tableStart;

	/// <summary>
	/// Set from bit 0x40 of the header flags; while it is false, entries stays null and every entry
	/// getter returns its empty result.
	/// </summary>
	private bool hasEntries;

	private int dataStart;

	private int extraOffset1;

	private int extraOffset2;

	private int extraOffset3;

	private ayr[] entries;

	public DocumentHeaderReader(StreamCursor cursor, int baseOffset)
	{
		ReadPrefix(cursor);
		ReadHeader(cursor);
		if (hasEntries)
		{
			ReadEntries(cursor);
		}
		this.baseOffset = baseOffset;
	}

	/// <summary>
	/// Adds offset to the absolute position of the first sector, or returns -1 when the first
	/// sector is negative; e.g. baseOffset 100, firstSector 20 and offset 5 give 125.
	/// </summary>
	public int ComputeOffset(int offset)
	{
		int start = ToAbsoluteOffset(GetFirstSector());
		if (start < 0)
		{
			return -1;
		}
		return start + offset;
	}

	public string GetSummaryText(Encoding textEncoding)
	{
		if (entries == null)
		{
			return string.Empty;
		}
		// Only the first entry of type 100 is used, even if several exist.
		ayr entry = FindEntry((jyv)100);
		if (entry == null)
		{
			return string.Empty;
		}
		return entry.agte(textEncoding);
	}

	public string GetCommentsText(Encoding textEncoding)
	{
		if (entries == null)
		{
			return string.Empty;
		}
		// Joins the text of every entry of type 105 in stored order with '\n' between them; no
		// match gives an empty string.
		StringBuilder stringBuilder = new StringBuilder();
		ayr[] array = entries;
		foreach (ayr entry in array)
		{
			if (entry.agte((jyv)105))
			{
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append('\n');
				}
				stringBuilder.Append(entry.agte(textEncoding));
			}
		}
		return stringBuilder.ToString();
	}

	public int GetPrimaryIndex()
	{
		if (entries == null)
		{
			return -1;
		}
		ayr entry = FindEntry((jyv)121);
		if (entry == null)
		{
			return -1;
		}
		int value = entry.agte();
		if (value < 0)
		{
			return -1;
		}
		// The stored value is one-based, so a stored 3 yields 2; a stored 0 yields -1, the same as
		// a missing entry.
		return value - 1;
	}

	public int GetSecondaryIndex()
	{
		if (entries == null)
		{
			return -1;
		}
		ayr entry = FindEntry((jyv)201);
		if (entry == null)
		{
			return -1;
		}
		int value = entry.agte();
		if (value < 0)
		{
			return -1;
		}
		// Unlike GetPrimaryIndex, the value is returned as stored, with nothing subtracted.
		return value;
	}

	public nlm GetKind()
	{
		return kind;
	}

	private void SetKind(nlm value)
	{
		kind = value;
	}

	public int GetSize()
	{
		return size;
	}

	private void SetSize(int value)
	{
		size = value;
	}

	public gnv GetStructure()
	{
		return structure;
	}

	private void SetStructure(gnv value)
	{
		structure = value;
	}

	public Encoding GetEncoding()
	{
		return encoding;
	}

	private void SetEncoding(Encoding value)
	{
		encoding = value;
	}

	public int GetSectorSize()
	{
		return sectorSize;
	}

	private void SetSectorSize(int value)
	{
		sectorSize = value;
	}

	public int GetFirstSector()
	{
		return firstSector;
	}

	private void SetFirstSector(int value)
	{
		firstSector = value;
	}

	public int GetTableStart()
	{
		return ToAbsoluteOffset(tableStart);
	}

	public int GetMiniStreamSize()
	{
		return miniStreamSize;
	}

	private void SetMiniStreamSize(int value)
	{
		miniStreamSize = value;
	}

	public int GetDataStart()
	{
		return ToAbsoluteOffset(dataStart);
	}

	public uint GetChecksum()
	{
		return checksum;
	}

	private void SetChecksum(uint value)
	{
		checksum = value;
	}

	public int GetExtraOffset1()
	{
		return ToAbsoluteOffset(extraOffset1);
	}

	public int GetExtraOffset2()
	{
		return ToAbsoluteOffset(extraOffset2);
	}

	public int GetExtraOffset3()
	{
		return ToAbsoluteOffset(extraOffset3);
	}

	public int GetEndOffset()
	{
		return baseOffset + 1;
	}

	/// <summary>
	/// Negative relative offsets mark absent fields and are returned as -1 rather than shifted;
	/// e.g. baseOffset 100 and offset 40 give 140.
	/// </summary>
	private int ToAbsoluteOffset(int offset)
	{
		if (offset < 0)
		{
			return -1;
		}
		return baseOffset + offset;
	}

	/// <summary>
	/// Reads kind, size and structure in that order, with fixed bjla calls between them; this order
	/// fixes the byte layout the header must have.
	/// </summary>
	private void ReadPrefix(StreamCursor cursor)
	{
		SetKind((nlm)(int)cursor.emrf());
		cursor.bjla(6);
		SetSize((int)cursor.emrf());
		cursor.bjla(2);
		SetStructure((gnv)(int)cursor.emrf());
		cursor.bjla(2);
	}

	private void ReadHeader(StreamCursor cursor)
	{
		// The header start is saved so that fields at fixed distances (224 and 228) and the final
		// jump to start + headerLength can be found however much has been read in between.
		long start = ((BinaryInput)cursor).fkqg.Position;
		cursor.bjla(1297039945u);
		long headerLength = cursor.emrd();
		cursor.bjla(4);
		int codePage = cursor.bjla();
		// The code page read from the header selects the Encoding; Encoding.GetEncoding throws for
		// a code page that is not available.
		SetEncoding(Encoding.GetEncoding(codePage));
		cursor.bjla(72);
		SetSectorSize(cursor.bjla());
		SetFirstSector(cursor.bjlb());
		tableStart = cursor.bjlb();
		SetMiniStreamSize(cursor.bjla());
		cursor.bjla(8);
		uint flags = cursor.emrd();
		hasEntries = (flags & 0x40) != 0;
		cursor.bjla(60);
		dataStart = cursor.bjlb();
		// The checksum at start + 224 is read only when the header is at least 228 bytes long, so
		// all four of its bytes fit; a shorter header gets 0.
		if (headerLength >= 228)
		{
			((BinaryInput)cursor).fkqg.Position = start + 224;
			SetChecksum(cursor.emrd());
		}
		else
		{
			SetChecksum(0u);
		}
		// The three offsets stored from start + 228 need a header of at least 240 bytes; otherwise
		// they are -1, which ToAbsoluteOffset keeps as absent. Both branches then continue from
		// start + headerLength.
		if (headerLength >= 240)
		{
			((BinaryInput)cursor).fkqg.Position = start + 228;
			extraOffset1 = cursor.bjlb();
			extraOffset2 = cursor.bjlb();
			extraOffset3 = cursor.bjlb();
		}
		else
		{
			extraOffset1 = -1;
			extraOffset2 = -1;
			extraOffset3 = -1;
		}
		((BinaryInput)cursor).fkqg.Position = start + headerLength;
	}

	/// <summary>
	/// Each ayr reads itself from the cursor in sequence, so entries must be read in order, and the
	/// count comes from the stream.
	/// </summary>
	private void ReadEntries(StreamCursor cursor)
	{
		cursor.bjla(1163416648u);
		cursor.bjla(4);
		int count = cursor.bjla();
		List<ayr> list = new List<ayr>();
		for (int i = 0; i < count; i++)
		{
			ayr entry = new ayr(cursor);
			list.Add(entry);
		}
		entries = list.ToArray();
	}

	/// <summary>
	/// Returns the first match in stored order, or null. Callers check entries for null first,
	/// because a foreach over a null array would throw.
	/// </summary>
	private ayr FindEntry(jyv type)
	{
		ayr[] array = entries;
		foreach (ayr entry in array)
		{
			if (entry.agte(type))
			{
				return entry;
			}
		}
		return null;
	}
}
