/*
 * Fills a target FontFile from a CFF source. Fetch creates the font and then applies names, style
 * bits, bounding box and post values, then glyphs with their character mappings, and finally
 * character-range metrics and revision data. Most values come from the glyph set's CodecOptions,
 * where -1 marks an absent index into the CFF string index. The order in Fetch matters:
 * BuildPostTable copies values set earlier by ApplyResolution, and WriteMetrics reads the
 * character map built by BuildGlyphs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

internal sealed class MetadataBuilder : ImageConverterBase
{
	private readonly CffFont cffFont;

	private readonly CffStringIndex stringIndex;

	private static readonly Regex widthPattern;

	private static readonly Regex versionPattern;

	/// <summary>
	/// The source must be a CffFont whose data is a CffStringIndex. Otherwise a cast yields null,
	/// and this constructor or a later string lookup throws NullReferenceException.
	/// </summary>
	public MetadataBuilder(LayerBase source) : base(source)
	{
		cffFont = sourceImage as CffFont;
		stringIndex = cffFont.GetData() as CffStringIndex;
	}

	static MetadataBuilder()
	{
		widthPattern = new Regex(StringTable.DecodeString(2109487464));
		versionPattern = new Regex(StringTable.DecodeString(2109487282));
	}

	public override FontFile Fetch()
	{
		FontFile font = CreateTargetImage();
		ApplyNames(font);
		ApplyStyle(font);
		ApplyResolution(font);
		BuildGlyphs(font);
		ApplyMetrics(font);
		return font;
	}

	/// <summary>
	/// The family name prefers the source's name and falls back to the name the font already has.
	/// The unique identifier always gets the font's own name, even when that is null.
	/// </summary>
	private void ApplyNames(FontFile font)
	{
		font.SetText(sourceImage.GetText());
		if (sourceImage.GetFontName() != null)
		{
			font.GetTables().GetNameTable().SetName(NameTable.NameId.FamilyName, sourceImage.GetFontName());
		}
		else if (font.GetFontName() != null)
		{
			font.GetTables().GetNameTable().SetName(NameTable.NameId.FamilyName, font.GetFontName());
		}
		font.GetTables().GetNameTable().SetName(NameTable.NameId.UniqueFontIdentifier, font.GetFontName());
		CodecOptions options = cffFont.GetGlyphSet().GetOptions();
		if (options.Step() != -1 || options.Flagged() != -1)
		{
			string text = string.Empty;
			if (options.Flagged() != -1)
			{
				text = stringIndex.GetString(options.Flagged());
			}
			if (options.Step() != -1)
			{
				text += stringIndex.GetString(options.Step());
			}
			font.GetTables().GetNameTable().SetName(NameTable.NameId.Copyright, text);
		}
		if (options.Quantizer() != -1)
		{
			font.GetTables().GetNameTable().SetName(NameTable.NameId.Version, stringIndex.GetString(options.Quantizer()));
		}
		if (options.Row() != -1)
		{
			ApplyWidthClass(stringIndex.GetString(options.Row()), font);
		}
		// A weight of 0 means the name was not recognised, so the OS/2 weight class keeps its
		// previous value.
		if (options.Rank() != -1)
		{
			ushort weight = FontUtilities.GetWeightFromName(stringIndex.GetString(options.Rank()));
			if (weight != 0)
			{
				font.GetTables().GetOs2Table().SetWeightClass(weight);
			}
		}
	}

	/// <summary>
	/// Bold sets bit 0 of macStyle and bit 5 of fsSelection, and italic sets bit 1 and bit 0, as in
	/// the OpenType head and OS/2 tables. This method only sets bits and never clears them.
	/// </summary>
	private void ApplyStyle(FontFile font)
	{
		font.SetStyle(sourceImage.GetStyle());
		if ((font.GetStyle() & CellFlags.Bold) != 0)
		{
			font.GetTables().GetHeadTable().SetMacStyle((ushort)EqualityHelper.SetBit((uint)font.GetTables().GetHeadTable().GetMacStyle(), 0));
			font.GetTables().GetOs2Table().SetSelection((ushort)EqualityHelper.SetBit((uint)font.GetTables().GetOs2Table().GetSelection(), 5));
		}
		if ((font.GetStyle() & CellFlags.Italic) != 0)
		{
			font.GetTables().GetHeadTable().SetMacStyle((ushort)EqualityHelper.SetBit((uint)font.GetTables().GetHeadTable().GetMacStyle(), 1));
			font.GetTables().GetOs2Table().SetSelection((ushort)EqualityHelper.SetBit((uint)font.GetTables().GetOs2Table().GetSelection(), 0));
		}
	}

	protected override void ApplyResolution(FontFile font)
	{
		base.ApplyResolution(font);
		// The box is copied only when it differs from the empty default. Its first and third
		// values become xMin and xMax, its second and fourth become yMin and yMax, and the cast to
		// short drops any fraction.
		if (!cffFont.GetData().GetFontBox().MatchesAll(DefaultFontSource.EmptyBox))
		{
			DoubleQuad box = cffFont.GetData().GetFontBox();
			font.GetTables().GetHeadTable().SetXMin((short)box.GetFirst());
			font.GetTables().GetHeadTable().SetXMax((short)box.GetThird());
			font.GetTables().GetHeadTable().SetYMin((short)box.GetSecond());
			font.GetTables().GetHeadTable().SetYMax((short)box.GetFourth());
		}
		CodecOptions options = cffFont.GetGlyphSet().GetOptions();
		// Each option is written only when it differs from the value tested here (50, -100, false,
		// 0); otherwise the post table keeps what it had.
		if (options.Interval() != 50)
		{
			font.GetTables().GetPostTable().Descent((short)options.Interval());
		}
		if (options.EndOffset() != -100)
		{
			font.GetTables().GetPostTable().Ascent((short)options.EndOffset());
		}
		if (options.IsFixedPitch())
		{
			font.GetTables().GetPostTable().NameCount(1u);
		}
		if (options.StartOffset() != 0)
		{
			font.GetTables().GetPostTable().Scale((float)options.StartOffset());
		}
	}

	/// <summary>
	/// Takes the named group of the width pattern. A value that is not a number, or that exceeds
	/// 65535, makes Convert.ToUInt16 throw.
	/// </summary>
	private void ApplyWidthClass(string text, FontFile font)
	{
		Match match = widthPattern.Match(text);
		if (match.Success)
		{
			string value = match.Groups[StringTable.DecodeString(2109487319)].Value;
			if (!string.IsNullOrEmpty(value))
			{
				font.GetTables().GetOs2Table().SetWidthClass(Convert.ToUInt16(value));
			}
		}
	}

	private void BuildGlyphs(FontFile font)
	{
		if (!cffFont.HasOutlines())
		{
			BuildGlyphsFromCharset(font);
		}
		else
		{
			BuildOutlineGlyphs(font);
		}
	}

	/// <summary>
	/// Glyph 0 always gets code 65535 and the empty token's name. Glyphs 1 onward take names from
	/// the charset while it has entries, and a repeated name keeps its first glyph. A glyph's code
	/// comes from the encoding when the glyph appears there, and otherwise from its name through
	/// GlyphNameMap, where 0 means no code, so no mapping is added.
	/// </summary>
	private void BuildGlyphsFromCharset(FontFile font)
	{
		// Maps stored code to glyph id; when two codes share a stored code, the lowest code is kept.
		SortedDictionary<uint, uint> codeToGlyph = new SortedDictionary<uint, uint>();
		ColorCurveTables encoding = cffFont.GetGlyphSet().GetEncoding();
		Canvas glyph;
		// Zero entries are skipped. For example, if entry 65 holds 3, glyph 3 is later mapped to
		// code 65.
		for (uint code = 0u; code < encoding.InputCurve.Length; code++)
		{
			if (encoding.InputCurve[code] != 0 && !codeToGlyph.ContainsKey((uint)encoding.InputCurve[code]))
			{
				codeToGlyph.Add((uint)encoding.InputCurve[code], code);
			}
		}
		ChannelPair16 charset = cffFont.GetGlyphSet().GetCharset();
		int glyphCount = sourceImage.GetGlyphCount();
		ImageConverterBase.ResetOptions(font);
		Dictionary<string, uint> glyphNames = new Dictionary<string, uint>();
		glyph = ResolveEntry(new OffsetValue(0u), font);
		ushort glyphIndex = font.AddGlyph(glyph);
		font.GetTables().GetCmapTable().AddMapping(65535u, (uint)glyphIndex);
		glyphNames.Add(NamedToken.GetEmpty().GetText(), glyphIndex);
		string name = null;
		for (uint id = 1u; id < glyphCount; id++)
		{
			glyph = ResolveEntry(new OffsetValue(id), font);
			glyphIndex = font.AddGlyph(glyph);
			if (id < charset.GetFirstChannel().Length)
			{
				name = stringIndex.GetString((int)charset.GetFirstChannel()[(int)id]);
				if (!glyphNames.ContainsKey(name))
				{
					glyphNames.Add(name, glyphIndex);
				}
			}
			else
			{
				name = null;
			}
			if (codeToGlyph.ContainsKey(id))
			{
				font.GetTables().GetCmapTable().AddMapping(codeToGlyph[id], glyphIndex);
			}
			else if (name != null)
			{
				uint codePoint = GlyphNameMap.GetInstance().GetCodePoint(name);
				if (codePoint != 0)
				{
					font.GetTables().GetCmapTable().AddMapping(codePoint, glyphIndex);
				}
			}
		}
		BuildPostTable(font, glyphNames);
	}

	/// <summary>
	/// Starts from an empty glyph table and drops any earlier 65535 mapping, so glyph 0 is mapped
	/// only once. The remaining glyphs are added without character mappings or names.
	/// </summary>
	private void BuildOutlineGlyphs(FontFile font)
	{
		int glyphCount = sourceImage.GetGlyphCount();
		font.GetTables().GetGlyphTable().Clear();
		font.GetTables().GetCmapTable().RemoveMapping(65535u);
		Canvas glyph = ResolveEntry(new OffsetValue(0u), font);
		ushort glyphIndex = font.AddGlyph(glyph);
		font.GetTables().GetCmapTable().AddMapping(65535u, glyphIndex);
		uint id = 1u;
		while (id < glyphCount)
		{
			glyph = ResolveEntry(new OffsetValue(id), font);
			font.AddGlyph(glyph);
			id++;
		}
	}

	/// <summary>
	/// Replacing the post table would lose the four values set in ApplyResolution, so they are
	/// copied from the existing table into the new one first.
	/// </summary>
	private void BuildPostTable(FontFile font, Dictionary<string, uint> glyphNames)
	{
		GlyphNameTable table = new GlyphNameTable(font.GetTables(), font, glyphNames);
		if (font.GetTables().GetPostTable() != null)
		{
			GlyphNameTable existing = font.GetTables().GetPostTable();
			table.Descent(existing.Descent());
			table.Ascent(existing.Ascent());
			table.NameCount(existing.NameCount());
			table.Scale(existing.Scale());
		}
		font.GetTables().SetPostTable(table);
	}

	private void ApplyMetrics(FontFile font)
	{
		WriteMetrics(font);
		ApplyRevision(font);
	}

	private void WriteMetrics(FontFile font)
	{
		OpenTypeMetricsWriter writer = new OpenTypeMetricsWriter(font);
		CharacterMap map = font.GetTables().GetCmapTable().GetMap();
		FontWriter os2 = font.GetTables().GetOs2Table();
		// Character-range metrics are written only when both the character map and the OS/2 table
		// exist.
		if (map != null && os2 != null)
		{
			writer.SetCharRange(os2, map, font.GetTables().GetHorizontalHeader());
		}
	}

	/// <summary>
	/// The version string is first parsed as a plain invariant-culture float. If that fails, the
	/// version pattern's two named groups supply the whole and fractional parts. Bit 12 of the head
	/// flags and direction hint 2 are set whatever the outcome.
	/// </summary>
	private void ApplyRevision(FontFile font)
	{
		CodecOptions options = cffFont.GetGlyphSet().GetOptions();
		if (options.Quantizer() != -1)
		{
			string text = stringIndex.GetString(options.Quantizer());
			if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var result))
			{
				font.GetTables().GetHeadTable().SetFontRevision(result);
			}
			else
			{
				Match match = versionPattern.Match(text);
				if (match.Success)
				{
					string major = match.Groups[StringTable.DecodeString(2109487303)].Value;
					string minor = match.Groups[StringTable.DecodeString(2109487347)].Value;
					if (!string.IsNullOrEmpty(major) && !string.IsNullOrEmpty(minor))
					{
						int majorValue = Convert.ToInt32(major);
						int minorValue = Convert.ToInt32(minor);
						font.GetTables().GetHeadTable().SetFontRevision((float)majorValue + ToFraction(minorValue));
					}
				}
			}
		}
		font.GetTables().GetHeadTable().SetFlags((ushort)EqualityHelper.SetBit((uint)font.GetTables().GetHeadTable().GetFlags(), 12));
		font.GetTables().GetHeadTable().SetFontDirectionHint(2);
	}

	/// <summary>
	/// Moves the digits behind the decimal point by dividing by 10 until the value is at most 0.99:
	/// 5 gives 0.5, 12 gives 0.12 and 123 gives 0.123, while 0 or a negative value is returned
	/// unchanged.
	/// </summary>
	private float ToFraction(int value)
	{
		float result = value;
		while ((double)result > 0.99)
		{
			result /= 10f;
		}
		return result;
	}
}
