/*
 * Character map whose glyph ids cover one run of consecutive codes starting at firstCode. Codes
 * outside the run map to glyph 0.
 */
using System.Collections.Generic;

internal sealed class GlyphCoverageTable : CharacterMap
{
	private ushort firstCode;
	private ushort entryCount;
	private ushort[] glyphIds;

	internal GlyphCoverageTable(ResourceBlockStore store) : base((ushort)3, (ushort)1, store)
	{
	}

	internal GlyphCoverageTable(ushort platformId, ushort encodingId, ResourceBlockStore store) : base(platformId, encodingId, store)
	{
	}

	internal override void ReadTable(BigEndianReader2 reader)
	{
		// The first two fields are read and discarded before firstCode and the count.
		reader.ReadUInt16Raw();
		reader.ReadUInt16Raw();
		firstCode = reader.ReadUInt16Raw();
		entryCount = reader.ReadUInt16Raw();
		glyphIds = new ushort[entryCount];
		for (int i = 0; i < entryCount; i++)
		{
			glyphIds[i] = reader.ReadUInt16Raw();
		}
		base.ReadTable(reader);
	}

	public override uint LookupGlyph(uint code)
	{
		// Example: firstCode 32 with 3 entries accepts 32 to 34, so code 33 returns glyphIds[1].
		if (code < firstCode || (long)code >= firstCode + entryCount)
		{
			return 0u;
		}
		return glyphIds[(int)code - firstCode];
	}

	public override List<uint> CoveredGlyphs()
	{
		// Returns the codes in the run, not their glyph ids.
		List<uint> codes = new List<uint>();
		uint end = (uint)(firstCode + entryCount);
		for (uint code = firstCode; code < end; code++)
		{
			codes.Add(code);
		}
		return codes;
	}
}
