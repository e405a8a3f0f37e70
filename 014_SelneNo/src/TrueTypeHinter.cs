/*
 * Builds a new TrueType font from awil, keeping either a given set of glyph ids or the whole font.
 * HintFontSubset wraps awil as a TTF copy, applies metrics and creates indexMapper.
 * ApplyHintProgram and ApplyGlyphSetup then read indexMapper to import glyphs and remap
 * BlockDirectory entries. Finally nine tables are copied from source to target, the glyph count is
 * written, and a header flag bit is set.
 */
using System;
using System.Collections.Generic;

internal class TrueTypeHinter : FontBuilderBase
{
	protected bool usedSelectionPath;

	protected ObjectIndexMapper indexMapper;

	public TrueTypeHinter(DocumentBase document)
		: base(document)
	{
		if (!(awil is TrueTypeFont))
		{
			throw new GlyphException(StringTable.GetString(1522868968));
		}
	}

	public override TrueTypeFont Build()
	{
		return HintFontSubset(null);
	}

	public TrueTypeFont HintFontSubset(ICollection<uint> glyphIds)
	{
		TrueTypeFont source = awil as TrueTypeFont;
		TrueTypeFont target = (TrueTypeFont)DocumentBase.CreateWrapping(FontFormat.TTF, awil, new FlagHolder3(true));
		// Raises the value read by cmmg to 255 when it is lower; values of 255 or more stay as
		// they are.
		if (target.GetTableDirectory().cgyw().cmmg() < 255)
		{
			target.GetTableDirectory().cgyw().cmmh(255);
		}
		ApplyMetrics(target);
		// indexMapper is set here because ApplyHintProgram and ApplyGlyphSetup, which run next,
		// both read it.
		if (glyphIds != null)
		{
			indexMapper = CreateMapper(source, glyphIds);
		}
		else
		{
			indexMapper = CreateMapper(source);
		}
		ushort glyphCount = ApplyHintProgram(target);
		ApplyGlyphSetup(target);
		CopyTable(source.GetTableDirectory().cgyw(), target.GetTableDirectory().cgyw());
		CopyTable(source.GetTableDirectory().cgze(), target.GetTableDirectory().cgze());
		CopyTable(source.GetTableDirectory().cgyu(), target.GetTableDirectory().cgyu());
		CopyTable(source.GetTableDirectory().cgzi(), target.GetTableDirectory().cgzi());
		CopyTable(source.GetTableDirectory().cgzu(), target.GetTableDirectory().cgzu());
		CopyTable(source.GetTableDirectory().cgzw(), target.GetTableDirectory().cgzw());
		CopyTable(source.GetTableDirectory().cgzy(), target.GetTableDirectory().cgzy());
		CopyTable(source.GetTableDirectory().chaa(), target.GetTableDirectory().chaa());
		CopyTable(source.GetTableDirectory().chac(), target.GetTableDirectory().chac());
		// Runs after the table copies, so the glyph count it writes is the last value set on those
		// two tables.
		ApplyWidth(target, glyphCount);
		SetFlags(target);
		return target;
	}

	private ObjectIndexMapper CreateMapper(TrueTypeFont font)
	{
		return CreateMapper(font, null);
	}

	private ObjectIndexMapper CreateMapper(TrueTypeFont font, ICollection<uint> glyphIds)
	{
		return new ObjectIndexMapper(font, glyphIds);
	}

	protected void ApplyGlyphSetup(TrueTypeFont font)
	{
		BlockDirectory directory = font.GetTableDirectory().cgzc();
		// With the compact flag, each key and its resolved index are applied to the existing
		// blocks. Otherwise every entry is removed and one entry is added for the mapper's width
		// and height codes, and its first record receives every pair.
		if (indexMapper.HasCompactFlag())
		{
			foreach (uint item in indexMapper.GetKeys())
			{
				uint resolved = indexMapper.ResolveIndex(item);
				directory.ApplyOffsetToBlocks(item, resolved);
			}
			return;
		}
		BlockDirectory.EntryKey[] entries = directory.GetAllEntries();
		foreach (BlockDirectory.EntryKey entry in entries)
		{
			directory.RemoveEntry(entry.GetMajor(), entry.GetMinor());
		}
		directory.AddEntry(indexMapper.GetWidthCode(), indexMapper.GetHeightCode(), 4);
		PlatformEncodingRecord[] records = directory.GetBlocksByKey(indexMapper.GetWidthCode(), indexMapper.GetHeightCode());
		PlatformEncodingRecord record = records[0];
		foreach (uint item2 in indexMapper.GetKeys())
		{
			uint resolved2 = indexMapper.ResolveIndex(item2);
			record.ApplyPair(item2, resolved2);
		}
	}

	protected virtual ushort ApplyHintProgram(TrueTypeFont font)
	{
		font.GetTableDirectory().cgza().cxka();
		font.GetTableDirectory().cgzc().ApplyValueToBlocks(65535u);
		// An empty mapper adds a selection path instead, sets usedSelectionPath, and reports a
		// glyph count of 1.
		if (indexMapper.GetCount() == 0)
		{
			FontUtilities.AddSelectionPath(font);
			usedSelectionPath = true;
			return 1;
		}
		ushort glyphCount = font.ImportGlyphsFrom(indexMapper);
		return glyphCount;
	}

	protected override void ApplyMetrics(TrueTypeFont font)
	{
		TrueTypeFont source = awil as TrueTypeFont;
		// Acts only when the source has a directory but no cgzu. The scale is truncated to ushort,
		// so a width of 1000.7 becomes 1000 and a height of -800 is stored as 800.
		if (source.GetTableDirectory() != null && source.GetTableDirectory().cgzu() == null)
		{
			GetFontSize(awil, out double sWidth, out double sHeight);
			font.GetTableDirectory().cgzu().cssy((ushort)sWidth);
			font.GetTableDirectory().cgzu().csta((ushort)Math.Abs(sHeight));
		}
	}

	protected override void GetFontSize(IReportBuilder builder, out double width, out double height)
	{
		TrueTypeFont font = builder as TrueTypeFont;
		FontUtilities.GetFontScale(font, out width, out height);
	}

	protected void CopyTable(DataBlock4 source, DataBlock4 target)
	{
		// A table missing on either side is skipped without error.
		if (source != null && target != null)
		{
			target.AssignFrom(source);
		}
	}

	protected void ApplyWidth(TrueTypeFont font, ushort glyphCount)
	{
		font.GetTableDirectory().cgyw().cmlw(glyphCount);
		font.GetTableDirectory().cgze().aqwf(glyphCount);
	}

	protected virtual void SetFlags(TrueTypeFont font)
	{
		ImageHeaderRecord2 header = font.GetTableDirectory().cgys();
		// ORs in bit 0x1000 and keeps the other bits, so flags 0x0003 become 0x1003.
		header.SetFlags((ushort)(header.GetFlags() | 0x1000));
	}
}
