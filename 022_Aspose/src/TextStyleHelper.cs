/*
 * Compares and copies text paragraph and character style settings property by property.
 * Floating-point properties are compared with an absolute tolerance of 1E-05, spacing arrays
 * through ArrayHelper.ArraysEqual, and everything else with ==. The two copy methods assign every
 * property their matching equality method checks, and CopyStyle also carries the font name.
 */
using System;
using Aspose.PSD.FileFormats.Psd.Layers.Text;

internal sealed class TextStyleHelper
{
	/// <summary>
	/// AutoLeading, FirstLineIndent, SpaceBefore, SpaceAfter, StartIndent, EndIndent and Zone use
	/// the tolerance, so 0.5 against 0.500004 counts as equal while 0.5 against 0.50002 does not.
	/// </summary>
	public static bool ParagraphsEqual(ITextParagraph first, ITextParagraph second)
	{
		// Both paragraphs must implement ITextParagraphEditor or the casts throw
		// InvalidCastException; their ParagraphProperties results are compared with ==.
		if (first.LeadingType == second.LeadingType && first.AutoHyphenate == second.AutoHyphenate && Math.Abs(first.AutoLeading - second.AutoLeading) < 1E-05 && first.Burasagari == second.Burasagari && first.ConsecutiveHyphens == second.ConsecutiveHyphens && first.EveryLineComposer == second.EveryLineComposer && Math.Abs(first.FirstLineIndent - second.FirstLineIndent) < 1E-05 && ArrayHelper.ArraysEqual(first.GlyphSpacing, second.GlyphSpacing) && first.Hanging == second.Hanging && first.HyphenatedWordSize == second.HyphenatedWordSize && Math.Abs(first.SpaceBefore - second.SpaceBefore) < 1E-05 && Math.Abs(first.SpaceAfter - second.SpaceAfter) < 1E-05 && Math.Abs(first.StartIndent - second.StartIndent) < 1E-05 && Math.Abs(first.EndIndent - second.EndIndent) < 1E-05 && first.KinsokuOrder == second.KinsokuOrder && first.Justification == second.Justification && ((ITextParagraphEditor)first).ParagraphProperties() == ((ITextParagraphEditor)second).ParagraphProperties() && first.PreHyphen == second.PreHyphen && first.PostHyphen == second.PostHyphen && ArrayHelper.ArraysEqual(first.WordSpacing, second.WordSpacing) && Math.Abs(first.Zone - second.Zone) < 1E-05)
		{
			// LetterSpacing is checked last, only after every other property has matched.
			return ArrayHelper.ArraysEqual(first.LetterSpacing, second.LetterSpacing);
		}
		return false;
	}

	/// <summary>
	/// Only FontSize, Leading, VerticalScale, HorizontalScale and BaselineShift use the tolerance;
	/// AutoLeading, Tracking and both colors are compared with ==, and FontName is not compared at
	/// all.
	/// </summary>
	public static bool StylesEqual(ITextStyle first, ITextStyle second)
	{
		if (first.FillColor == second.FillColor && first.AutoLeading == second.AutoLeading && Math.Abs(first.FontSize - second.FontSize) < 1E-05 && first.HindiNumbers == second.HindiNumbers && first.Kerning == second.Kerning && first.AutoKerning == second.AutoKerning && Math.Abs(first.Leading - second.Leading) < 1E-05 && first.StrokeColor == second.StrokeColor && first.Tracking == second.Tracking && first.FontIndex == second.FontIndex && first.FauxBold == second.FauxBold && first.FauxItalic == second.FauxItalic && first.Underline == second.Underline && first.Strikethrough == second.Strikethrough && first.FontBaseline == second.FontBaseline && first.FontCaps == second.FontCaps && first.StandardLigatures == second.StandardLigatures && first.DiscretionaryLigatures == second.DiscretionaryLigatures && first.ContextualAlternates == second.ContextualAlternates && first.Fractions == second.Fractions && first.NoBreak == second.NoBreak && first.IsStandardVerticalRomanAlignmentEnabled == second.IsStandardVerticalRomanAlignmentEnabled && first.LanguageIndex == second.LanguageIndex && Math.Abs(first.VerticalScale - second.VerticalScale) < 1E-05 && Math.Abs(first.HorizontalScale - second.HorizontalScale) < 1E-05)
		{
			return Math.Abs(first.BaselineShift - second.BaselineShift) < 1E-05;
		}
		return false;
	}

	/// <summary>
	/// Arguments are target first, then source, unlike the equality methods where order does not
	/// matter.
	/// </summary>
	public static void CopyStyle(ITextStyleEditor target, ITextStyleEditor source)
	{
		target.FillColor = source.FillColor;
		target.AutoLeading = source.AutoLeading;
		target.FontSize = source.FontSize;
		target.HindiNumbers = source.HindiNumbers;
		target.Kerning = source.Kerning;
		target.AutoKerning = source.AutoKerning;
		target.Leading = source.Leading;
		target.StrokeColor = source.StrokeColor;
		target.Tracking = source.Tracking;
		target.FauxBold = source.FauxBold;
		target.FauxItalic = source.FauxItalic;
		target.Underline = source.Underline;
		target.Strikethrough = source.Strikethrough;
		target.FontBaseline = source.FontBaseline;
		target.BaselineShift = source.BaselineShift;
		target.FontCaps = source.FontCaps;
		target.StandardLigatures = source.StandardLigatures;
		target.DiscretionaryLigatures = source.DiscretionaryLigatures;
		target.ContextualAlternates = source.ContextualAlternates;
		target.Fractions = source.Fractions;
		target.NoBreak = source.NoBreak;
		target.IsStandardVerticalRomanAlignmentEnabled = source.IsStandardVerticalRomanAlignmentEnabled;
		target.VerticalScale = source.VerticalScale;
		target.HorizontalScale = source.HorizontalScale;
		// FontIndex is passed to SetKerning and LanguageIndex to SetLeading, after the direct
		// assignments of Kerning and Leading above.
		target.SetKerning(source.FontIndex);
		target.SetLeading(source.LanguageIndex);
		// A null or empty source font name leaves the target's font name unchanged.
		if (!string.IsNullOrEmpty(source.FontName))
		{
			target.FontName = source.FontName;
		}
	}

	/// <summary>
	/// Target comes first; both arguments must implement ITextParagraphEditor for the
	/// ParagraphProperties transfer, or the casts throw.
	/// </summary>
	public static void CopyParagraph(ITextParagraph target, ITextParagraph source)
	{
		target.LeadingType = source.LeadingType;
		target.AutoHyphenate = source.AutoHyphenate;
		target.AutoLeading = source.AutoLeading;
		target.Burasagari = source.Burasagari;
		target.ConsecutiveHyphens = source.ConsecutiveHyphens;
		target.EveryLineComposer = source.EveryLineComposer;
		target.FirstLineIndent = source.FirstLineIndent;
		target.GlyphSpacing = source.GlyphSpacing;
		target.Hanging = source.Hanging;
		target.HyphenatedWordSize = source.HyphenatedWordSize;
		target.SpaceBefore = source.SpaceBefore;
		target.SpaceAfter = source.SpaceAfter;
		target.StartIndent = source.StartIndent;
		target.EndIndent = source.EndIndent;
		target.KinsokuOrder = source.KinsokuOrder;
		target.Justification = source.Justification;
		((ITextParagraphEditor)target).ParagraphProperties(((ITextParagraphEditor)source).ParagraphProperties());
		target.PreHyphen = source.PreHyphen;
		target.PostHyphen = source.PostHyphen;
		target.WordSpacing = source.WordSpacing;
		target.Zone = source.Zone;
		target.LetterSpacing = source.LetterSpacing;
	}
}
