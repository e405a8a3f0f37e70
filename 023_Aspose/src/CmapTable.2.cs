/*
 * Builds a key-to-glyph map. The constructor registers two reader callbacks with the base class:
 * one reads a run of consecutive codes, the other reads groups of code ranges. Lookups and
 * enumeration go to the inherited ddh dictionary.
 */
using System.Collections.Generic;

sealed class CmapTable : CharacterMapBase
{
	internal CmapTable(long offset, long length)
		: base(offset, length)
	{
		d(new CharacterMapBase.ahi(ReadTrimmedTable));
		d(new CharacterMapBase.c(ReadSegmentedGroups));
	}

	public int Length()
	{
		return ddi;
	}

	protected override string TableName
	{
		get { return ResourceStrings.GetString(-1405648336); }
	}

	public bool ContainsKey(AccessFlag key)
	{
		return ddh.ContainsKey(key);
	}

	public bool ContainsValue(ushort glyph)
	{
		return ddh.ContainsValue(glyph);
	}

	public int GetGlyphIndex(AccessFlag key)
	{
		// A base result of -1 is returned as glyph 0.
		int glyph = base.d(key);

		if (glyph != -1)
		{
			return glyph;
		}

		return 0;
	}

	public IEnumerable<AccessFlag> GetKeys()
	{
		return ddh.Keys;
	}

	public IEnumerable<int> GetValues()
	{
		return ddh.Values;
	}

	void ReadTrimmedTable(RecordWriter6 reader)
	{
		ushort firstCode = reader.jpb();
		int count = reader.jpb();

		for (int j = 0; j < count; j++)
		{
			// Codes run on from firstCode and wrap past 65535: firstCode 65 with count 3 gives 65,
			// 66, 67.
			ushort code = (ushort)(firstCode + j);
			int glyph = reader.jpb();

			this.d(new ValueWrapper(code), glyph);
		}
	}

	void ReadSegmentedGroups(RecordWriter6 reader)
	{
		int count = reader.jpb();

		for (int j = 0; j < count; j++)
		{
			ushort startGlyphID_ = reader.jpb();
			ushort endGlyphID = reader.jpb();
			int glyph = reader.jpb();

			// The end is inclusive, and every code in the range gets the same glyph: start 10, end
			// 12, glyph 5 adds three entries mapped to 5.
			for (int code = startGlyphID_; code < endGlyphID + 1; code++)
			{
				this.d(new ValueWrapper(code), glyph);
			}
		}
	}
}
