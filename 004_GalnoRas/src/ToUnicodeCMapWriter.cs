/// <summary>
/// Writes the character map of a font that maps codes to text.
/// </summary>
internal sealed class ToUnicodeCMapWriter : CMapWriterBase
{
	private readonly FontCacheBase fontCache;

	public ToUnicodeCMapWriter(FontCacheBase fontCache)
		: base(false)
	{
		this.fontCache = fontCache;
	}

	protected override void WriteMappings(PdfWriter writer)
	{
		Glyph[] glyphs = GlyphNames.GetGlyphs(fontCache.GetMappingCache());

		// Composite fonts with CID encoding get a begincidchar block that maps each code to its
		// CID, and all other fonts get a beginbfchar block; the early return keeps the two blocks
		// exclusive.
		if (fontCache.GetContext().IsComposite() && fontCache.GetContext().UsesCidEncoding())
		{
			writer.WriteFormattedLine("{0} begincidchar", NumberFormatter.FormatInteger(glyphs.Length));
			for (int i = 0; i < glyphs.Length; i++)
			{
				Glyph glyph = glyphs[i];
				int cid = GetCid(glyph.GetGlyphIndex(), fontCache.GetContext().GetCidMap());
				writer.WriteFormattedLine("<{0}>{1}", FormatCode(glyph.GetCharCode()), cid.ToString());
			}
			writer.WriteLine("endcidchar");
			return;
		}

		writer.WriteFormattedLine("{0} beginbfchar", NumberFormatter.FormatInteger(glyphs.Length));
		for (int i = 0; i < glyphs.Length; i++)
		{
			Glyph glyph = glyphs[i];
			// Codes up to 255 map to their own hex code, while higher codes map to the glyph name
			// that GlyphNames gives them.
			string target = glyph.GetCharCode() <= 255
				? string.Format("<{0}>", FormatCode(glyph.GetCharCode()))
				: string.Format("/{0}", GlyphNames.GetGlyphName(glyph.GetCharCode()));
			writer.WriteFormattedLine("<{0}>{1}", FormatCode(glyph.GetCharCode()), target);
		}
		writer.WriteLine("endbfchar");
	}

	private static int GetCid(int code, SortedValueList<int> cidMap)
	{
		// A code that is absent from the CID map falls back to CID 0.
		if (!cidMap.HasKey(code))
		{
			return 0;
		}

		return cidMap[code];
	}

	private static string FormatCode(int code)
	{
		// Codes above 255 go through FormatCharCode from the base class, and smaller codes are
		// written as a single hex byte.
		if (code > 255)
		{
			return FormatCharCode(code);
		}

		return NumberFormatter.FormatHexByte(code);
	}
}
