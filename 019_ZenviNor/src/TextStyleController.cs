/*
 * Keeps a host document's current text style runs up to date by building a new FontGlyph from a
 * face name, a size and style flags whenever a setter changes one attribute. The static
 * constructor indexes installed fonts by first family name and, when caching is off, also by draw
 * advance divided by size. FindFontForSize and ComputeRun use that size index to pick a substitute
 * font for glyph-derived runs. Most setters read a run through GetCurrentRun, leave glyph-derived
 * runs as they are, and write the replacement back through SetCurrentRun. The asEntity flag picks
 * which of the host's runs is read and written, and unresolved or substituted font names are
 * reported to the host's processing context.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;

internal class TextStyleController : ITextRenderer
{
	/// <summary>
	/// Chooses ScaleRun (true) or ComputeRun (false) in SetFill; the static constructor fills
	/// FontsBySize and the fallbacks only when it reads this as false.
	/// </summary>
	public static bool CacheEnabled;

	/// <summary>
	/// Keyed by each installed font's first family name; when two fonts share that name, the first
	/// one enumerated is kept.
	/// </summary>
	protected static readonly Dictionary<string, FontFace> FontsByName;

	/// <summary>
	/// Keyed by draw advance divided by size, kept in ascending key order so FindFontForSize can
	/// walk to the first ratio at or above a target; a repeated ratio keeps its first font.
	/// </summary>
	protected static readonly SortedList<float, FontGlyph> FontsBySize;

	/// <summary>
	/// Ratio of the face matched by one resource name; FindFontForSize tests it before the sorted
	/// index.
	/// </summary>
	public static float BoldFallbackSize;

	internal static FontGlyph BoldFallbackFont;

	public static float ItalicFallbackSize;

	internal static FontGlyph ItalicFallbackFont;

	/// <summary>
	/// Half-width of the fallback match window: a target of 0.55 accepts a fallback ratio from 0.54
	/// to 0.56.
	/// </summary>
	public static float SizeTolerance;

	private static TextLayout5 layoutCache;

	/// <summary>
	/// Source of the current runs, the stream and buffer runs, the style table and the
	/// error-reporting context.
	/// </summary>
	internal IDocumentState Host;

	public TextStyleController(IDocumentState host)
	{
		Host = host;
	}

	static TextStyleController()
	{
		CacheEnabled = true;
		FontsByName = new Dictionary<string, FontFace>();
		FontsBySize = new SortedList<float, FontGlyph>();
		SizeTolerance = 0.01f;
		foreach (FontFace item in FontFace.GetInstalledFonts())
		{
			if (!FontsByName.ContainsKey(item.GetFamilyNameAt(0)))
			{
				FontsByName.Add(item.GetFamilyNameAt(0), item);
				if (!CacheEnabled)
				{
					// The ratio is the default-size font's draw advance over its size: an advance
					// of 6 at size 12 gives a key of 0.5.
					FontGlyph font = new FontGlyph(FontRegistry2.GetInstance().CreateFont(item.GetFamilyNameAt(0), (float)DefaultFontSettings.FontSize, DefaultFontSettings.FontStyle));
					float num = font.DrawAdvance() / font.Size();
					// Families whose name contains any of three resource strings are left out of
					// both the size index and the fallbacks.
					if (item.GetFamilyNameAt(0).IndexOf(ResourceStrings2.GetString(-923445162)) == -1 && item.GetFamilyNameAt(0).IndexOf(ResourceStrings2.GetString(-923521212)) == -1 && item.GetFamilyNameAt(0).IndexOf(ResourceStrings2.GetString(-923521165)) == -1)
					{
						if (!FontsBySize.ContainsKey(num))
						{
							FontsBySize.Add(num, font);
						}
						if (font.FaceName().IndexOf(ResourceStrings2.GetString(-923310864)) != -1)
						{
							BoldFallbackSize = num;
							BoldFallbackFont = font;
						}
						else if (font.FaceName().IndexOf(ResourceStrings2.GetString(-923522113)) != -1)
						{
							ItalicFallbackSize = num;
							ItalicFallbackFont = font;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The bold argument is the kerning value wanted. While the host has pending data, the stream
	/// run is changed; otherwise the buffer run is. Nothing happens when kerning already matches.
	/// Glyph-derived runs are cloned, and other runs are rebuilt from face, size and style and then
	/// given the old run's IsBold value through SetEntityStyle.
	/// </summary>
	public virtual void SetAntialias(bool bold)
	{
		if (Host.HasPendingData())
		{
			if (Host.GetStream().HasKerning() != bold)
			{
				FontGlyph entityTextStyle = Host.GetStream();
				FontGlyph entityTextStyle2 = null;
				if (entityTextStyle.IsFromGlyph())
				{
					entityTextStyle2 = entityTextStyle.Clone();
				}
				else
				{
					entityTextStyle2 = new FontGlyph(CreateStyle(entityTextStyle.FaceName(), entityTextStyle.Size(), entityTextStyle.Source().GetStyle()));
					entityTextStyle2.SetEntityStyle(Host.GetStream().IsBold());
				}
				entityTextStyle2.SetHasKerning(bold);
				Host.SetStream(entityTextStyle2);
				return;
			}
		}
		else if (Host.GetBuffer().HasKerning() != bold)
		{
			FontGlyph componentTextStyle = Host.GetBuffer();
			FontGlyph componentTextStyle2 = null;
			if (componentTextStyle.IsFromGlyph())
			{
				componentTextStyle2 = componentTextStyle.Clone();
			}
			else
			{
				componentTextStyle2 = new FontGlyph(CreateStyle(componentTextStyle.FaceName(), componentTextStyle.Size(), componentTextStyle.Source().GetStyle()));
				componentTextStyle2.SetEntityStyle(Host.GetBuffer().IsBold());
			}
			componentTextStyle2.SetHasKerning(bold);
			Host.SetBuffer(componentTextStyle2);
		}
	}

	/// <summary>
	/// A numeric fontName such as "12" is first looked up in the host's style table. On a miss, or
	/// for a non-numeric name, the run is built from the resolved name. A negative height keeps the
	/// size of the run that with1Layer selects.
	/// </summary>
	public virtual void DrawText(string fontName, bool isBold, bool isItalic, float height, bool asEntity, bool with1Layer)
	{
		FontGlyph style = null;
		if (int.TryParse(fontName, out _))
		{
			style = Host.GetStyleTable().FindStyle(fontName, isBold, isItalic, height, asEntity);
		}
		if (style == null)
		{
			int flags = GetStyleFlags(isBold, isItalic);
			fontName = ResolveFontName(fontName, false, asEntity);
			if (height < 0f)
			{
				height = GetCurrentRun(with1Layer).Size();
			}
			style = new FontGlyph(CreateStyle(fontName, height, (FontStyle3)flags));
		}
		SetCurrentRun(style, with1Layer);
	}

	public virtual void DrawLabel(string fontName, bool asEntity)
	{
		FontGlyph currentTextStyle = GetCurrentRun(asEntity);
		// The resolved name's fallback follows the run's IsBold value. Resolution runs before the
		// glyph check, so a substitution can be reported even when the run is then left unchanged.
		fontName = ResolveFontName(fontName, false, currentTextStyle.IsBold());
		if (currentTextStyle.IsFromGlyph())
		{
			return;
		}
		SetCurrentRun(new FontGlyph(CreateStyle(fontName, currentTextStyle.Size(), currentTextStyle.Source().GetStyle())), asEntity);
	}

	/// <summary>
	/// Keeps the face and replaces both the size and the bold and italic bits.
	/// </summary>
	public virtual void SetLineStyle(bool isItalic, bool isBold, float height, bool asEntity)
	{
		int style = GetStyleFlags(isBold, isItalic);
		FontGlyph currentTextStyle = GetCurrentRun(asEntity);
		if (currentTextStyle.IsFromGlyph())
		{
			return;
		}
		SetCurrentRun(new FontGlyph(CreateStyle(currentTextStyle.FaceName(), height, (FontStyle3)style)), asEntity);
	}

	/// <summary>
	/// The state argument is the italic bit.
	/// </summary>
	public virtual void SetFontFlags(bool state, bool isBold, bool asEntity)
	{
		int style = GetStyleFlags(isBold, state);
		FontGlyph currentTextStyle = GetCurrentRun(asEntity);
		if (currentTextStyle.IsFromGlyph())
		{
			return;
		}
		SetCurrentRun(new FontGlyph(CreateStyle(currentTextStyle.FaceName(), currentTextStyle.Size(), GetFontStyleFromFlags(style))), asEntity);
	}

	/// <summary>
	/// Here isBold selects the run, as asEntity does elsewhere. The bold bit comes from the current
	/// font: a bold source with isItalic true gives 3 (bold and italic).
	/// </summary>
	public virtual void SetFontFlags(bool isItalic, bool isBold)
	{
		int style = 0;
		FontGlyph currentTextStyle = GetCurrentRun(isBold);
		if (currentTextStyle.IsFromGlyph())
		{
			return;
		}
		if (currentTextStyle.Source().IsBold())
		{
			if (isItalic)
			{
				style = 3;
			}
			else
			{
				style = 1;
			}
		}
		else if (isItalic)
		{
			style = 2;
		}
		else
		{
			style = 0;
		}
		SetCurrentRun(new FontGlyph(CreateStyle(currentTextStyle.FaceName(), currentTextStyle.Size(), GetFontStyleFromFlags(style))), isBold);
	}

	/// <summary>
	/// Mirrors the overload above: the italic bit is kept from the current font and the bold bit
	/// comes from _bold. An italic font with _bold true gives 3.
	/// </summary>
	public virtual void SetEmphasis(bool _bold, bool _asEntity)
	{
		int num = 0;
		FontGlyph currentTextStyle = GetCurrentRun(_asEntity);
		if (currentTextStyle.IsFromGlyph())
		{
			return;
		}
		if (currentTextStyle.Source().IsItalic())
		{
			if (_bold)
			{
				num = 3;
			}
			else
			{
				num = 2;
			}
		}
		else if (_bold)
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		SetCurrentRun(new FontGlyph(CreateStyle(currentTextStyle.FaceName(), currentTextStyle.Size(), GetFontStyleFromFlags(num))), _asEntity);
	}

	/// <summary>
	/// A run whose IsBold is true is resized in place and not written back. Otherwise the absolute
	/// height is applied and the run is negated afterwards when height was negative: -14 builds a
	/// 14-point run, then negates it.
	/// </summary>
	public virtual void SetTextSize(float height, bool asEntity)
	{
		FontGlyph currentTextStyle = GetCurrentRun(asEntity);
		if (currentTextStyle.IsBold())
		{
			currentTextStyle.SetSize(height);
			return;
		}
		float num = Math.Abs(height);
		if (currentTextStyle.IsFromGlyph())
		{
			// Among glyph-derived runs only Big_5 origins are cloned and rescaled; other kinds are
			// stored again unchanged.
			if (currentTextStyle.RawGlyph().GetOrigin().GetGammaKind().Equals(GammaKind.Big_5))
			{
				currentTextStyle = currentTextStyle.Clone();
				currentTextStyle.ApplyScale(num);
			}
			else if (!currentTextStyle.RawGlyph().GetOrigin().GetGammaKind().Equals(GammaKind.Standard))
			{
				if (currentTextStyle.RawGlyph().GetOrigin().GetGammaKind().Equals(GammaKind.Extended))
				{
				}
			}
		}
		else
		{
			currentTextStyle = new FontGlyph(CreateStyle(currentTextStyle.FaceName(), num, GetFontStyleFromFlags(currentTextStyle.Flags())));
		}
		if (height < 0f)
		{
			currentTextStyle.Negate();
		}
		SetCurrentRun(currentTextStyle, asEntity);
	}

	/// <summary>
	/// Bold and italic bits come from substrings of the requested name, and the result always
	/// replaces the entity run.
	/// </summary>
	public void ApplyFontNameAndSize(string fontName, float height)
	{
		int style = GetStyleFlags(fontName);
		fontName = ResolveFontName(fontName, false, false);
		if (height < 0f)
		{
			height = GetCurrentRun(asEntity: true).Size();
		}
		SetCurrentRun(new FontGlyph(CreateStyle(fontName, height, GetFontStyleFromFlags(style))), true);
	}

	/// <summary>
	/// Standard and Extended glyph runs with components get their draw advance averaged before the
	/// run is scaled or swapped for a size-matched font.
	/// </summary>
	public virtual void SetFill(FontGlyph newStyle, bool asEntity)
	{
		if (newStyle.RawGlyph() == null)
		{
			return;
		}
		if (newStyle.RawGlyph().GetOrigin().GetGammaKind().Equals(GammaKind.Standard) || newStyle.RawGlyph().GetOrigin().GetGammaKind().Equals(GammaKind.Extended))
		{
			if (newStyle.RawGlyph().GetComponents().Count > 0)
			{
				ComputeAverageSize(newStyle, newStyle.RawGlyph().GetComponents());
			}
		}
		if (CacheEnabled)
		{
			newStyle = ScaleRun(newStyle, asEntity);
		}
		else
		{
			FontGlyph computed = ComputeRun(newStyle);
			// ComputeRun returns a different FontGlyph, so the raw glyph is copied over to keep it
			// attached.
			computed.SetRawGlyph(newStyle.RawGlyph());
			newStyle = computed;
		}
		SetCurrentRun(newStyle, asEntity);
	}

	/// <summary>
	/// Switches the face to one of two resource names only when the run's IsBold value differs from
	/// state. IsVertical and IsMultiLine go in as the bold and italic arguments, state as
	/// DrawText's asEntity, and asEntity as with1Layer.
	/// </summary>
	public virtual void SetBorder(bool state, bool asEntity)
	{
		FontGlyph currentTextStyle = GetCurrentRun(asEntity);
		if (!currentTextStyle.IsBold() && state)
		{
			DrawText(ResourceStrings2.GetString(-923521255), currentTextStyle.IsVertical(), currentTextStyle.IsMultiLine(), currentTextStyle.Size(), state, asEntity);
		}
		else if (currentTextStyle.IsBold() && !state)
		{
			DrawText(ResourceStrings2.GetString(-923522113), currentTextStyle.IsVertical(), currentTextStyle.IsMultiLine(), currentTextStyle.Size(), state, asEntity);
		}
	}

	/// <summary>
	/// Changes the current run object directly instead of storing a replacement.
	/// </summary>
	public virtual void SetClipping(bool state, bool asEntity)
	{
		FontGlyph current = this.GetCurrentRun(asEntity);
		current.SetEntityStyle(state);
	}

	/// <summary>
	/// Acts only on runs whose IsBold is true and that are not glyph-derived. The new size is
	/// PointsPerValue(fontProportion) divided by the draw advance, times the source size: 6 over 3
	/// at size 10 gives 20.
	/// </summary>
	public virtual void SetWidth(float fontProportion, bool asEntity)
	{
		FontGlyph currentTextStyle = GetCurrentRun(asEntity);
		if (!currentTextStyle.IsBold() || currentTextStyle.IsFromGlyph())
		{
			return;
		}
		currentTextStyle.Source().GetSize();
		currentTextStyle.Advance();
		// Bearings are saved here because the rebuilt run would lose them; they are restored after
		// the new run is stored.
		float fontHeight = currentTextStyle.BearingX();
		float fontWidth = currentTextStyle.BearingY();
		float num = LayoutMath.PointsPerValue(fontProportion) / currentTextStyle.DrawAdvance();
		float num2 = currentTextStyle.Source().GetSize() * num;
		num = Math.Abs(num2);
		if (currentTextStyle.IsFromGlyph())
		{
			GammaKind kind = currentTextStyle.RawGlyph().GetOrigin().GetGammaKind();
			if (kind.Equals(GammaKind.Big_5))
			{
				currentTextStyle = currentTextStyle.Clone();
				currentTextStyle.ApplyScale(num);
			}
			else
			{
				kind = currentTextStyle.RawGlyph().GetOrigin().GetGammaKind();
				if (!kind.Equals(GammaKind.Standard))
				{
					kind = currentTextStyle.RawGlyph().GetOrigin().GetGammaKind();
					if (kind.Equals(GammaKind.Extended))
					{
					}
				}
			}
		}
		else
		{
			currentTextStyle = new FontGlyph(CreateStyle(currentTextStyle.FaceName(), num, GetFontStyleFromFlags(currentTextStyle.Flags())));
		}
		if (num2 < 0f)
		{
			currentTextStyle.Negate();
		}
		SetCurrentRun(currentTextStyle, asEntity);
		currentTextStyle.SetBearingX(fontHeight);
		currentTextStyle.SetBearingY(fontWidth);
	}

	public virtual void SetCount(int style, bool asEntity)
	{
		int num = style;
		float scale = CharsetLookup.GetScaleFactor(num);
	}

	public virtual void SetHeight(float condensedFactor, bool asEntity)
	{
	}

	/// <summary>
	/// Standard and Extended glyph sources are scaled by 0; other kinds take the size of the
	/// current run.
	/// </summary>
	protected internal FontGlyph ScaleRun(FontGlyph run, bool asEntity)
	{
		if (run.GlyphSource().GetOrigin().GetGammaKind().Equals(GammaKind.Standard) || run.GlyphSource().GetOrigin().GetGammaKind().Equals(GammaKind.Extended))
		{
			run.ApplyScale(0f);
		}
		else
		{
			float size = GetCurrentRun(asEntity).Size();
			run.ApplyScale(size);
		}
		return run;
	}

	/// <summary>
	/// Bit 1 is bold and bit 2 is italic, the same layout GetFontStyleFromFlags decodes, so bold
	/// italic gives 3.
	/// </summary>
	private static int GetStyleFlags(bool isBold, bool isItalic)
	{
		int style = 0;
		if (isItalic)
		{
			style = 2;
		}
		if (isBold)
		{
			style |= 1;
		}
		return style;
	}

	/// <summary>
	/// Each of two resource substrings found in the name sets one bit.
	/// </summary>
	private static int GetStyleFlags(string fontName)
	{
		int result = 0;
		if (fontName.IndexOf(ResourceStrings2.GetString(-922788577)) != -1)
		{
			result |= 1;
		}
		if (fontName.IndexOf(ResourceStrings2.GetString(-922788125)) != -1)
		{
			result |= 2;
		}
		return result;
	}

	/// <summary>
	/// An exact key returns its family name. Failing that, the first family name in dictionary
	/// order that contains fontName or is contained in it wins, and empty names are skipped. With
	/// no match, a non-primary request returns one of two resource fallbacks chosen by asEntity and
	/// reports the swap, while a primary request returns null.
	/// </summary>
	internal string ResolveFontName(string fontName, bool asPrimary, bool asEntity)
	{
		string text = null;
		FontFace face = null;
		if (FontsByName.ContainsKey(fontName))
		{
			face = FontsByName[fontName];
		}
		if (face == null)
		{
			foreach (string key in FontsByName.Keys)
			{
				text = FontsByName[key].GetFamilyNameAt(0);
				if (!text.Equals(string.Empty) && text.IndexOf(fontName) != -1)
				{
					return text;
				}
				if (!text.Equals(string.Empty) && fontName.IndexOf(text) != -1)
				{
					return text;
				}
			}
			if (!asPrimary)
			{
				string text2 = ResourceStrings2.GetString(-923522113);
				if (asEntity)
				{
					text2 = ResourceStrings2.GetString(-923521255);
				}
				ReportFontSubstitution(fontName, text2);
				return text2;
			}
		}
		else
		{
			return face.GetFamilyNameAt(0);
		}
		return null;
	}

	/// <summary>
	/// Big_5 runs are scaled to 12 first. Standard and Extended runs become a regular fallback-face
	/// run at the same size. Other runs are matched by advance-to-size ratio, and Big_5 matches
	/// take over the run's flags.
	/// </summary>
	public FontGlyph ComputeRun(FontGlyph run)
	{
		GammaKind kind = run.RawGlyph().GetOrigin().GetGammaKind();
		if (kind.Equals(GammaKind.Big_5))
		{
			run.ApplyScale(12.0f);
		}
		kind = run.RawGlyph().GetOrigin().GetGammaKind();
		if (kind.Equals(GammaKind.Standard) || kind.Equals(GammaKind.Extended))
		{
			return new FontGlyph(CreateStyle(ResourceStrings2.GetString(-923522113), run.Size(), FontStyle3.Regular));
		}
		FontGlyph match = FindFontForSize(run.DrawAdvance() / run.Size());
		kind = run.RawGlyph().GetOrigin().GetGammaKind();
		if (kind.Equals(GammaKind.Standard) || kind.Equals(GammaKind.Extended))
		{
			if (run.Size() != match.Size())
			{
				return new FontGlyph(CreateStyle(match.FaceName(), run.Size(), GetFontStyleFromFlags(match.Flags())));
			}
		}
		else
		{
			kind = run.RawGlyph().GetOrigin().GetGammaKind();
			if (kind.Equals(GammaKind.Big_5))
			{
				match.SetFlags(run.Flags());
			}
		}
		return match;
	}

	/// <summary>
	/// A fallback within tolerance is returned as a clone. Otherwise the walk stops at the first
	/// key at or above the target: keys 0.4, 0.5 and 0.6 give 0.5 for 0.45, and 0.6 for 0.7 because
	/// the last key visited stays.
	/// </summary>
	internal static FontGlyph FindFontForSize(float expectedValue)
	{
		if (BoldFallbackSize >= expectedValue - SizeTolerance && BoldFallbackSize <= expectedValue + SizeTolerance)
		{
			return BoldFallbackFont.Clone();
		}
		if (ItalicFallbackSize >= expectedValue - SizeTolerance && ItalicFallbackSize <= expectedValue + SizeTolerance)
		{
			return ItalicFallbackFont.Clone();
		}
		float ratio = 0f;
		IEnumerator<float> enumerator = FontsBySize.Keys.GetEnumerator();
		while (enumerator.MoveNext())
		{
			ratio = enumerator.Current;
			FontGlyph font = FontsBySize[ratio];
			if (expectedValue <= ratio)
			{
				break;
			}
		}
		return FontsBySize[ratio];
	}

	public virtual TextFont2 CreateFontFromRun(FontGlyph run)
	{
		// Flags are cast straight to FontStyle3, unlike the switch in GetFontStyleFromFlags.
		return CreateStyle(run.FaceName(), run.Size(), (FontStyle3)run.Flags());
	}

	internal virtual FontGlyph GetCurrentRun(bool asEntity)
	{
		return Host.GetCurrentRun(asEntity);
	}

	internal virtual void SetCurrentRun(FontGlyph text, bool asEntity)
	{
		Host.SetWriter(text, asEntity);
	}

	/// <summary>
	/// Only glyph-derived runs change. Feature 32, when present, supplies the advance directly;
	/// otherwise the advance is the sum of item scale factors divided by 4 and by the count, so
	/// four items summing to 8 give 0.5. Every item is cast to LayerCell.
	/// </summary>
	public static void ComputeAverageSize(FontGlyph run, IList<EntityBase> items)
	{
		if (!run.IsFromGlyph())
		{
			return;
		}
		float num;
		if (run.RawGlyph().GetFeature(32) != null)
		{
			num = ((LayerCell)run.RawGlyph().GetFeature(32)).GetScaleFactor();
			run.SetDrawAdvance(num);
			return;
		}
		float num2 = 0f;
		foreach (LayerCell item in items)
		{
			num2 += item.GetScaleFactor();
		}
		float num3 = num2 / 4f / (float)items.Count;
		run.SetDrawAdvance(num3);
	}

	[STAThread]
	public static void Main(string[] args)
	{
		FontFace.GetInstalledFonts();
	}

	/// <summary>
	/// Any value outside 1 to 3 maps to Regular.
	/// </summary>
	public static FontStyle3 GetFontStyleFromFlags(int style)
	{
		switch (style)
		{
		case 1:
			return FontStyle3.Bold;
		case 2:
			return FontStyle3.Italic;
		case 3:
			return FontStyle3.Bold | FontStyle3.Italic;
		default:
			return FontStyle3.Regular;
		}
	}

	/// <summary>
	/// A substitution is reported only when neither name contains the other, so "Arial" served as
	/// "Arial Bold" is not reported.
	/// </summary>
	public TextFont2 CreateStyle(string fontName, float size, FontStyle3 style)
	{
		if (fontName == null)
		{
			Console.WriteLine();
		}
		TextFont2 result = FontRegistry2.GetInstance().CreateFont(fontName, size, style);
		if (!result.GetFontName().Contains(fontName) && !fontName.Contains(result.GetFontName()))
		{
			ReportFontSubstitution(fontName, result.GetFontName());
		}
		return result;
	}

	/// <summary>
	/// The message joins resource text around the requested name, and the detail joins resource
	/// text with the name actually used.
	/// </summary>
	private void ReportFontSubstitution(string requestedName, string usedName)
	{
		Host.GetProcessingContext()
			.ReportError(ResourceStrings2.GetString(-922788107)
			+ requestedName
			+ ResourceStrings2.GetString(-922788103), ResourceStrings2.GetString(-922788137) + usedName);
	}

	private TextLayout5 LoadTextLayout()
	{
		TextLayout5 result = default(TextLayout5);
		Assembly callingAssembly = Assembly.GetCallingAssembly();
		using (Stream inputStream = RuntimeHelper.LoadResourceFromAssembly(ResourceStrings2.GetString(-922788178), ResourceStrings2.GetString(-922788211), callingAssembly))
		{
			// The whole resource stream is copied into memory before parsing, so the stream can be
			// disposed when the using block ends.
			ResourceFileReader reader = new ResourceFileReader(new MemoryBlock(BinaryUtil.ReadStreamBytes(inputStream)));
			result = reader.Load(ResourceStrings2.GetString(-923452639));
		}
		return result;
	}
}
