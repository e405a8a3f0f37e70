/// <summary>
/// Writes a font as markup. WriteNode emits a font element with its name and a scaled width, then a
/// nested element of metrics, each converted by ToPoints. After that come a leading path element
/// and one element per cached character, giving its text, advance and vertically flipped outline
/// path. WriteNodeBody emits only per-character elements, named from the font name and character
/// code, with unflipped paths. Both methods share WriteGlyphs and take the font name from the
/// context.
/// </summary>
internal sealed class MarkupDocumentWriter : ScopedContextBase
{
	private readonly IndentedXmlWriter xmlWriter;

	public MarkupDocumentWriter(DocumentSource3 dom, IndentedXmlWriter writer) : base(dom)
	{
		// A null writer falls back to the one supplied by dom.edho().
		this.xmlWriter = writer == null ? dom.edho() : writer;
	}

	public void WriteNode(GlyphMapperBase tbl)
	{
		FontMatch targetFont = tbl.Font();
		string fontName = this.GetContext().aayh(targetFont);

		this.xmlWriter.WriteStartElement(StringTable2.Lookup(-2076873786));
		this.xmlWriter.WriteAttribute(StringTable2.Lookup(-2076903949), fontName);
		this.xmlWriter.WriteAttribute(StringTable2.Lookup(-2076717478), ToPoints(targetFont.adcs(), targetFont).ToString());
		this.xmlWriter.WriteStartElement(StringTable2.Lookup(-2076717496));

		this.xmlWriter.WriteAttribute(StringTable2.Lookup(-2076939887), DateFormatter3.dquf(targetFont.adbr()));

		if (targetFont.addz() != null)
		{
			DateFormatter3.dquf(this.xmlWriter, targetFont);
		}
		else
		{
			this.xmlWriter.WriteAttribute(StringTable2.Lookup(-2076939850), AddressFormatter.dapj(targetFont.adby()));
			this.xmlWriter.WriteAttribute(StringTable2.Lookup(-2076939897), AddressFormatter.dapk(targetFont.adby()));
		}

		this.xmlWriter.WriteAttribute(StringTable2.Lookup(-2076717448), StringTable2.Lookup(-2076717459));

		this.xmlWriter.WriteAttribute(StringTable2.Lookup(-2076717415), ToPoints(targetFont.adcv(), targetFont).ToString());
		this.xmlWriter.WriteAttribute(StringTable2.Lookup(-2076717432), ToPoints(targetFont.adcp(), targetFont).ToString());

		this.xmlWriter.WriteAttribute(StringTable2.Lookup(-2076717383), ToPoints(targetFont.adcd(), targetFont).ToString());
		this.xmlWriter.WriteAttribute(StringTable2.Lookup(-2076717388), ToPoints(targetFont.adce(), targetFont).ToString());

		this.xmlWriter.WriteStartElement(StringTable2.Lookup(-2076717402));
		this.xmlWriter.WriteStartElement(StringTable2.Lookup(-2076717366));
		this.xmlWriter.WriteAttribute(StringTable2.Lookup(-2076914704), targetFont.adbt());
		// These three calls close, innermost first, the two elements just opened and the metric
		// element, so the glyphs are written directly inside the font element.
		this.xmlWriter.EndElement();
		this.xmlWriter.EndElement();
		this.xmlWriter.EndElement();

		this.WriteGlyphs(tbl, false);
		this.xmlWriter.EndElement();
	}

	public void WriteNodeBody(GlyphMapperBase tbl)
	{
		this.WriteGlyphs(tbl, true);
	}

	/// <summary>
	/// Rescales a font measure to a 1024-unit basis before passing it to dprs: a value of 500 with
	/// an adcc() of 2048 gives 500 * 1024 / 2048 = 250.
	/// </summary>
	public static int ToPoints(int widthMeasureValue, FontMatch font)
	{
		return UnitConverter.dprs((widthMeasureValue * 1024.0f) / font.adcc());
	}

	/// <summary>
	/// When begChar is false, this writes a leading element whose path is the glyph for
	/// font.adbx().bhko().aoon(), then per-character elements with text and width. When begChar is
	/// true, it writes only per-character elements with a formatted name. Code 32 gets a fixed path
	/// string instead of an outline.
	/// </summary>
	private void WriteGlyphs(GlyphMapperBase tbl, bool begChar)
	{
		int i;
		FontMatch font;
		font = tbl.Font();
		int charCode;
		GlyphSetShaper fgm = new GlyphSetShaper(tbl, 20480, false, false);
		PathDataWriter lccv = new PathDataWriter(true);

		string fontName = this.GetContext().aayh(font);

		if (!begChar)
		{
			this.xmlWriter.WriteStartElement(StringTable2.Lookup(-2076717315));
			this.xmlWriter.WriteAttribute(StringTable2.Lookup(-2076887090), lccv.BuildPath(GetGlyphPath(fgm, font.adbx().bhko().aoon(), true)));
			this.xmlWriter.EndElement();
		}

		for (i = 0; i < tbl.CharGlyphCache().afoc(); i++)
		{
			charCode = tbl.CharGlyphCache().afnv(i);

			if (begChar)
			{
				this.xmlWriter.WriteStartElement(StringTable2.Lookup(-2076937315));
				this.xmlWriter.WriteAttribute(StringTable2.Lookup(-2076903949), string.Format(StringTable2.Lookup(-2076717343), fontName, charCode));
			}
			else
			{
				this.xmlWriter.WriteStartElement(StringTable2.Lookup(-2076720877));
				this.xmlWriter.WriteAttribute(StringTable2.Lookup(-2076720881), UnicodeHelper2.CodePointToString(charCode));
				this.xmlWriter.WriteAttribute(StringTable2.Lookup(-2076717478), ToPoints(font.adbx().bhkp(charCode).aoop(), font).ToString());
			}
			this.xmlWriter.WriteAttribute(StringTable2.Lookup(-2076887090), (charCode != 32) ? lccv.BuildPath(GetGlyphPath(fgm, charCode, !begChar)) : StringTable2.Lookup(-2076720839));

			this.xmlWriter.EndElement();
		}
	}

	/// <summary>
	/// The matrix (1, 0, 0, -1, 0, 0) negates y, which mirrors the outline across the baseline.
	/// </summary>
	private static PathData GetGlyphPath(GlyphSetShaper gp, int charCode, bool transformVert)
	{
		PathData pth;
		pth = gp.GetGlyphAt(charCode);
		if (transformVert)
		{
			pth.aegy(new TransformMatrix(1.0f, 0.0f, 0.0f, -1.0f, 0.0f, 0.0f));
		}
		return pth;
	}
}
