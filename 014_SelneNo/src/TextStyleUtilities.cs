/*
 * Compares and copies text formatting between two style objects, one pair of methods for paragraph
 * settings and one for character settings. Each comparison method chains field checks with &&, so
 * it stops at the first difference; double fields count as equal when they differ by less than
 * 1e-05, while other fields use ==, and array fields go through ArrayUtils2.ArrayEquals. Each copy
 * method assigns one field at a time from source to target, so calling a copy method and then the
 * matching comparison method on the same pair is how the two are meant to line up.
 */
using System;

/// <summary>
/// The comparer.
/// </summary>
[TagAttribute]
internal sealed class TextStyleUtilities
{
    /// <summary>
    /// Returns true only when all 21 paragraph fields match; both arguments are dereferenced at
    /// once, so a null argument throws rather than returning false.
    /// </summary>
    public static bool AreParagraphStylesEqual(IParagraphFormat left, IParagraphFormat right)
    {
        // Tolerance example: FirstLineIndent 10.0 against 10.000004 differs by 0.000004, under
        // 1e-05, so it passes; 10.0 against 10.0001 differs by 0.0001 and the whole result is
        // false.
        return left.LeadingType == right.LeadingType &&
               left.AutoHyphenate == right.AutoHyphenate &&
               Math.Abs(left.AutoLeading - right.AutoLeading) < 1e-05 &&
               left.Burasagari == right.Burasagari &&
               left.ConsecutiveHyphens == right.ConsecutiveHyphens &&
               left.EveryLineComposer == right.EveryLineComposer &&
               Math.Abs(left.FirstLineIndent - right.FirstLineIndent) < 1e-05 &&
               ArrayUtils2.ArrayEquals<double>(left.GlyphSpacing, right.GlyphSpacing) &&
               left.Hanging == right.Hanging &&
               left.HyphenatedWordSize == right.HyphenatedWordSize &&
               Math.Abs(left.SpaceBefore - right.SpaceBefore) < 1e-05 &&
               Math.Abs(left.SpaceAfter - right.SpaceAfter) < 1e-05 &&
               Math.Abs(left.StartIndent - right.StartIndent) < 1e-05 &&
               Math.Abs(left.EndIndent - right.EndIndent) < 1e-05 &&
               left.KinsokuOrder == right.KinsokuOrder &&
               left.Justification == right.Justification &&
               left.PreHyphen == right.PreHyphen &&
               left.PostHyphen == right.PostHyphen &&
               ArrayUtils2.ArrayEquals<double>(left.WordSpacing, right.WordSpacing) &&
               Math.Abs(left.Zone - right.Zone) < 1e-05 &&
               ArrayUtils2.ArrayEquals<double>(left.LetterSpacing, right.LetterSpacing);
    }

    /// <summary>
    /// Returns true only when all 24 compared character fields match; FontName is not among them,
    /// so two styles that differ only in font name compare equal.
    /// </summary>
    public static bool AreCharacterStylesEqual(ITextStyle left, ITextStyle right)
    {
        // FontSize, Leading, BaselineShift and both scales use the 1e-05 tolerance; AutoLeading,
        // Tracking and the remaining fields must be exactly equal.
        return left.FillColor == right.FillColor &&
               Math.Abs(left.FontSize - right.FontSize) < 1e-05 &&
               left.HindiNumbers == right.HindiNumbers &&
               left.Kerning == right.Kerning &&
               left.AutoKerning == right.AutoKerning &&
               left.AutoLeading == right.AutoLeading &&
               Math.Abs(left.Leading - right.Leading) < 1e-05 &&
               left.StrokeColor == right.StrokeColor &&
               left.Tracking == right.Tracking &&
               left.FontIndex == right.FontIndex &&
               left.FauxBold == right.FauxBold &&
               left.FauxItalic == right.FauxItalic &&
               left.Underline == right.Underline &&
               left.Strikethrough == right.Strikethrough &&
               left.FontBaseline == right.FontBaseline &&
               Math.Abs(left.BaselineShift - right.BaselineShift) < 1e-05 &&
               left.FontCaps == right.FontCaps &&
               left.StandardLigatures == right.StandardLigatures &&
               left.DiscretionaryLigatures == right.DiscretionaryLigatures &&
               left.ContextualAlternates == right.ContextualAlternates &&
               left.Fractions == right.Fractions &&
               left.LanguageIndex == right.LanguageIndex &&
               Math.Abs(left.VerticalScale - right.VerticalScale) < 1e-05 &&
               Math.Abs(left.HorizontalScale - right.HorizontalScale) < 1e-05;
    }

    /// <summary>
    /// Copies the same character fields that AreCharacterStylesEqual compares, plus FontName when
    /// the source has one; the target is changed in place.
    /// </summary>
    public static void CopyCharacterStyle(IRangeSettable target, IRangeSettable source)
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
        target.VerticalScale = source.VerticalScale;
        target.HorizontalScale = source.HorizontalScale;
        // FontIndex and LanguageIndex are set through methods rather than property assignment,
        // unlike the other fields.
        target.SetFontIndex(source.FontIndex);
        target.SetMaximum(source.LanguageIndex);

        // A null or empty source name is skipped, so the target keeps its existing FontName in
        // that case.
        if (!String.IsNullOrEmpty(source.FontName))
            target.FontName = source.FontName;
    }

    /// <summary>
    /// Copies exactly the 21 fields that AreParagraphStylesEqual compares, one assignment each,
    /// into the target in place.
    /// </summary>
    public static void CopyParagraphStyle(IParagraphFormat target, IParagraphFormat source)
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
        target.PreHyphen = source.PreHyphen;
        target.PostHyphen = source.PostHyphen;
        target.WordSpacing = source.WordSpacing;
        target.Zone = source.Zone;
        target.LetterSpacing = source.LetterSpacing;
    }
}
