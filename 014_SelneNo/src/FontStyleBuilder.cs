/*
 * Builds a TTF font from a source document. GetMetadata creates a base font, then calls the
 * overridable ApplyExtents, which copies the ascent and descent chosen by GetScaleRange into
 * several font fields. Subclasses get ResolveStyle to look up a glyph's page and the static
 * ResetState, which acts on two of the font's tables.
 */
using System;

internal abstract class FontStyleBuilder : IMetadataHolder
{
	protected DocumentBase source;

	public FontStyleBuilder(DocumentBase source)
	{
		this.source = source;
	}

	public virtual FontFile5 GetMetadata()
	{
		FontFile5 font = CreateBaseStyle();
		ApplyExtents(font);
		return font;
	}

	protected FontFile5 CreateBaseStyle()
	{
		FontFile5 font = (FontFile5)DocumentBase.Create(FontFormat.TTF, source, new FlagState2(true));
		// Raises the value read by ckrl to at least 255.
		if (font.__nbbeb583b77494f4af8a3e378().bpbl().ckrl() < 255)
		{
			font.__nbbeb583b77494f4af8a3e378().bpbl().ckrm((ushort)byte.MaxValue);
		}
		font.__nead8dee7d047366589f64269(source.GetDescription());
		// The Italic and Bold name entries both receive the source description just copied onto
		// the font.
		font.__nbbeb583b77494f4af8a3e378().bpbj().aewg(NameTableTag.bqj.Italic, font.GetDescription());
		font.__nbbeb583b77494f4af8a3e378().bpbj().aewg(NameTableTag.bqj.Bold, font.GetDescription());
		return font;
	}

	protected virtual void ApplyExtents(FontFile5 font)
	{
		GetScaleRange(source, out var ascent, out var descent);
		font.GetMode().__n094cf3c37adc47128207e409(source.GetMode().__n23c0f4dd0db7beb83ca35d82());
		font.GetMode().__ncccb45ab3e9d8c7ce775fc3a(ascent);
		font.GetMode().__n9fa4fcef657bb7bddb447968(descent);
		font.GetMode().__nf8e9c383e52308d3011f13bc(ascent);
		font.GetMode().__n13197beed96124e3f93705d3(descent);
		// Values are cast to ushort, and the descent is stored as its absolute value because it
		// may be negative.
		font.__nbbeb583b77494f4af8a3e378().bpcj().cgqd((ushort)ascent);
		font.__nbbeb583b77494f4af8a3e378().bpcj().cgqf((ushort)Math.Abs(descent));
	}

	protected virtual void GetScaleRange(DataSource dataSource, out double ascent, out double descent)
	{
		ascent = 0.0;
		descent = 0.0;
		// Each metric takes its first source and falls back to the second. Ascent needs a positive
		// value and descent any non-zero one; otherwise both stay 0. For example, a primary ascent
		// of 0 and a secondary of 800 gives 800.
		if (dataSource.GetMode().__n1254677f27fa0197012f718d() > 0.0)
		{
			ascent = dataSource.GetMode().__n1254677f27fa0197012f718d();
		}
		else if (dataSource.GetMode().__n10243c2377f70157a0ee513c() > 0.0)
		{
			ascent = dataSource.GetMode().__n10243c2377f70157a0ee513c();
		}
		if (Math.Abs(dataSource.GetMode().__n815c04eb209880e2ad0bae13()) > 0.0)
		{
			descent = dataSource.GetMode().__n815c04eb209880e2ad0bae13();
		}
		else if (Math.Abs(dataSource.GetMode().__n407877ce6f2ff7f555e04b98()) > 0.0)
		{
			descent = dataSource.GetMode().__n407877ce6f2ff7f555e04b98();
		}
	}

	protected CachedPage ResolveStyle(GlyphBase glyph, FontFile5 font)
	{
		CachedPage page = source.AsHqv().GetEntryStream(glyph);
		if (page == null)
		{
			return null;
		}
		// A page whose four box values are all zero gets the font's value from
		// __n16652600872e0cada4f60f6a instead.
		if (page.colb().brzt() == 0.0 && page.colb().brzx() == 0.0 && page.colb().brzv() == 0.0 && page.colb().brzz() == 0.0)
		{
			page.colc(font.GetMode().__n16652600872e0cada4f60f6a());
		}
		return page;
	}

	protected static void ResetState(FontFile5 font)
	{
		font.__nbbeb583b77494f4af8a3e378().bpbp().auij();
		font.__nbbeb583b77494f4af8a3e378().bpbr().agwl(65535u);
	}
}
