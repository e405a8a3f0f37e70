/*
 * Holds a font's glyph map and descriptor for PDF output. The constructor picks both by font kind,
 * and SetRange and SetValues add codes to the map. ApplyOptions reads every code held at the time
 * it runs to write /FirstChar, /LastChar and /Widths.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class PdfCidFontResource : GlyphMapperBase
{
	private readonly CodeMapSource glyphMap;

	private readonly ContextualElement descriptor;

	internal PdfCidFontResource(FontDescriptor2 font, FormFieldContext context) : base(font)
	{
		// Fonts that are not OpenType get an osg map and an EmbeddedFontFile. OpenType fonts that
		// are not embedded get /OpenType or /CIDFontType0C according to the document flag.
		// Embedded OpenType fonts get an mfg map and /CIDFontType0C.
		if (!font.IsOpenType())
		{
			this.glyphMap = new osg(PdfCidFontResource.CreateFontCache(font, context, false));
			this.descriptor = new EmbeddedFontFile(context, this.glyphMap);
		}
		else if (!font.IsEmbedded())
		{
			bool useOpenType = context.DocumentInfo().usm();
			this.glyphMap = new osg(PdfCidFontResource.CreateFontCache(font, context, !useOpenType));
			this.descriptor = new erx(context, useOpenType ? "/OpenType" : "/CIDFontType0C", this.glyphMap);
		}
		else
		{
			this.glyphMap = new mfg(PdfCidFontResource.CreateFontCache(font, context, true));
			this.descriptor = new erx(context, "/CIDFontType0C", this.glyphMap);
		}
		// Codes 65 and 32 enter the map in every branch.
		this.glyphMap.adax(65);
		this.glyphMap.adax(32);
	}

	private static FontCacheBase CreateFontCache(FontDescriptor2 font, FormFieldContext context, bool subset)
	{
		return font.CreateRenderer(context.Parent().cach(), subset, false);
	}

	[SpecialName]
	internal override bool IsActive()
	{
		return true;
	}

	internal ContextualElement GetDescriptor()
	{
		return this.descriptor;
	}

	internal override void SetRange(int first, int last)
	{
		this.GetGlyphMap().adax(first, last);
	}

	internal override void SetValues(int first, int[] values)
	{
		this.GetGlyphMap().adax(first, values);
	}

	internal override void ApplyOptions(PdfWriter writer)
	{
		// The bounds start from dls values and widen with dls.aiwx of each held code that passes
		// dls.aiwz, while codes failing that test leave the range unchanged.
		int firstChar = dls.aiwy();
		int lastChar = dls.aiwx();
		SortedValueList<int> codes = this.GetGlyphMap().__ncc762f13799f44ac520ede9d();
		for (int i = 0; i < codes.Count(); i++)
		{
			int code = codes.KeyAt(i);
			if (dls.aiwz(code))
			{
				int mapped = dls.aiwx(code);
				firstChar = ((firstChar > mapped) ? mapped : firstChar);
				lastChar = ((lastChar < mapped) ? mapped : lastChar);
			}
		}
		writer.caws("/FirstChar", firstChar);
		writer.caws("/LastChar", lastChar);
		writer.cawu("/Widths", base.FormatMappedRange(firstChar, lastChar));
	}

	protected override bool IsSupported(int code)
	{
		return this.GetGlyphMap().__ncc762f13799f44ac520ede9d().HasKey(code);
	}

	internal override void ApplyDefaultOptions(PdfWriter writer)
	{
		writer.cawu(this.GetDescriptor().GetName(), this.GetDescriptor().ReferenceString());
	}

	internal CodeMapSource GetGlyphMap()
	{
		return this.glyphMap;
	}
}
