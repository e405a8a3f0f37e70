/*
 * Converts between string tokens and the enums for footnote and endnote placement, section layout,
 * headers and footers, page alignment, chapter separators, line numbering, page borders,
 * orientation and section start. Most Parse methods accept two spellings for a value and return a
 * fixed fallback for anything unmatched, including null, since a null string matches no case. Most
 * Format methods take an alternate flag that picks which of the two spellings to emit, so a value
 * parsed from either spelling can be written back in either. Unlisted enum values format as an
 * empty string, except for header/footer types, which throw.
 */
using System;
using ZenbeMex;
using ZenbeMex.Notes;

internal static class FootnoteRuleMapper
{
    /// <summary>
    /// Matching is exact and case-sensitive: "RSTPG" and "EACHPGSECT" both give RestartPage, and
    /// "Continuous" with a capital letter falls through to the Continuous fallback anyway.
    /// </summary>
    internal static FootnoteNumberingRule ParseFootnoteNumberingRule(string value)
    {
        switch (value)
        {
            case ("continuous"):
                return FootnoteNumberingRule.Continuous;
            case "RSTPG":
            case "EACHPGSECT":
                return FootnoteNumberingRule.RestartPage;
            case "RSTSECT":
            case "EACHSECT":
                return FootnoteNumberingRule.RestartSection;
        }
        return FootnoteNumberingRule.Continuous;
    }

    internal static string FormatFootnoteNumberingRule(FootnoteNumberingRule rule, bool alternate)
    {
        // This check runs before the switch, so whichever member is the enum's zero value yields
        // an empty string here rather than its token.
        if (rule == default(FootnoteNumberingRule))
        {
            return string.Empty;
        }

        switch (rule)
        {
            case (FootnoteNumberingRule.Continuous):
                return "continuous";
            case FootnoteNumberingRule.RestartSection:
                return alternate ? "EACHSECT" : "RSTSECT";
            case FootnoteNumberingRule.RestartPage:
                return alternate ? "EACHPGSECT" : "RSTPG";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// "NONE" parses as Grid, not as the absence of a grid, and FormatSectionLayoutMode emits
    /// "NONE" for Grid when alternate is set, so the pair round-trips. Any other string gives
    /// SectionLayoutMode.Default.
    /// </summary>
    internal static SectionLayoutMode ParseSectionLayoutMode(string value)
    {
        switch (value)
        {
            case ("NONE"):
            case "docGrid":
                return SectionLayoutMode.Grid;
            case "linesAndChars":
                return SectionLayoutMode.LineGrid;
            case "gridCharsOnly":
            case "gridChars":
                return SectionLayoutMode.SnapToChars;
        }
        return SectionLayoutMode.Default;
    }

    internal static string FormatSectionLayoutMode(SectionLayoutMode mode, bool alternate)
    {
        switch (mode)
        {
            case (SectionLayoutMode.Grid):
                return alternate ? "NONE" : "docGrid";
            case SectionLayoutMode.LineGrid:
                return "linesAndChars";
            case SectionLayoutMode.SnapToChars:
                return alternate ? "gridCharsOnly" : "gridChars";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// The string picks only even, first or primary, and isHeader picks the family. For example,
    /// ("FIRST", false) gives FooterFirst, and ("odd", true) falls back to HeaderPrimary.
    /// </summary>
    internal static HeaderFooterType ParseHeaderFooterType(string value, bool isHeader)
    {
        switch (value)
        {
            case ("EVEN"):
                return isHeader ? HeaderFooterType.HeaderEven : HeaderFooterType.FooterEven;
            case "FIRST":
                return isHeader ? HeaderFooterType.HeaderFirst : HeaderFooterType.FooterFirst;
        }
        return isHeader ? HeaderFooterType.HeaderPrimary : HeaderFooterType.FooterPrimary;
    }

    /// <summary>
    /// Headers and footers share tokens, so the header/footer distinction is lost here and has to
    /// be supplied as isHeader when parsing back. This is the only Format method that throws on an
    /// unlisted value.
    /// </summary>
    internal static string FormatHeaderFooterType(HeaderFooterType type, bool alternate)
    {
        switch (type)
        {
            case HeaderFooterType.HeaderEven:
            case HeaderFooterType.FooterEven:
                return "EVEN";
            case HeaderFooterType.HeaderFirst:
            case HeaderFooterType.FooterFirst:
                return "FIRST";
            case HeaderFooterType.HeaderPrimary:
            case HeaderFooterType.FooterPrimary:
                return alternate ? "default" : "DEFAULT";
            default:
                throw new InvalidOperationException("Unsupported header/footer type.");
        }
    }

    /// <summary>
    /// "DOCEND" means BottomOfPage here but EndOfDocument in ParseEndnotePosition, so the caller
    /// must pick the parser by note kind before reading that token.
    /// </summary>
    internal static FootnotePosition ParseFootnotePosition(string value)
    {
        switch (value)
        {
            case ("pgBottom"):
            case "DOCEND":
                return FootnotePosition.BottomOfPage;
            case "beneathText":
            case "TEXT_DOWN":
                return FootnotePosition.BeneathText;
        }
        return FootnotePosition.BottomOfPage;
    }

    internal static EndnotePosition ParseEndnotePosition(string value)
    {
        switch (value)
        {
            case ("SECTEND"):
            case "SectEnd":
                return EndnotePosition.EndOfSection;
            case "DOCEND":
            case "DocEnd":
                return EndnotePosition.EndOfDocument;
        }
        return EndnotePosition.EndOfDocument;
    }

    /// <summary>
    /// The non-alternate spelling of BottomOfPage is "DOCEND", matching the second token
    /// ParseFootnotePosition accepts.
    /// </summary>
    internal static string FormatFootnotePosition(FootnotePosition position, bool alternate)
    {
        switch (position)
        {
            case FootnotePosition.BottomOfPage:
                return alternate ? "pgBottom" : "DOCEND";
            case FootnotePosition.BeneathText:
                return alternate ? "beneathText" : "TEXT_DOWN";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// With alternate set, both values use mixed case ("SectEnd", "DocEnd"). Otherwise they use
    /// upper case. ParseEndnotePosition accepts both forms.
    /// </summary>
    internal static string FormatEndnotePosition(EndnotePosition position, bool alternate)
    {
        switch (position)
        {
            case EndnotePosition.EndOfSection:
                return alternate ? "SectEnd" : "SECTEND";
            case EndnotePosition.EndOfDocument:
                return alternate ? "DocEnd" : "DOCEND";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Only upper-case tokens match, so "center" or "Center" falls back to Top.
    /// </summary>
    internal static PageVerticalAlignment ParsePageVerticalAlignment(string value)
    {
        switch (value)
        {
            case ("TOP"):
                return PageVerticalAlignment.Top;
            case "CENTER":
                return PageVerticalAlignment.Center;
            case "JUSTIFY":
                return PageVerticalAlignment.Justify;
            case "BOTTOM":
                return PageVerticalAlignment.Bottom;
        }
        return PageVerticalAlignment.Top;
    }

    /// <summary>
    /// There is a single spelling per value, so no alternate flag is needed.
    /// </summary>
    internal static string FormatPageVerticalAlignment(PageVerticalAlignment alignment)
    {
        switch (alignment)
        {
            case PageVerticalAlignment.Top:
                return "TOP";
            case PageVerticalAlignment.Center:
                return "CENTER";
            case PageVerticalAlignment.Justify:
                return "JUSTIFY";
            case PageVerticalAlignment.Bottom:
                return "BOTTOM";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// "space" parses to EmDash and "narrow" to EnDash. FormatChapterPageSeparator emits these
    /// words when alternate is false and the dash names when it is true. Unmatched input gives
    /// Hyphen.
    /// </summary>
    internal static ChapterPageSeparator ParseChapterPageSeparator(string value)
    {
        switch (value)
        {
            case "Hyphen":
                return ChapterPageSeparator.Hyphen;
            case "Period":
                return ChapterPageSeparator.Period;
            case "Colon":
                return ChapterPageSeparator.Colon;
            case "EmDash":
            case "space":
                return ChapterPageSeparator.EmDash;
            case "EnDash":
            case "narrow":
                return ChapterPageSeparator.EnDash;
        }
        return ChapterPageSeparator.Hyphen;
    }

    internal static string FormatChapterPageSeparator(ChapterPageSeparator separator, bool alternate)
    {
        switch (separator)
        {
            case ChapterPageSeparator.Hyphen:
                return "Hyphen";
            case ChapterPageSeparator.Period:
                return "Period";
            case ChapterPageSeparator.Colon:
                return "Colon";
            case ChapterPageSeparator.EmDash:
                return alternate ? "EmDash" : "space";
            case ChapterPageSeparator.EnDash:
                return alternate ? "EnDash" : "narrow";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// The fallback here is RestartPage, not Continuous: any string other than the five listed,
    /// null included, restarts numbering on each page.
    /// </summary>
    internal static LineNumberRestartMode ParseLineNumberRestartMode(string value)
    {
        switch (value)
        {
            case ("continuous"):
                return LineNumberRestartMode.Continuous;
            case "RstPage":
            case "NewPage":
                return LineNumberRestartMode.RestartPage;
            case "NewSection":
            case "RestartSection":
                return LineNumberRestartMode.RestartSection;
        }
        return LineNumberRestartMode.RestartPage;
    }

    /// <summary>
    /// Continuous has one spelling regardless of alternate.
    /// </summary>
    internal static string FormatLineNumberRestartMode(LineNumberRestartMode mode, bool alternate)
    {
        switch (mode)
        {
            case LineNumberRestartMode.Continuous:
                return "continuous";
            case LineNumberRestartMode.RestartPage:
                return alternate ? "NewPage" : "RstPage";
            case LineNumberRestartMode.RestartSection:
                return alternate ? "RestartSection" : "NewSection";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Only the lower-case words match; anything else measures from the page edge.
    /// </summary>
    internal static PageBorderDistanceFrom ParsePageBorderDistanceFrom(string value)
    {
        switch (value)
        {
            case ("page"):
                return PageBorderDistanceFrom.PageEdge;
            case "text":
                return PageBorderDistanceFrom.Text;
        }
        return PageBorderDistanceFrom.PageEdge;
    }

    internal static string FormatPageBorderDistanceFrom(PageBorderDistanceFrom distanceFrom)
    {
        switch (distanceFrom)
        {
            case PageBorderDistanceFrom.Text:
                return "text";
            case PageBorderDistanceFrom.PageEdge:
                return "page";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Two spellings are accepted: camel case and Pascal case. "notFirstPage" and "OtherPages" name
    /// the same value.
    /// </summary>
    internal static PageBorderAppliesTo ParsePageBorderAppliesTo(string value)
    {
        switch (value)
        {
            case ("allPages"):
            case "AllPages":
                return PageBorderAppliesTo.AllPages;
            case "firstPage":
            case "FirstPage":
                return PageBorderAppliesTo.FirstPage;
            case "notFirstPage":
            case "OtherPages":
                return PageBorderAppliesTo.OtherPages;
        }
        return PageBorderAppliesTo.AllPages;
    }

    /// <summary>
    /// Here alternate selects the Pascal-case spelling. FormatSectionStart uses the opposite
    /// convention, where alternate selects camel case.
    /// </summary>
    internal static string FormatPageBorderAppliesTo(PageBorderAppliesTo appliesTo, bool alternate)
    {
        switch (appliesTo)
        {
            case PageBorderAppliesTo.AllPages:
                return alternate ? "AllPages" : "allPages";
            case PageBorderAppliesTo.FirstPage:
                return alternate ? "FirstPage" : "firstPage";
            case PageBorderAppliesTo.OtherPages:
                return alternate ? "OtherPages" : "notFirstPage";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Any string other than exactly "landscape", including null, gives Portrait.
    /// </summary>
    internal static Orientation ParseOrientation(string value)
    {
        switch (value)
        {
            case ("landscape"):
                return Orientation.Landscape;
            case "portrait":
                return Orientation.Portrait;
        }
        return Orientation.Portrait;
    }

    internal static string FormatOrientation(Orientation orientation)
    {
        switch (orientation)
        {
            case (Orientation.Portrait):
                return "portrait";
            case Orientation.Landscape:
                return "landscape";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Unmatched input gives NewPage. "continuous" is the only token with a single accepted
    /// spelling.
    /// </summary>
    internal static SectionStart ParseSectionStart(string value)
    {
        switch (value)
        {
            case "continuous":
                return SectionStart.Continuous;
            case "nextColumn":
            case "NewColumn":
                return SectionStart.NewColumn;
            case "evenPage":
            case "EvenPage":
                return SectionStart.EvenPage;
            case "nextPage":
            case "NewPage":
                return SectionStart.NewPage;
            case "OddPage":
            case "oddPage":
                return SectionStart.OddPage;
        }
        return SectionStart.NewPage;
    }

    /// <summary>
    /// alternate true emits camel case ("nextPage") and false emits Pascal case ("NewPage").
    /// Continuous is the same either way.
    /// </summary>
    internal static string FormatSectionStart(SectionStart start, bool alternate)
    {
        switch (start)
        {
            case SectionStart.Continuous:
                return "continuous";
            case SectionStart.EvenPage:
                return alternate ? "evenPage" : "EvenPage";
            case SectionStart.NewColumn:
                return alternate ? "nextColumn" : "NewColumn";
            case SectionStart.NewPage:
                return alternate ? "nextPage" : "NewPage";
            case SectionStart.OddPage:
                return alternate ? "oddPage" : "OddPage";
            default:
                return string.Empty;
        }
    }
}
