/*
 * Maps section, footnote, endnote, header/footer, page border, line numbering and page layout enum
 * values to and from strings that YFP.O returns for fixed keys. Each enum has a parser and a
 * writer that use the same keys. Where a writer takes a flag, the flag picks one key of a pair,
 * and the parser matches both keys of that pair or reaches the same value through its fallback.
 * Each parser returns a fixed default for a string that matches none of its keys. Every writer
 * except the header/footer one returns string.Empty for an enum value it doesn't handle; that one
 * throws. No state is shared, so the methods can be called in any order.
 */
using System;
using System.Linq;
using ZenbeMex.Notes;
using ZenbeMex;

/// <summary>
/// Converts section, note and page settings to and from their attribute strings.
/// </summary>
internal static class SectionValueConverter
{
	#region Footnote and endnote

    /// <summary>
    /// Three keys are checked, and any other string falls back to Continuous, the same result the
    /// first test gives. The Continuous key is the same one the line number restart and section
    /// start parsers test for their continuous values.
    /// </summary>
    internal static FootnoteNumberingRule ToFootnoteRule(string value)
    {
        if (value == YFP.O(-746533834))
            return FootnoteNumberingRule.Continuous;
        // The two keys here are the pair ToString chooses between with isEdnRule. For example, a
        // RestartSection written with either flag value reads back as RestartSection.
        if (value == YFP.O(-746533849) || value == YFP.O(-746533866))
            return FootnoteNumberingRule.RestartSection;
        if (value == YFP.O(-746533882) || value == YFP.O(-746480972))
            return FootnoteNumberingRule.RestartPage;
        return FootnoteNumberingRule.Continuous;
    }

    /// <summary>
    /// isEdnRule selects the first key of each pair when true and the second when false. Continuous
    /// is written as string.Empty, not as the key ToFootnoteRule tests first, so only
    /// RestartSection and RestartPage are written with their keys.
    /// </summary>
    internal static string ToString(FootnoteNumberingRule value, bool isEdnRule)
    {
        switch (value)
        {
            case FootnoteNumberingRule.Continuous:
                // Written as an empty string rather than a key, unlike the continuous cases in the
                // line number and section start writers.
                return string.Empty;
            case FootnoteNumberingRule.RestartSection:
                return isEdnRule ? YFP.O(-746533849) : YFP.O(-746533866);
            case FootnoteNumberingRule.RestartPage:
                return isEdnRule ? YFP.O(-746533882) : YFP.O(-746480972);
        }

        return string.Empty;
    }
	#endregion

	#region SectionLayoutMode

	/// <summary>
	/// Grid and SnapToChars each accept both keys of the pair the writer picks from, and LineGrid
	/// accepts one key. Any other string gives Default.
	/// </summary>
	internal static SectionLayoutMode LayoutModeFromString(string mode)
    {
        if (mode == YFP.O(-746533387) || mode == YFP.O(-746533407))
            return SectionLayoutMode.Grid;
        if (mode == YFP.O(-746533409))
            return SectionLayoutMode.LineGrid;
        if (mode == YFP.O(-746533437) || mode == YFP.O(-746533443))
            return SectionLayoutMode.SnapToChars;
        return SectionLayoutMode.Default;
    }

    /// <summary>
    /// isExactLines chooses the first key of the Grid and SnapToChars pairs when true and the
    /// second when false. LineGrid is written the same either way, and Default or any unlisted
    /// value gives string.Empty.
    /// </summary>
    internal static string ToString(SectionLayoutMode mode, bool isExactLines)
    {
        switch (mode)
        {
            case SectionLayoutMode.Grid:
                return isExactLines ? YFP.O(-746533387) : YFP.O(-746533407);
            case SectionLayoutMode.LineGrid:
                return YFP.O(-746533409);
            case SectionLayoutMode.SnapToChars:
                return isExactLines ? YFP.O(-746533437) : YFP.O(-746533443);
            default:
                return string.Empty;
        }
    }
    #endregion

    #region HeaderFooterType

	/// <summary>
	/// One key stands for both the even header and the even footer, and another for both first-page
	/// variants, so isHeader alone decides which member is returned. Any other string gives the
	/// primary header or primary footer.
	/// </summary>
	internal static HeaderFooterType FromString(string type, bool isHeader)
    {
        if (type == YFP.O(-746425180))
            return isHeader ? HeaderFooterType.HeaderEven : HeaderFooterType.FooterEven;
        if (type == YFP.O(-745930501))
            return isHeader ? HeaderFooterType.HeaderFirst : HeaderFooterType.FooterFirst;
        return isHeader ? HeaderFooterType.HeaderPrimary : HeaderFooterType.FooterPrimary;
    }

    /// <summary>
    /// Header and footer variants are written as the same string, so the caller must track which
    /// one it is writing. Only the primary case depends on isOoxml. A value outside the six listed
    /// cases throws InvalidOperationException instead of returning string.Empty as the other
    /// writers do.
    /// </summary>
    internal static string ToString(HeaderFooterType type, bool isOoxml)
    {
        switch (type)
        {
            case HeaderFooterType.HeaderEven:
            case HeaderFooterType.FooterEven:
                return YFP.O(-746425180);
            case HeaderFooterType.HeaderFirst:
            case HeaderFooterType.FooterFirst:
                return YFP.O(-745930501);
            case HeaderFooterType.HeaderPrimary:
            case HeaderFooterType.FooterPrimary:
                return isOoxml ? YFP.O(-745677046) : YFP.O(-746425169);
            default:
                throw new InvalidOperationException(YFP.O(-746533463));
        }
    }
	#endregion

	#region FootnotePosition

	internal static FootnotePosition FromFootnotePosition(string pos)
    {
        // Both keys of the pair written by ToString(FootnotePosition, bool) are accepted here.
        if (pos == YFP.O(-746533493) || pos == YFP.O(-746533532))
            return FootnotePosition.BottomOfPage;
        if (pos == YFP.O(-746533546) || pos == YFP.O(-746481101))
            return FootnotePosition.BeneathText;
        // The fallback gives BottomOfPage, the same result as the first pair of keys.
        return FootnotePosition.BottomOfPage;
    }

    internal static EndnotePosition FromEndnotePosition(string pos)
    {
        // Both keys of the pair that ToString(EndnotePosition, bool) chooses between with isEdnPr
        // are accepted.
        if (pos == YFP.O(-746533568) || pos == YFP.O(-746533578))
            return EndnotePosition.EndOfSection;
        if (pos == YFP.O(-746533595) || pos == YFP.O(-746533590))
            return EndnotePosition.EndOfDocument;
        // The fallback gives EndOfDocument, the same result as the second pair of keys.
        return EndnotePosition.EndOfDocument;
    }

    internal static string ToString(FootnotePosition position, bool isFtnPr)
    {
        // isFtnPr selects the first key of each pair when true and the second when false.
        // FromFootnotePosition reads both, so the flag doesn't change the value read back.
        switch (position)
        {
            case FootnotePosition.BottomOfPage:
                return isFtnPr ? YFP.O(-746533493) : YFP.O(-746533532);
            case FootnotePosition.BeneathText:
                return isFtnPr ? YFP.O(-746533546) : YFP.O(-746481101);
        }

        return string.Empty;
    }

    #endregion
    /// <summary>
    /// Converts the value of <see cref="EndnotePosition"/> to a string.
    /// </summary>
    internal static string ToString(EndnotePosition position, bool isEdnPr)
    {
        // isEdnPr chooses the key in the same way, and values outside the two cases give
        // string.Empty.
        switch (position)
        {
            case EndnotePosition.EndOfSection:
                return isEdnPr ? YFP.O(-746533568) : YFP.O(-746533578);
            case EndnotePosition.EndOfDocument:
                return isEdnPr ? YFP.O(-746533595) : YFP.O(-746533590);
        }
        return string.Empty;
    }

    /// <summary>
    /// Converts the string to a value of <see cref="PageVerticalAlignment"/>.
    /// </summary>
    internal static PageVerticalAlignment VAlignFromString(string value)
    {
        // Each alignment has one key, and VAlignToString writes the same keys with no flag. A
        // string that matches none of the four keys gives Top.
        if (value == YFP.O(-745915371))
            return PageVerticalAlignment.Top;
        if (value == YFP.O(-745852419))
            return PageVerticalAlignment.Center;
        if (value == YFP.O(-745996094))
            return PageVerticalAlignment.Justify;
        if (value == YFP.O(-746005070))
            return PageVerticalAlignment.Bottom;
        return PageVerticalAlignment.Top;
    }

    /// <summary>
    /// Converts the value of <see cref="PageVerticalAlignment"/> to a string.
    /// </summary>
    internal static string VAlignToString(PageVerticalAlignment vAlign)
    {
        switch (vAlign)
        {
            case PageVerticalAlignment.Top:
                return YFP.O(-745915371);
            case PageVerticalAlignment.Center:
                return YFP.O(-745852419);
            case PageVerticalAlignment.Justify:
                return YFP.O(-745996094);
            case PageVerticalAlignment.Bottom:
                return YFP.O(-746005070);
        }
        return string.Empty;
    }

    /// <summary>
    /// Converts the string to a value of <see cref="ChapterPageSeparator"/>.
    /// </summary>
    internal static ChapterPageSeparator ChapterPageSepFromString(string value)
    {
        // The hyphen, period and colon separators have one key each.
        if (value == YFP.O(-745836671))
            return ChapterPageSeparator.Hyphen;
        if (value == YFP.O(-745836682))
            return ChapterPageSeparator.Period;
        if (value == YFP.O(-745837315))
            return ChapterPageSeparator.Colon;
        // The dash separators each accept two keys, the pair that ChapterPageSepToString chooses
        // between with isOoxml. Anything else falls back to Hyphen.
        if (value == YFP.O(-746533608) || value == YFP.O(-746532110))
            return ChapterPageSeparator.EmDash;
        if (value == YFP.O(-746533619) || value == YFP.O(-746532128))
            return ChapterPageSeparator.EnDash;
        return ChapterPageSeparator.Hyphen;
    }

    /// <summary>
    /// Converts the value of <see cref="ChapterPageSeparator"/> to a string.
    /// </summary>
    internal static string ChapterPageSepToString(ChapterPageSeparator sep, bool isOoxml)
    {
        // isOoxml only changes the keys for EmDash and EnDash. Hyphen, Period and Colon are
        // written identically in both forms.
        switch (sep)
        {
            case ChapterPageSeparator.Hyphen:
                return YFP.O(-745836671);
            case ChapterPageSeparator.Period:
                return YFP.O(-745836682);
            case ChapterPageSeparator.Colon:
                return YFP.O(-745837315);
            case ChapterPageSeparator.EmDash:
                return isOoxml ? YFP.O(-746533608) : YFP.O(-746532110);
            case ChapterPageSeparator.EnDash:
                return isOoxml ? YFP.O(-746533619) : YFP.O(-746532128);
        }
        return string.Empty;
    }

    /// <summary>
    /// Converts the string to a value of <see cref="LineNumberRestartMode"/>.
    /// </summary>
    internal static LineNumberRestartMode RestartModeFromString(string value)
    {
        // Unlike ToFootnoteRule, a string that matches no key gives RestartPage here, not
        // Continuous, even though the Continuous key is the same one.
        if (value == YFP.O(-746533834))
            return LineNumberRestartMode.Continuous;
        if (value == YFP.O(-746532138) || value == YFP.O(-746532156))
            return LineNumberRestartMode.RestartPage;
        if (value == YFP.O(-746532149) || value == YFP.O(-746532188))
            return LineNumberRestartMode.RestartSection;
        return LineNumberRestartMode.RestartPage;
    }

    /// <summary>
    /// Converts the value of <see cref="LineNumberRestartMode"/> to a string.
    /// </summary>
    internal static string ToString(LineNumberRestartMode restartMode, bool isOoxml)
    {
        // Continuous is written with its key in both forms, while isOoxml picks one key of each
        // pair for RestartPage and RestartSection. For example, RestartSection with isOoxml false
        // writes the second key of its pair, and RestartModeFromString maps it back to
        // RestartSection.
        switch (restartMode)
        {
            case LineNumberRestartMode.Continuous:
                return YFP.O(-746533834);
            case LineNumberRestartMode.RestartPage:
                return isOoxml ? YFP.O(-746532138) : YFP.O(-746532156);
            case LineNumberRestartMode.RestartSection:
                return isOoxml ? YFP.O(-746532149) : YFP.O(-746532188);
        }
        return string.Empty;
    }

    /// <summary>
    /// Converts the string to a value of <see cref="PageBorderDistanceFrom"/>.
    /// </summary>
    internal static PageBorderDistanceFrom DistanceFromFromString(string value)
    {
        // A string that matches neither key gives PageEdge.
        if (value == YFP.O(-746005450))
            return PageBorderDistanceFrom.PageEdge;
        if (value == YFP.O(-745953499))
            return PageBorderDistanceFrom.Text;
        return PageBorderDistanceFrom.PageEdge;
    }

    /// <summary>
    /// Converts the value of <see cref="PageBorderDistanceFrom"/> to a string.
    /// </summary>
    internal static string ToString(PageBorderDistanceFrom distanceFrom)
    {
        // There is no flag, so each value is written with the single key DistanceFromFromString
        // tests for it.
        switch (distanceFrom)
        {
            case PageBorderDistanceFrom.Text:
                return YFP.O(-745953499);
            case PageBorderDistanceFrom.PageEdge:
                return YFP.O(-746005450);
        }
        return string.Empty;
    }

    /// <summary>
    /// Converts the string to a value of <see cref="PageBorderAppliesTo"/>.
    /// </summary>
    internal static PageBorderAppliesTo AppliesToFromString(string value)
    {
        // Each value accepts both keys of the pair the writer chooses between with isOoxml. A
        // string that matches none of the six keys gives AllPages.
        if (value == YFP.O(-746532202) || value == YFP.O(-746532219))
            return PageBorderAppliesTo.AllPages;
        if (value == YFP.O(-746532235) || value == YFP.O(-746532251))
            return PageBorderAppliesTo.FirstPage;
        if (value == YFP.O(-746532266) || value == YFP.O(-746532287))
            return PageBorderAppliesTo.OtherPages;
        return PageBorderAppliesTo.AllPages;
    }

    /// <summary>
    /// Converts the value of <see cref="PageBorderAppliesTo"/> to a string.
    /// </summary>
    internal static string ToString(PageBorderAppliesTo appliesTo, bool isOoxml)
    {
        // isOoxml selects the first key of each pair when true and the second when false.
        switch (appliesTo)
        {
            case PageBorderAppliesTo.AllPages:
                return isOoxml ? YFP.O(-746532202) : YFP.O(-746532219);
            case PageBorderAppliesTo.FirstPage:
                return isOoxml ? YFP.O(-746532235) : YFP.O(-746532251);
            case PageBorderAppliesTo.OtherPages:
                return isOoxml ? YFP.O(-746532266) : YFP.O(-746532287);
        }
        return string.Empty;
    }

    /// <summary>
    /// Converts the string to a value of <see cref="Orientation"/>.
    /// </summary>
    internal static Orientation OrientationFromString(string value)
    {
        // A string that matches neither key gives Portrait.
        if (value == YFP.O(-746351492))
            return Orientation.Landscape;
        if (value == YFP.O(-746351508))
            return Orientation.Portrait;
        return Orientation.Portrait;
    }

    /// <summary>
    /// Converts the value of <see cref="Orientation"/> to a string.
    /// </summary>
    internal static string ToString(Orientation orientation)
    {
        switch (orientation)
        {
            case Orientation.Portrait:
                return YFP.O(-746351508);
            case Orientation.Landscape:
                return YFP.O(-746351492);
        }
        return string.Empty;
    }

    /// <summary>
    /// Converts the string to a value of <see cref="SectionStart"/>.
    /// </summary>
    internal static SectionStart SectStartFromString(string value)
    {
        // Continuous has one key, shared with the footnote rule and line number restart parsers.
        // The other four starts accept both keys of their isOoxml pair. Anything else gives
        // NewPage.
        if (value == YFP.O(-746533834))
            return SectionStart.Continuous;
        if (value == YFP.O(-746532305) || value == YFP.O(-746531844))
            return SectionStart.EvenPage;
        if (value == YFP.O(-746532290) || value == YFP.O(-746531876))
            return SectionStart.NewColumn;
        if (value == YFP.O(-746532322) || value == YFP.O(-746531860))
            return SectionStart.NewPage;
        if (value == YFP.O(-746532339) || value == YFP.O(-746531890))
            return SectionStart.OddPage;
        return SectionStart.NewPage;
    }

    /// <summary>
    /// Converts the value of <see cref="SectionStart"/> to a string.
    /// </summary>
    internal static string ToString(SectionStart sectStart, bool isOoxml)
    {
        // isOoxml picks one key of each pair. Continuous is written the same in both forms, and
        // values outside the five cases give string.Empty.
        switch (sectStart)
        {
            case SectionStart.Continuous:
                return YFP.O(-746533834);
            case SectionStart.EvenPage:
                return isOoxml ? YFP.O(-746532305) : YFP.O(-746531844);
            case SectionStart.NewColumn:
                return isOoxml ? YFP.O(-746532290) : YFP.O(-746531876);
            case SectionStart.NewPage:
                return isOoxml ? YFP.O(-746532322) : YFP.O(-746531860);
            case SectionStart.OddPage:
                return isOoxml ? YFP.O(-746532339) : YFP.O(-746531890);
        }
        return string.Empty;
    }
}
