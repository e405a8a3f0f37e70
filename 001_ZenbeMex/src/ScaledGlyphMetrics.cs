/*
 * Measures glyph advances from a font's advance widths. When asked, it also adds a widening
 * proportional to size, looked up by font name. The static table gives eleven names one ratio and
 * one name another, and names not in the table get zero. Combining marks measure zero only for the
 * single font name fixed at construction.
 */
using System.Collections.Generic;

/// <summary>
/// Метрики глифов с поправкой ширины для отдельных шрифтов.
/// </summary>
internal sealed class ScaledGlyphMetrics : GlyphMetricsBase
{
	private readonly bool _skipCombiningMarks;

	private readonly float _widthAdjustment;

	private static readonly Dictionary<string, float> WidthAdjustments;

	internal ScaledGlyphMetrics(FontMatch font, float size, bool applyAdjustment, bool option1, bool option2, bool option3)
		: base(font, size, option1, option2, option3)
	{
		_skipCombiningMarks = StringHelper.EqualsOrdinal(GetFont().GetFontName(), StringTable2.Lookup(-2076889016));
		_widthAdjustment = (applyAdjustment ? GetWidthAdjustment(font.GetFontName()) : 0f);
	}

	static ScaledGlyphMetrics()
	{
		WidthAdjustments = new Dictionary<string, float>(10);
		float numerator = 4112f;
		float denominator = 4096f;
		// 4112/4096 - 1 = 0.00390625, so at size 12 each advance grows by 0.046875.
		float adjustment = numerator / denominator - 1f;
		WidthAdjustments[StringTable2.Lookup(-2076888962)] = adjustment;
		WidthAdjustments[StringTable2.Lookup(-2076888977)] = adjustment;
		WidthAdjustments[StringTable2.Lookup(-2076888933)] = adjustment;
		WidthAdjustments[StringTable2.Lookup(-2076888949)] = adjustment;
		WidthAdjustments[StringTable2.Lookup(-2076888901)] = adjustment;
		WidthAdjustments[StringTable2.Lookup(-2076888918)] = adjustment;
		WidthAdjustments[StringTable2.Lookup(-2076888871)] = adjustment;
		WidthAdjustments[StringTable2.Lookup(-2076888882)] = adjustment;
		WidthAdjustments[StringTable2.Lookup(-2076888840)] = adjustment;
		WidthAdjustments[StringTable2.Lookup(-2076888853)] = adjustment;
		WidthAdjustments[StringTable2.Lookup(-2076888858)] = adjustment;
		numerator = 2470f;
		denominator = 2468f;
		// (2470/2468 - 1) * 1234/2048 reduces to 1/2048, about 0.000488.
		WidthAdjustments[StringTable2.Lookup(-2076888300)] = (numerator / denominator - 1f) * 1234f / 2048f;
	}

	public override float MeasureAdvance(int ch, float size)
	{
		// The adjustment is added once per character, regardless of the character's own width.
		return MeasureBase(ch, size) + ApplyAdjustment(size);
	}

	private float ApplyAdjustment(float size)
	{
		return size * _widthAdjustment;
	}

	public override float MeasureBase(int ch, float size)
	{
		if (_skipCombiningMarks && CombiningMarks.IsCombining(ch))
		{
			return 0f;
		}
		int width = GetFont().GetAdvanceWidth(ch);
		// When metrics are unscaled the font scales the width itself; otherwise the raw width is
		// scaled by units per em and size.
		if (!IsScaled())
		{
			return GetFont().ScaleToSize((float)width, size);
		}
		return GlyphMetricsBase.ScaleWidth((float)width, GetFont().GetUnitsPerEm(), size);
	}

	public static float GetWidthAdjustment(string name)
	{
		if (!WidthAdjustments.ContainsKey(name))
		{
			return 0f;
		}
		return WidthAdjustments[name];
	}
}
