/*
 * Reads one glyph pair-adjustment subtable, whose value records carry placement, advance and
 * device-table fields, into a kerning table keyed by first glyph. Parse seeks to the subtable and
 * reads its header and coverage. It then either walks per-glyph pair sets (format 1) or crosses
 * two class definitions (any other format), reading two value records per pair through
 * ReadValueRecord, which follows device-table offsets through ReadDeviceTable. Every seek is
 * relative to baseOffset plus the first entry of tableOffsets. The stream position captured at
 * construction is restored when Parse ends.
 */
using System;
using System.Collections.Generic;

internal sealed class KerningReader
{
	private DataReader reader;

	private long baseOffset;

	/// <summary>
	/// Stream position at construction; Parse seeks back to it so callers find the reader where
	/// they left it.
	/// </summary>
	private long startPosition;

	/// <summary>
	/// Only the first element is used, as the subtable start for every seek.
	/// </summary>
	private List<long> tableOffsets;

	/// <summary>
	/// Filled by Parse; GetKerningTable returns this same instance, which is empty until Parse
	/// runs.
	/// </summary>
	private ag kerningTable = new ag();

	public KerningReader(DataReader reader, long baseOffset, long tableOffset)
	{
		this.reader = reader;
		this.startPosition = this.reader.d().Position;
		this.baseOffset = baseOffset;
		List<long> offsets = new List<long>();
		offsets.Add(tableOffset);
		this.tableOffsets = offsets;
	}

	public KerningReader(DataReader reader, long baseOffset, List<long> tableOffsets)
	{
		this.reader = reader;
		this.startPosition = this.reader.d().Position;
		this.baseOffset = baseOffset;
		this.tableOffsets = tableOffsets;
	}

	public ag GetKerningTable()
	{
		return this.kerningTable;
	}

	/// <summary>
	/// Reads only the fields whose flags are set, in flag order, so a zero format reads nothing and
	/// yields an empty record; each value flag consumes one short via iab, and each device flag one
	/// offset.
	/// </summary>
	private GlyphIndexTables ReadValueRecord(og format)
	{
		GlyphIndexTables tables = new GlyphIndexTables();
		if ((format & og.XPlacement) != 0)
		{
			tables.SetGlyphCount((int)this.reader.iab());
		}
		if ((format & og.YPlacement) != 0)
		{
			tables.SetCidCount((int)this.reader.iab());
		}
		if ((format & og.XAdvance) != 0)
		{
			tables.SetRangeCount((int)this.reader.iab());
		}
		if ((format & og.YAdvance) != 0)
		{
			tables.SetGroupCount((int)this.reader.iab());
		}
		if ((format & og.XPlacementDevice) != 0)
		{
			tables.SetGlyphMap(this.ReadDeviceTable());
		}
		if ((format & og.YPlacementDevice) != 0)
		{
			tables.SetCidMap(this.ReadDeviceTable());
		}
		if ((format & og.XAdvanceDevice) != 0)
		{
			tables.SetRangeMap(this.ReadDeviceTable());
		}
		if ((format & og.YAdvanceDevice) != 0)
		{
			tables.SetGroupMap(this.ReadDeviceTable());
		}
		return tables;
	}

	/// <summary>
	/// Returns null when the offset is zero or the delta format is not one of the three packed
	/// formats; otherwise maps each size from startSize to endSize to its delta.
	/// </summary>
	private Dictionary<uint, int> ReadDeviceTable()
	{
		Dictionary<uint, int> deltas = null;
		long offset = this.reader.iac();
		if (offset == 0)
		{
			return deltas;
		}
		long position = this.reader.d().Position;
		// Device offsets count from the subtable start, not from the value record.
		this.reader.d().Position = this.baseOffset + this.tableOffsets[0] + offset;
		uint startSize = this.reader.iac();
		uint endSize = this.reader.iac();
		gg deltaFormat = (gg)this.reader.iac();
		if (deltaFormat == gg.Local2BitDeltas || deltaFormat == gg.Local4BitDeltas || deltaFormat == gg.Local8BitDeltas)
		{
			deltas = new Dictionary<uint, int>();
			// With a format value of 2, bits is 4, four deltas fit in a 16-bit word and mask is
			// 15; a word 0x12F0 covering sizes 9 to 12 yields 1, 2, -1 and 0.
			int bits = (int)Math.Pow(2, (int)deltaFormat);
			int valuesPerWord = 16 / bits;
			int mask = (int)(Math.Pow(2, bits) - 1);
			uint size = startSize;
			do
			{
				uint word = this.reader.iac();
				// The count check stops inside a word once endSize - startSize + 1 deltas are
				// stored, so the leftover bits of the last word are ignored.
				for (int i = 0; i < valuesPerWord && deltas.Count <= (long)(endSize - startSize); i++)
				{
					// Values are taken from the high bits first and sign-extended.
					int delta = (int)((word >> (16 - bits * (i + 1))) & mask);
					if (delta > (mask >> 1))
					{
						delta -= mask + 1;
					}
					deltas.Add(size++, delta);
				}
			}
			while (size <= endSize);
		}
		// Restores the position so the caller continues reading the value record after the offset.
		this.reader.d().Position = position;
		return deltas;
	}

	public void Parse()
	{
		// Header order: format, coverage offset, then the two value formats, each cut to its low
		// byte.
		this.reader.d().Position = this.baseOffset + this.tableOffsets[0];
		short format = this.reader.iab();
		long coverageOffset = this.reader.iac();
		og firstFormat = (og)(byte)this.reader.iab();
		og secondFormat = (og)(byte)this.reader.iab();
		ug coverage = new ug(this.reader, this.baseOffset + this.tableOffsets[0] + coverageOffset);
		coverage.nkf();
		// Coverage entry i supplies the first glyph for pair set i.
		if (format == 1)
		{
			int pairSetCount = this.reader.iab();
			for (uint i = 0; i < pairSetCount; i++)
			{
				long pairSetOffset = this.reader.iac();
				// Saving and restoring the position lets the next pair-set offset be read from the
				// header array after the jump.
				long position = this.reader.d().Position;
				this.reader.d().Position = this.baseOffset + this.tableOffsets[0] + pairSetOffset;
				uint pairCount = this.reader.iac();
				for (uint j = 0; j < pairCount; j++)
				{
					ushort secondGlyph = this.reader.iac();
					GlyphIndexTables first = this.ReadValueRecord(firstFormat);
					GlyphIndexTables second = this.ReadValueRecord(secondFormat);
					Hg pair = new Hg(secondGlyph, first, second);
					this.kerningTable.d(coverage.d()[(int)i], pair);
				}
				this.reader.d().Position = position;
			}
		}
		else
		{
			long firstClassOffset = this.reader.iac();
			Og firstClasses = new Og(this.reader, this.baseOffset + this.tableOffsets[0] + firstClassOffset);
			firstClasses.jgr();
			long secondClassOffset = this.reader.iac();
			Og secondClasses = new Og(this.reader, this.baseOffset + this.tableOffsets[0] + secondClassOffset);
			secondClasses.jgr();
			uint firstClassCount = this.reader.iac();
			uint secondClassCount = this.reader.iac();
			for (uint k = 0; k < firstClassCount; k++)
			{
				for (uint l = 0; l < secondClassCount; l++)
				{
					GlyphIndexTables first = this.ReadValueRecord(firstFormat);
					GlyphIndexTables second = this.ReadValueRecord(secondFormat);
					// Class pairs whose two records are both empty add nothing; otherwise every
					// glyph of class k pairs with every glyph of class l, so 3 and 2 glyphs add 6
					// entries.
					if (!first.IsEmpty() || !second.IsEmpty())
					{
						for (int m = 0; m < firstClasses.d()[(int)k].Count; m++)
						{
							for (int n = 0; n < secondClasses.d()[(int)l].Count; n++)
							{
								Hg pair = new Hg(secondClasses.d()[(int)l][n], first, second);
								this.kerningTable.d(firstClasses.d()[(int)k][m], pair);
							}
						}
					}
				}
			}
		}
		// Returns the stream to where it was when this reader was built.
		this.reader.d().Position = this.startPosition;
	}
}
