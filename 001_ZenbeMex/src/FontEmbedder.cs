/*
 * Writes the document's font table as XML through a writer part opened in the constructor. The
 * constructor chooses the font list. When TrueType embedding is on, a factory builds the list
 * using the subset, system-font and PostScript options. Otherwise the document's own font list is
 * used, and a font-embedding warning is raised if subset or system-font saving was requested
 * anyway. Write is the single entry point. It builds an instance that emits one element per font,
 * carrying the name, alternate name, panose, charset, family, pitch, signature and any embedded
 * font parts.
 */
using System;
using ZenbeMex;
using ZenbeMex.Fonts;

internal sealed class FontEmbedder
{
	private FontEmbedder(ChartContext3 rs)
	{
		this.context = rs;
		this.writer = rs.clmr(StringTable2.Lookup(-2076420528), StringTable2.Lookup(-2076420540), rs.clno().aigc());
		DocumentBase document = this.context.afcb();
		DocumentSettingsState settings = document.fcyf();
		bool embedTrueType = settings.EmbedTrueTypeFonts;
		bool embedSystemFonts = settings.byap;
		bool saveSubset = settings.SaveSubsetFonts;
		this.fonts = (embedTrueType ? EmbeddedFontFactory.aiug(document, saveSubset, embedSystemFonts, rs.clnn().AllowEmbeddingPostScriptFonts) : document.FontInfos.ffty());
		if (!embedTrueType && (embedSystemFonts || saveSubset))
		{
			rs.afbk(WarningType.FontEmbedding, StringTable2.Lookup(-2077225278));
		}
	}

	internal static void Write(ChartContext3 rs)
	{
		new FontEmbedder(rs).WriteFonts();
	}

	private void WriteFonts()
	{
		this.writer.WriteEnd();
		foreach (object obj in this.fonts)
		{
			FontInfo info = (FontInfo)obj;
			this.WriteFont(info);
		}
		this.writer.efsf();
	}

	private void WriteFont(FontInfo d)
	{
		this.writer.efsg(StringTable2.Lookup(-2076418984));
		string value = d.Name;
		// The alternate name replaces the primary one only when the writer's check holds for the
		// primary name and fails for the alternate.
		if (this.writer.eycx(value) && !this.writer.eycx(d.AltName))
		{
			value = d.AltName;
		}
		// Names longer than 31 characters are cut to their first 31, so a 40-character name keeps
		// characters 0 to 30.
		if (value.Length > 31)
		{
			value = value.Substring(0, 31);
		}
		this.writer.efsh(StringTable2.Lookup(-2076419453), value);
		FontNameExporter.ExportAltName(d, this.writer, SaveFormat.Docx);
		if (d.Panose != null)
		{
			this.writer.cmuy(StringTable2.Lookup(-2076420439), StringHelper.brpr(d.Panose));
		}
		// In strict mode, the charset entry gets a key together with the value from fftk; other
		// modes write the Charset number as formatted by NumberFormatter3.
		if (this.writer.GetLevel() == CompatMode.Strict)
		{
			this.writer.cmuy(StringTable2.Lookup(-2076420391), new object[]
			{
				StringTable2.Lookup(-2076420407),
				d.fftk()
			});
		}
		else
		{
			this.writer.cmuy(StringTable2.Lookup(-2076420391), NumberFormatter3.dxgt(d.Charset));
		}
		this.writer.cmuy(StringTable2.Lookup(-2076420356), EnumStringConverter.FormatFontFamily(d.Family));
		if (!d.IsTrueType)
		{
			this.writer.efsk(StringTable2.Lookup(-2076420371));
		}
		this.writer.cmuy(StringTable2.Lookup(-2076423919), WordEnumMappings.FormatFontPitch(d.Pitch));
		if (d.fftl() != null)
		{
			this.WriteSignature(d.fftl());
		}
		EmbeddedFontData[] array = d.ffth();
		if (array != null)
		{
			this.WriteEmbeddedFonts(array);
		}
		this.writer.efsg();
	}

	private void WriteSignature(byte[] d)
	{
		this.writer.efsg(StringTable2.Lookup(-2076423933));
		// Six hex values are read from the signature bytes at offsets 0, 4, 8, 12, 16 and 20.
		this.writer.efsh(StringTable2.Lookup(-2076423873), ValueConverter8.ToHexString(d, 0));
		this.writer.efsh(StringTable2.Lookup(-2076423894), ValueConverter8.ToHexString(d, 4));
		this.writer.efsh(StringTable2.Lookup(-2076423899), ValueConverter8.ToHexString(d, 8));
		this.writer.efsh(StringTable2.Lookup(-2076423856), ValueConverter8.ToHexString(d, 12));
		this.writer.efsh(StringTable2.Lookup(-2076423869), ValueConverter8.ToHexString(d, 16));
		this.writer.efsh(StringTable2.Lookup(-2076423810), ValueConverter8.ToHexString(d, 20));
		this.writer.efsg();
	}

	private void WriteEmbeddedFonts(EmbeddedFontData[] d)
	{
		foreach (EmbeddedFontData data in d)
		{
			// Null entries, and entries whose bbmv result is null, are skipped without using an
			// index, so the part numbers stay contiguous: three usable fonts get 1, 2 and 3.
			if (data != null)
			{
				EmbeddedFontData font = data.bbmv();
				if (font != null)
				{
					this.WriteEmbeddedFont(font, StringTable2.Lookup(-2076423831) + NumberFormatter3.dxgn(this.nextFontIndex++) + StringTable2.Lookup(-2076423784));
				}
			}
		}
	}

	private void WriteEmbeddedFont(EmbeddedFontData fle, string s)
	{
		string relationshipId;
		// Creates the archive part for this font relative to the writer's document and returns the
		// relationship id through the out parameter; the embed element written below refers to
		// that id.
		ArchiveEntry export = this.context.clnm().cmmh(this.writer.GetDocument(), s, StringTable2.Lookup(-2076893282), this.context.clno().aihu(), out relationshipId);
		// The font data is passed to FontCipher together with a value from the new part, and the
		// returned string is written as the element's last attribute.
		string subsetted = FontCipher.cslm(fle, export.enhm());
		string elementName = FontEmbedder.GetEmbedElementName(fle.bbmy());
		this.writer.efsg(elementName);
		this.writer.efsh(StringTable2.Lookup(-2076318540), relationshipId);
		this.writer.WriteTrueFlag(StringTable2.Lookup(-2076423797), fle.bbmz());
		this.writer.efsh(StringTable2.Lookup(-2076423751), subsetted);
		this.writer.efsg();
	}

	/// <summary>
	/// Maps the four embedded styles to element names; any other value throws ArgumentException.
	/// </summary>
	private static string GetEmbedElementName(EmbeddedFontStyle d)
	{
		switch (d)
		{
		case EmbeddedFontStyle.Regular:
			return StringTable2.Lookup(-2076423767);
		case EmbeddedFontStyle.Bold:
			return StringTable2.Lookup(-2076423716);
		case EmbeddedFontStyle.Italic:
			return StringTable2.Lookup(-2076423742);
		case EmbeddedFontStyle.BoldItalic:
			return StringTable2.Lookup(-2076423690);
		default:
			throw new ArgumentException(StringTable2.Lookup(-2076424162));
		}
	}

	private readonly ChartContext3 context;

	private readonly XmlWriter writer;

	private readonly FontInfoCollection fonts;

	/// <summary>
	/// Starts at 1 and is shared by every font this instance writes, so part names do not repeat
	/// within one Write call.
	/// </summary>
	private int nextFontIndex = 1;
}
