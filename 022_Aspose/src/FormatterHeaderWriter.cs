/*
 * Builds a FontFile from a source layer in a fixed order: create the target, copy the name
 * strings, set the header bounding box, then rebuild the glyph table. Names and bounds are skipped
 * when the source item is a FileInfoEntry. Glyph building starts with a default glyph, which is
 * either the one mapped to the empty name or a generated rectangle. It then adds one glyph per
 * distinct name in the source's code table and records that glyph's offset in the new font's
 * metrics.
 */
using System;
using System.Collections.Generic;

internal sealed class FormatterHeaderWriter : ImageConverterBase
{
	public FormatterHeaderWriter(LayerBase layer) : base(layer)
	{
		this.item = (base.sourceImage as ReportItemBase);
	}

	public override FontFile Fetch()
	{
		FontFile value = this.CreateTargetImage();
		this.ApplyNames(value);
		this.ApplyResolution(value);
		this.BuildGlyphs(value);
		return value;
	}

	protected override void ApplyResolution(FontFile font)
	{
		base.ApplyResolution(font);
		// The bounds quad maps first to xMin, second to yMin, third to xMax and fourth to yMax,
		// and the short casts drop any fraction.
		if (!(this.item is FileInfoEntry))
		{
			DoubleQuad bounds = ((LayerBase)this.item).GetFontMetrics().GetBounds();
			font.GetTables().GetHeader().SetXMin((short)bounds.GetFirst());
			font.GetTables().GetHeader().SetXMax((short)bounds.GetThird());
			font.GetTables().GetHeader().SetYMin((short)bounds.GetSecond());
			font.GetTables().GetHeader().SetYMax((short)bounds.GetFourth());
		}
	}

	private void ApplyNames(FontFile font)
	{
		if (this.item is FileInfoEntry)
		{
			return;
		}
		if (this.item.GetModel() == null || this.item.GetModel().GetExportOptions() == null)
		{
			return;
		}
		ExportOptions2 options = this.item.GetModel().GetExportOptions();
		if (!string.IsNullOrEmpty(options.GetComment()))
		{
			// The comment text becomes the FullName entry and the author becomes FontFamily; a
			// null or empty value leaves that name untouched.
			font.GetTables().GetNames().SetName(NameTable.NameId.FullName, options.GetComment());
		}
		if (!string.IsNullOrEmpty(options.GetAuthor()))
		{
			font.GetTables().GetNames().SetName(NameTable.NameId.FontFamily, options.GetAuthor());
		}
	}

	private void BuildGlyphs(FontFile font)
	{
		CharacterCodeMap codeMap = ((LayerBase)this.item).GetFontMetrics() as CharacterCodeMap;
		CodeStringMap codes = codeMap.CodeTable();
		SortedDictionary<string, string> added = new SortedDictionary<string, string>();
		Canvas defaultShape = this.FindDefaultGlyph(codes, font);
		if (defaultShape == null)
		{
			IFontMetrics metrics = ((LayerBase)this.item).GetFontMetrics();
			DoubleQuad bounds = metrics.GetBounds();
			// The fallback width is the third bound minus one, capped at the glyph count, and set
			// to 600 when it comes out as 0. For example, a third bound of 1000 with 250 glyphs
			// gives 250, and a third bound of 0 gives 600.
			ushort width = ((bounds.GetThird() > 0.0) ? ((ushort)(bounds.GetThird() - 1.0)) : (ushort)0);
			if (width > metrics.GetGlyphCount())
			{
				width = (ushort)metrics.GetGlyphCount();
			}
			if (width == 0)
			{
				width = 600;
			}
			// The fallback height is the fourth bound minus one, or the glyph count when that
			// bound is not positive.
			ushort height = ((bounds.GetFourth() > 0.0) ? ((ushort)(bounds.GetFourth() - 1.0)) : (ushort)metrics.GetGlyphCount());
			defaultShape = FontUtilities.CreateRectShape(width, height);
		}
		// The default glyph goes in first after clearing, and the empty name is recorded so the
		// loop below does not add it again.
		font.GetTables().GetGlyphs().Clear();
		font.AddGlyph(defaultShape);
		added.Add(NamedToken.GetEmpty().GetText(), NamedToken.GetEmpty().GetText());
		foreach (int code in codes.Keys)
		{
			string text = codes[code];
			// The SortedDictionary serves as a set, so each name is added once. Names whose shape
			// cannot be resolved are skipped and not recorded.
			if (!added.ContainsKey(text))
			{
				NamedToken token = new NamedToken(text);
				Canvas shape = this.ResolveEntry(token, font);
				if (shape != null)
				{
					ushort index = font.AddGlyph(shape);
					uint offset = codeMap.GetOffset(token);
					((LayerBase)font).GetFontMetrics().SetOffset(index, (ushort)offset);
					added.Add(text, text);
				}
			}
		}
	}

	private Canvas FindDefaultGlyph(CodeStringMap codes, FontFile font)
	{
		foreach (int code in codes.Keys)
		{
			string text = codes[code];
			NamedToken token = new NamedToken(text);
			if (token.Equals(NamedToken.GetEmpty()))
			{
				return this.ResolveEntry(token, font);
			}
		}
		return null;
	}

	private ReportItemBase item;
}
