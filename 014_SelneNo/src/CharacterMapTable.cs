/// <summary>
/// Reads a record holding a first character code and a run of 16-bit glyph indices. GetCharWidth
/// looks characters up in that run, and CreateHandler turns each nonzero entry into glyph metrics.
/// </summary>
internal sealed class CharacterMapTable : CodecSettings
{
	private ushort[] glyphIndices;

	private uint firstCode;

	private uint entryCount;

	[PortingHint(true)]
	internal override void ProcessRecord(BigEndianReader4 reader)
	{
		uint length = reader.bskb();
		reader.bskb();
		firstCode = reader.bskb();
		entryCount = reader.bskb();
		// The count may be at most half the declared length, so a length of 20 allows up to 10
		// entries.
		if (entryCount > length / 2)
		{
			throw new System.IO.InvalidDataException();
		}
		glyphIndices = new ushort[entryCount];
		for (int i = 0; i < entryCount; i++)
		{
			glyphIndices[i] = reader.bskd();
		}
		base.ProcessRecord(reader);
	}

	public override int GetCharWidth(char c)
	{
		// Only codes in [firstCode, firstCode + entryCount) are mapped. For example, first code 32
		// with 3 entries covers 32 to 34, and any other code gives 0.
		if (c < firstCode || c >= firstCode + entryCount)
		{
			return 0;
		}
		return glyphIndices[c - firstCode];
	}

	internal override GlyphTable CreateHandler(EntryTable2 entries)
	{
		GlyphTable glyphTable = new GlyphTable(((RecordTable2)GetOwner()).HasRecords());
		// The bound includes firstCode + entryCount, which maps to 0 and is skipped, and it stops
		// at char.MaxValue.
		for (uint code = firstCode; code <= firstCode + entryCount && code <= char.MaxValue; code++)
		{
			char c = (char)code;
			int glyphIndex = GetCharWidth(c);
			if (glyphIndex == 0)
			{
				continue;
			}
			CodePair pair = entries.GetEntry(glyphIndex);
			GlyphMetrics2 value = new GlyphMetrics2(c, glyphIndex, pair.albf, pair.albg);
			glyphTable.Add(value);
			if (value.OldGlyphIndex == 0)
			{
				glyphTable.MissingGlyph = value;
			}
		}
		return glyphTable;
	}
}
