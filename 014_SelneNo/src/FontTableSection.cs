/*
 * A record deriving from NamedRecord that holds a header, a first and last glyph, two LookupTable3
 * ranges, a data length, flags and a glyph list. Each value is read through a getter, and
 * GetGlyphs returns a fresh array copy so callers cannot change the list.
 */
using System.Collections.Generic;

internal sealed class FontTableSection : NamedRecord
{
	private IndexTable3 header;

	private ushort firstGlyph;

	private ushort lastGlyph;

	private LookupTable3 offsetRange;

	private LookupTable3 checksumRange;

	private int dataLength;

	private int flags;

	private List<ItemListWrapper> glyphs = new List<ItemListWrapper>();

	/// <summary>
	/// Both lengths are forwarded to NamedRecord unchanged.
	/// </summary>
	internal FontTableSection(long standardRecordLength, int contentLength)
		: base(standardRecordLength, contentLength)
	{
	}

	public IndexTable3 GetHeader()
	{
		return header;
	}

	public ushort GetFirstGlyph()
	{
		return firstGlyph;
	}

	public ushort GetLastGlyph()
	{
		return lastGlyph;
	}

	public LookupTable3 GetOffsetRange()
	{
		return offsetRange;
	}

	public LookupTable3 GetChecksumRange()
	{
		return checksumRange;
	}

	public int GetDataLength()
	{
		return dataLength;
	}

	public int GetFlags()
	{
		return flags;
	}

	public ItemListWrapper[] GetGlyphs()
	{
		return glyphs.ToArray();
	}

	/// <summary>
	/// Returns the fixed string that StringDecoder yields for this key.
	/// </summary>
	internal override string __nd0c16804cceaaf90fd091a74()
	{
		return StringDecoder.DecodeString(312506574);
	}
}
