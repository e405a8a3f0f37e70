using System;
using System.Collections.Generic;
using ZenbeMex.Fonts;

/// <summary>
/// Stores information about embedded fonts.
/// </summary>
internal sealed class EmbeddedFontCache
{
	/// <summary>
	/// Two formats, indexed by the integer value of EmbeddedFontFormat; GetEntries and GetEntry
	/// cast the enum straight into this range.
	/// </summary>
	private const int FormatCount = 2;
	/// <summary>
	/// Four styles, matching the order Regular, Bold, Italic, BoldItalic used by EnsureFonts and
	/// styleFonts.
	/// </summary>
	private const int StyleCount = 4;

	/// <summary>
	/// Creates a new empty instance of the <see cref="EmbeddedFontCache"/> class.
	/// </summary>
	internal EmbeddedFontCache()
	{
		entries = new EmbeddedFontData[FormatCount][];
		for (int i = 0; i < FormatCount; i++)
			entries[i] = new EmbeddedFontData[StyleCount];
	}

	/// <summary>
	/// Creates a copy of the <see cref="EmbeddedFontCache"/>.
	/// </summary>
	internal EmbeddedFontCache Clone()
	{
		// The new instance allocates its own inner arrays, which are then replaced; the
		// EmbeddedFontData objects themselves are shared, not copied.
		EmbeddedFontCache clone = new EmbeddedFontCache();
		for (int i = 0; i < entries.Length; i++)
		{
			EmbeddedFontData[] cloneFormatInfo = entries[i];
			// A fresh array per format lets the clone and the source take AddEntry or MergeFrom
			// calls without touching each other's slots.
			EmbeddedFontData[] srcFormatInfo = new EmbeddedFontData[cloneFormatInfo.Length];
			cloneFormatInfo.CopyTo(srcFormatInfo, 0);

			clone.entries[i] = srcFormatInfo;
		}

		// The clone starts unresolved, so its fonts are parsed again on first use instead of
		// sharing FontMatch objects.
		clone.ResetFonts();
		return clone;
	}

	/// <summary>
	/// Merges the information about embedded fonts from another <see cref="EmbeddedFontCache"/> object.
	/// </summary>
	/// <remarks>
	/// An entry of the given object replaces the current one only if the current one is missing,
	/// or if the current one is a subset while the given one is not.
	/// </remarks>
	internal void MergeFrom(EmbeddedFontCache info)
	{
		for (int iFormat = 0; iFormat < FormatCount; iFormat++)
		{
			EmbeddedFontData[] srcStyleInfo = info.entries[iFormat];
			for (int iStyle = 0; iStyle < StyleCount; iStyle++)
			{
				EmbeddedFontData src = srcStyleInfo[iStyle];
				if (src != null)
				{
					EmbeddedFontData curr = entries[iFormat][iStyle];
					// A full font beats a subset; with two full fonts or two subsets the current
					// entry stays.
					if (curr == null || curr.IsSubset() && !src.IsSubset())
						entries[iFormat][iStyle] = src;
				}
			}
		}

		// Any change to the entries drops the resolved fonts so EnsureFonts rebuilds them.
		this.ResetFonts();
	}

	/// <summary>
	/// Returns the embedded fonts information with the specified font format.
	/// </summary>
	/// <param name="format">The font format.</param>
	/// <returns>The array containing the font information.</returns>
	internal EmbeddedFontData[] GetEntries(EmbeddedFontFormat format)
	{
		return entries[(int)format];
	}

	/// <summary>
	/// Returns the embedded fonts information with the specified font format and style.
	/// </summary>
	/// <param name="format">The font format.</param>
	/// <param name="style">The font style.</param>
	/// <returns>The structure containing the font information.</returns>
	internal EmbeddedFontData GetEntry(EmbeddedFontFormat format, EmbeddedFontStyle style)
	{
		return entries[(int)format][(int)style];
	}

	/// <summary>
	/// Adds the specified embedded font info.
	/// </summary>
	/// <param name="font">The font.</param>
	internal void AddEntry(EmbeddedFontData font)
	{
		// A later font with the same format and style silently replaces the earlier one.
		entries[(int)font.GetFormat()][(int)font.GetStyle()] = font;
		// Clearing here keeps styleFonts consistent with entries after the change.
		this.ResetFonts();
	}

	internal FontMatch GetFont(EmbeddedFontStyle style)
	{
		EnsureFonts();

		// Null when no font for that style could be loaded and no other style was merged into it.
		return styleFonts[(int)style];
	}

	internal FontMatch GetAnyFont()
	{
		EnsureFonts();

		// Returns the first non-null font in Regular, Bold, Italic, BoldItalic order, or null when
		// none loaded.
		foreach (FontMatch font in styleFonts)
		{
			if (font != null)
				return font;
		}

		return null;
	}

	private void ResetFonts()
	{
		this.resolved = false;
		for (int i = 0; i < styleFonts.Length; i++)
			styleFonts[i] = null;
	}

	private void EnsureFonts()
	{
		if (this.resolved)
			return;

		// Set before loading, so a style whose parse failed is not retried until the next reset.
		resolved = true;

		FontMatch[] temp = new FontMatch[StyleCount];
		temp[0] = LoadFont(GetFontData(EmbeddedFontStyle.Regular));
		temp[1] = LoadFont(GetFontData(EmbeddedFontStyle.Bold));
		temp[2] = LoadFont(GetFontData(EmbeddedFontStyle.Italic));
		temp[3] = LoadFont(GetFontData(EmbeddedFontStyle.BoldItalic));
		// Regular goes first so it can claim any other style that turns out to be the same face.
		if (temp[0] != null)
		{
			styleFonts[0] = temp[0];
			this.MergeAliases(temp, EmbeddedFontStyle.Regular, new EmbeddedFontStyle[] { EmbeddedFontStyle.Bold, EmbeddedFontStyle.Italic, EmbeddedFontStyle.BoldItalic });
		}

		// Skipped when Regular already merged Bold in, so the merged font is not overwritten.
		if (styleFonts[1] == null && temp[1] != null)
		{
			styleFonts[1] = temp[1];
			this.MergeAliases(temp, EmbeddedFontStyle.Bold, new EmbeddedFontStyle[] { EmbeddedFontStyle.BoldItalic });
		}

		if (styleFonts[2] == null && temp[2] != null)
		{
			styleFonts[2] = temp[2];
			this.MergeAliases(temp, EmbeddedFontStyle.Italic, new EmbeddedFontStyle[] { EmbeddedFontStyle.BoldItalic });
		}

		// BoldItalic has nothing left to merge with; it is taken only if no earlier step filled
		// it.
		if (styleFonts[3] == null && temp[3] != null)
			styleFonts[3] = temp[3];
	}

	private static bool IsSameFace(FontMatch[] temp, EmbeddedFontStyle baseIx, EmbeddedFontStyle compareIx)
	{
		FontMatch baseFont = temp[(int)baseIx];
		FontMatch compareFont = temp[(int)compareIx];
		if (baseFont == null || compareFont == null)
			return false; // one or both fonts are not set

		// Two styles count as one face when family name and style flags both match, for example a
		// Bold entry that holds the same regular file.
		return StringHelper.AreEqual(baseFont.GetFamilyName(), compareFont.GetFamilyName()) && baseFont.GetStyleFlags() == compareFont.GetStyleFlags();
	}

	private void MergeAliases(FontMatch[] temp, EmbeddedFontStyle baseIx, EmbeddedFontStyle[] compareStyles)
	{
		List<EmbeddedFontStyle> aliases = new List<EmbeddedFontStyle>();
		aliases.Add(baseIx);

		foreach (EmbeddedFontStyle compareIx in compareStyles)
		{
			if (IsSameFace(temp, baseIx, compareIx))
				aliases.Add(compareIx);
		}

		// Only the base itself matched, so its single font is already in place.
		if (aliases.Count <= 1)
			return;

		List<FontMatch> fonts = new List<FontMatch>();
		foreach (EmbeddedFontStyle styleIx in aliases)
			fonts.Add(temp[(int) styleIx]);

		// All identical faces become one FontMatch, and every aliased style points to that shared
		// object.
		FontMatch font = FontFaceLoader.MergeFontFiles(fonts);
		styleFonts[(int)baseIx] = font;
		foreach (EmbeddedFontStyle styleIx in aliases)
			styleFonts[(int) styleIx] = font;
	}

	private readonly EmbeddedFontData[][] entries;
	private bool resolved;
	private readonly FontMatch[] styleFonts = new FontMatch[StyleCount];

	internal byte[] GetFontData(EmbeddedFontStyle style)
	{
		// OpenType data is preferred; the EOT entry is used only when no OpenType data exists for
		// the style.
		EmbeddedFontData info = GetEntry(EmbeddedFontFormat.OpenType, style);
		if (info != null && info.GetData() != null)
			return info.GetData();

		info = GetEntry(EmbeddedFontFormat.EmbeddedOpenType, style);
		if (info == null || info.GetData() == null)
			return null;

		// EOT data is decoded into plain font bytes before parsing.
		return EotDecoder.Decode(info.GetData());
	}

	private static FontMatch LoadFont(byte[] bytes)
	{
		if (bytes == null)
			return null;

		try
		{
			return FontParser.Parse(new ContextBase2(new FontDataEntry(bytes, null, true)));
		}
		catch
		{
			return null;
		}
	}
}
