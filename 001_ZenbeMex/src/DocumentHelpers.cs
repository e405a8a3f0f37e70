/*
 * Groups stateless helpers for document handling around a few read-only tables set once in the
 * static constructor: paper sizes matched within a tolerance, a header and footer sort key, and
 * the recognised quote marks. Character script detection runs from ClassifyScript's fixed ranges,
 * through ResolveScript's font hint, to GetFontScript's complex-script override. Texture indices
 * convert to shading ratios and back in steps of 0.025, and such ratios drive BlendColors. Other
 * helpers normalize quotes and line breaks, map header, footer and separator kinds to story types,
 * add a paragraph at the end of composite nodes when needed, and pack arguments for calls into
 * DocumentBridge.
 */
using System;
using System.Text;
using ZenbeMex;
using ZenbeMex.Markup;
using ZenbeMex.Notes;
using ZenbeMex.Themes;

internal static class DocumentHelpers
{
    /// <summary>
    /// Indexed by the integer value of PaperSize. Entries 0 to 18 are set in the static constructor
    /// from width and height pairs, and any further slot stays an empty Size. FindMatchingPaperSize
    /// scans it in index order.
    /// </summary>
    private static readonly System.Drawing.Size[] PaperSizes;
    /// <summary>
    /// Matching tolerance handed to GeometryUtil.bplv, derived once from PointConverter.dosf(2d).
    /// </summary>
    private static readonly int PaperSizeTolerance;
    /// <summary>
    /// Sort key per HeaderFooterType integer value, used by SortHeadersFooters: type value 0 gets
    /// key 2, 1 gets 1, 2 gets 5, 3 gets 4, 4 gets 0 and 5 gets 3.
    /// </summary>
    private static readonly int[] HeaderFooterOrder;
    /// <summary>
    /// The straight double quote plus six typographic quote marks; IsQuoted and TrimQuoteChars
    /// treat every one of them alike, with no pairing of opening and closing marks.
    /// </summary>
    private static readonly char[] QuoteChars;

    /// <summary>
    /// Runs once before the class is first used, so the tolerance and tables are ready for every
    /// helper. The pairs passed to dosg and dosl are width then height; entry 7 gives the larger
    /// value first, while entries 13 and 15 are built from the same pair.
    /// </summary>
    static DocumentHelpers()
    {
        PaperSizeTolerance = PointConverter.dosf(2d);
        HeaderFooterOrder = new int[] { 2, 1, 5, 4, 0, 3 };
        QuoteChars = new char[] { '"', '«', '»', '“', '”', '„', '‟' };
        PaperSizes = new System.Drawing.Size[EnumLength.czko(typeof(PaperSize), 20)];
        PaperSizes[0] = PointConverter.dosg(297d, 420d);
        PaperSizes[1] = PointConverter.dosg(210d, 297d);
        PaperSizes[2] = PointConverter.dosg(148d, 210d);
        PaperSizes[3] = PointConverter.dosg(250d, 353d);
        PaperSizes[4] = PointConverter.dosg(176d, 250d);
        PaperSizes[5] = PointConverter.dosl(7.25, 10.5);
        PaperSizes[6] = PointConverter.dosl(8.5, 13d);
        PaperSizes[7] = PointConverter.dosl(17d, 11d);
        PaperSizes[8] = PointConverter.dosl(8.5, 14d);
        PaperSizes[9] = PointConverter.dosl(8.5, 11d);
        PaperSizes[10] = PointConverter.dosg(110d, 220d);
        PaperSizes[11] = PointConverter.dosl(8.47, 10.83);
        PaperSizes[12] = PointConverter.dosl(5.5, 8.5);
        PaperSizes[13] = PointConverter.dosl(11d, 17d);
        PaperSizes[14] = PointConverter.dosl(10d, 14d);
        PaperSizes[15] = PointConverter.dosl(11d, 17d);
        PaperSizes[16] = PointConverter.dosl(4.125, 9.5);
        PaperSizes[17] = PointConverter.dosg(257d, 364d);
        PaperSizes[18] = PointConverter.dosg(182d, 257d);
    }

    internal static bool IsWithinLimit(int value)
    {
        // Strict upper bound: 4092 passes, while 4093 and above fail.
        return value < 4093;
    }

    /// <summary>
    /// Returns true when the style's fiuj() value is under the limit. Otherwise it reports a
    /// DataLoss warning naming the style to the callback, if one is given, and returns false, so a
    /// null callback gives a silent false.
    /// </summary>
    internal static bool CheckStyleSupported(Style style, IWarningCallback callback, WarningSource source)
    {
        if (IsWithinLimit(style.fiuj()))
        {
            return true;
        }
        if (callback != null)
        {
            callback.Warning(new WarningInfo(WarningType.DataLoss, source, string.Format(StringTable.cgza(1247475089), style.Name)));
        }
        return false;
    }

    /// <summary>
    /// Maps 4095 to 12287 and passes every other value through; FromSentinel is the reverse.
    /// Example: ToSentinel(4095) is 12287 and FromSentinel returns it to 4095, but an input of
    /// 12287 passes ToSentinel unchanged and then comes back from FromSentinel as 4095.
    /// </summary>
    internal static int ToSentinel(int value)
    {
        if (value != 4095)
        {
            return value;
        }
        return 12287;
    }

    internal static int FromSentinel(int value)
    {
        if (value != 12287)
        {
            return value;
        }
        return 4095;
    }

    /// <summary>
    /// Appends a new Paragraph created for the node's Document, but only when
    /// NeedsTrailingParagraph reports that the node does not already end in one.
    /// </summary>
    internal static void EnsureTrailingParagraph(CompositeNode node)
    {
        if (NeedsTrailingParagraph(node))
        {
            node.AppendChild<Paragraph>(new Paragraph(node.Document));
        }
    }

    /// <summary>
    /// Looks at the node returned by fcvc(). No node means a paragraph is needed and a Paragraph
    /// means it is not. A structured document tag is first updated through fhbs() and then checked
    /// recursively, so a tag whose own content ends in a paragraph counts as a paragraph ending.
    /// Any other node type requires one.
    /// </summary>
    internal static bool NeedsTrailingParagraph(CompositeNode node)
    {
        Node last = node.fcvc();
        if (last == null)
        {
            return true;
        }
        switch (last.NodeType)
        {
            case NodeType.Paragraph:
                return false;
            case NodeType.StructuredDocumentTag:
                ((StructuredDocumentTag)last).fhbs();
                return NeedsTrailingParagraph((CompositeNode)last);
            default:
                return true;
        }
    }

    /// <summary>
    /// Returns true at once when fhfw() yields a paragraph, or a composite node that already ends
    /// in a paragraph.
    /// </summary>
    internal static bool IsInStory(Paragraph paragraph)
    {
        CompositeNode next = paragraph.fhfw() as CompositeNode;
        if (next != null)
        {
            if (next.NodeType == NodeType.Paragraph || !NeedsTrailingParagraph(next))
            {
                return true;
            }
        }
        // Otherwise climbs from the paragraph through ParentNode while fhgb() is null, stopping at
        // a Body, Cell, Comment or Footnote. Reaching one of those gives false, while running out
        // of parents or meeting a node whose fhgb() is not null gives true.
        Node current = paragraph;
        while (current != null
            && current.NodeType != NodeType.Body
            && current.NodeType != NodeType.Cell
            && current.NodeType != NodeType.Comment
            && current.NodeType != NodeType.Footnote)
        {
            current = current.fhgb() == null ? current.ParentNode : null;
        }
        return current == null;
    }

    /// <summary>
    /// Checks run in order and the first hit wins: 0 to 127 is Ascii, then the two CharClassifier
    /// far-east tests (apeg for code points up to 65535, apeh above that), then the fixed
    /// complex-script ranges, then apes. Example: 65 is Ascii, 1488 is ComplexScript unless apeg
    /// claims it first, and a value matching none of the checks is Other.
    /// </summary>
    internal static ScriptClass ClassifyScript(int ch)
    {
        if (ch >= 0 && ch <= 127)
        {
            return ScriptClass.Ascii;
        }
        if (ch <= 65535 && CharClassifier.apeg(ch))
        {
            return ScriptClass.FarEast;
        }
        if (ch > 65535 && CharClassifier.apeh(ch))
        {
            return ScriptClass.FarEast;
        }
        if (ch >= 1424 && ch <= 3583)
        {
            return ScriptClass.ComplexScript;
        }
        if (ch >= 64285 && ch <= 64335)
        {
            return ScriptClass.ComplexScript;
        }
        if (ch >= 64336 && ch <= 65023 || ch >= 65136 && ch <= 65279)
        {
            return ScriptClass.ComplexScript;
        }
        // The cast keeps only the low 16 bits, so for a code point above 65535 apes sees a
        // different value.
        if (CharClassifier.apes((char)ch))
        {
            return ScriptClass.ComplexScript;
        }
        return ScriptClass.Other;
    }

    /// <summary>
    /// Only refines characters that ClassifyScript calls Other, using the hint stored under key 400
    /// in font.ffxe(); without a hint the result stays Other.
    /// </summary>
    internal static ScriptClass ResolveScript(int ch, Font font)
    {
        ScriptClass script = ClassifyScript(ch);
        if (script != ScriptClass.Other)
        {
            return script;
        }
        object hintValue = font.ffxe().cckr(400);
        if (hintValue == null)
        {
            return script;
        }
        ScriptClass hint = (ScriptClass)hintValue;
        // A far-east hint is honoured only after these exclusions. Example: ch 300 gives Other
        // when no far-east theme font is set, and ch 1300 gives Other whatever the font.
        // Characters that pass the exclusions must still pass LocaleMatcher.cyya against the
        // font's far-east locale.
        if (hint == ScriptClass.FarEast)
        {
            if (256 <= ch && ch <= 687 && font.ThemeFontFarEast == ThemeFont.None)
            {
                return ScriptClass.Other;
            }
            if (688 <= ch && ch <= 1279)
            {
                // Excluded only when the far-east font name equals one of two table strings and no
                // far-east theme font is set.
                if (font.NameFarEast == StringTable.cgza(1247023730) || font.NameFarEast == StringTable.cgza(1247475025))
                {
                    if (font.ThemeFontFarEast == ThemeFont.None)
                    {
                        return ScriptClass.Other;
                    }
                }
            }
            if (1280 <= ch && ch <= 1423)
            {
                return ScriptClass.Other;
            }
            if (!LocaleMatcher.cyya(ch, font.LocaleIdFarEast))
            {
                return ScriptClass.Other;
            }
            return ScriptClass.FarEast;
        }
        // A complex-script hint is not applied here. Complex script comes only from
        // ClassifyScript's ranges or, in GetFontScript, from the font's ComplexScript flag.
        if (hint == ScriptClass.ComplexScript)
        {
            return ScriptClass.Other;
        }
        // Any other hint value is returned unchanged.
        return hint;
    }

    /// <summary>
    /// The font's ComplexScript flag overrides the character entirely, so even an ASCII letter in
    /// such a font gives ComplexScript.
    /// </summary>
    internal static ScriptClass GetFontScript(int ch, Font font)
    {
        if (font.ComplexScript)
        {
            return ScriptClass.ComplexScript;
        }
        return ResolveScript(ch, font);
    }

    /// <summary>
    /// Returns the argument that matches the script; values outside the four named members fall to
    /// other.
    /// </summary>
    internal static FlagValue PickByScript(ScriptClass script, FlagValue ascii, FlagValue complexScript, FlagValue farEast, FlagValue other)
    {
        switch (script)
        {
            case ScriptClass.Ascii:
                return ascii;
            case ScriptClass.ComplexScript:
                return complexScript;
            case ScriptClass.FarEast:
                return farEast;
            case ScriptClass.Other:
            default:
                return other;
        }
    }

    /// <summary>
    /// Same selection as PickByScript, applied to strings.
    /// </summary>
    internal static string PickTextByScript(ScriptClass script, string ascii, string complexScript, string farEast, string other)
    {
        switch (script)
        {
            case ScriptClass.Ascii:
                return ascii;
            case ScriptClass.ComplexScript:
                return complexScript;
            case ScriptClass.FarEast:
                return farEast;
            case ScriptClass.Other:
            default:
                return other;
        }
    }

    internal static string TrimQuotes(string text)
    {
        return Unquote(text, true);
    }

    /// <summary>
    /// With trimAll, every leading and trailing straight double quote is removed, so ""x"" becomes
    /// x. Otherwise at most one character is dropped from each end, and only where the text starts
    /// or ends with the StringTable marker.
    /// </summary>
    internal static string Unquote(string text, bool trimAll)
    {
        if (trimAll)
        {
            return text.Trim(new char[] { '"' });
        }
        if (text.StartsWith(StringTable.cgza(1247037905), StringComparison.Ordinal))
        {
            text = text.Substring(1);
        }
        if (text.EndsWith(StringTable.cgza(1247037905), StringComparison.Ordinal))
        {
            text = text.Substring(0, text.Length - 1);
        }
        return text;
    }

    /// <summary>
    /// Needs at least two characters, with the first and the last each in QuoteChars. The two marks
    /// need not match, so «abc" counts as quoted while a lone " does not.
    /// </summary>
    internal static bool IsQuoted(string text)
    {
        if (string.IsNullOrEmpty(text) || text.Length < 2)
        {
            return false;
        }
        return text.IndexOfAny(QuoteChars, 0, 1) == 0 && text.IndexOfAny(QuoteChars, text.Length - 1, 1) == text.Length - 1;
    }

    /// <summary>
    /// Strips any run of QuoteChars from both ends, so „«x»” becomes x; quote marks inside the text
    /// stay.
    /// </summary>
    internal static string TrimQuoteChars(string text)
    {
        text = text.TrimStart(QuoteChars);
        text = text.TrimEnd(QuoteChars);
        return text;
    }

    /// <summary>
    /// Inserts the text into a format string taken from StringTable.
    /// </summary>
    internal static string WrapInQuotes(string text)
    {
        return string.Format(StringTable.cgza(1247094215), text);
    }

    /// <summary>
    /// Strips every leading and trailing straight double quote, then replaces each occurrence of
    /// one StringTable string with another. DenormalizeQuoteMarks applies that replacement in the
    /// other direction and then wraps the text through WrapInQuotes.
    /// </summary>
    internal static string NormalizeQuoteMarks(string text)
    {
        text = TrimQuotes(text);
        text = text.Replace(StringTable.cgza(1247031642), StringTable.cgza(1247031650));
        return text;
    }

    internal static string DenormalizeQuoteMarks(string text)
    {
        text = text.Replace(StringTable.cgza(1247031650), StringTable.cgza(1247031642));
        text = WrapInQuotes(text);
        return text;
    }

    /// <summary>
    /// Returns the same instance when there is no line feed. CrLf is replaced before lone Lf so
    /// each pair becomes a single Cr: a\r\nb\nc becomes a\rb\rc. Doing it the other way round would
    /// turn each pair into two Cr characters.
    /// </summary>
    internal static string NormalizeLineBreaksToCr(string text)
    {
        if (text.IndexOf('\n') == -1)
        {
            return text;
        }
        StringBuilder builder = new StringBuilder(text);
        builder.Replace(ControlChar.CrLf, ControlChar.Cr);
        builder.Replace(ControlChar.Lf, ControlChar.Cr);
        return builder.ToString();
    }

    /// <summary>
    /// Always builds a new string. CrLf is replaced first so a\r\nb\rc becomes a\nb\nc; replacing
    /// lone Cr first would leave each pair as two Lf characters.
    /// </summary>
    internal static string NormalizeLineBreaksToLf(string text)
    {
        StringBuilder builder = new StringBuilder(text);
        builder.Replace(ControlChar.CrLf, ControlChar.Lf);
        builder.Replace(ControlChar.Cr, ControlChar.Lf);
        return builder.ToString();
    }

    /// <summary>
    /// The shorter overloads fill in locale 0 and the Gregorian calendar as defaults. All three end
    /// in DateFormatter.abqh, which takes the format before the date.
    /// </summary>
    internal static string FormatDate(DateTime date, string format)
    {
        return FormatDate(date, format, 0);
    }

    internal static string FormatDate(DateTime date, string format, int localeId)
    {
        return FormatDate(date, format, localeId, CalendarType.Gregorian);
    }

    internal static string FormatDate(DateTime date, string format, int localeId, CalendarType calendar)
    {
        return DateFormatter.abqh(format, date, localeId, calendar);
    }

    /// <summary>
    /// Maps the six header and footer kinds one to one and throws InvalidOperationException for any
    /// other value. ToHeaderFooterType is the exact inverse over the same six pairs.
    /// </summary>
    internal static StoryType ToStoryType(HeaderFooterType type)
    {
        switch (type)
        {
            case HeaderFooterType.FooterEven:
                return StoryType.EvenPagesFooter;
            case HeaderFooterType.FooterFirst:
                return StoryType.FirstPageFooter;
            case HeaderFooterType.FooterPrimary:
                return StoryType.PrimaryFooter;
            case HeaderFooterType.HeaderEven:
                return StoryType.EvenPagesHeader;
            case HeaderFooterType.HeaderFirst:
                return StoryType.FirstPageHeader;
            case HeaderFooterType.HeaderPrimary:
                return StoryType.PrimaryHeader;
            default:
                throw new InvalidOperationException(StringTable.cgza(1247475007));
        }
    }

    /// <summary>
    /// Same one-to-one pattern for the six footnote and endnote separator kinds, throwing on any
    /// other value.
    /// </summary>
    internal static StoryType FootnoteToStoryType(FootnoteSeparatorType type)
    {
        switch (type)
        {
            case FootnoteSeparatorType.FootnoteSeparator:
                return StoryType.FootnoteSeparator;
            case FootnoteSeparatorType.FootnoteContinuationSeparator:
                return StoryType.FootnoteContinuationSeparator;
            case FootnoteSeparatorType.FootnoteContinuationNotice:
                return StoryType.FootnoteContinuationNotice;
            case FootnoteSeparatorType.EndnoteSeparator:
                return StoryType.EndnoteSeparator;
            case FootnoteSeparatorType.EndnoteContinuationSeparator:
                return StoryType.EndnoteContinuationSeparator;
            case FootnoteSeparatorType.EndnoteContinuationNotice:
                return StoryType.EndnoteContinuationNotice;
            default:
                throw new InvalidOperationException(StringTable.cgza(1247474962));
        }
    }

    internal static HeaderFooterType ToHeaderFooterType(StoryType type)
    {
        switch (type)
        {
            case StoryType.EvenPagesFooter:
                return HeaderFooterType.FooterEven;
            case StoryType.FirstPageFooter:
                return HeaderFooterType.FooterFirst;
            case StoryType.PrimaryFooter:
                return HeaderFooterType.FooterPrimary;
            case StoryType.EvenPagesHeader:
                return HeaderFooterType.HeaderEven;
            case StoryType.FirstPageHeader:
                return HeaderFooterType.HeaderFirst;
            case StoryType.PrimaryHeader:
                return HeaderFooterType.HeaderPrimary;
            default:
                throw new InvalidOperationException(StringTable.cgza(1247474912));
        }
    }

    /// <summary>
    /// Indexes the table by the enum's integer value. A value outside the array throws
    /// IndexOutOfRangeException, and an unset slot returns an empty Size.
    /// </summary>
    internal static System.Drawing.Size GetPaperDimensions(PaperSize paperSize)
    {
        return PaperSizes[(int)paperSize];
    }

    /// <summary>
    /// Compares the given size with each table entry except PaperSize.Custom through
    /// GeometryUtil.bplv, with rotation allowed as requested and PaperSizeTolerance as the
    /// tolerance, and returns the lowest matching index. Entries 13 and 15 come from the same pair,
    /// so a size that matches both yields 13; when nothing matches, the result is Custom.
    /// </summary>
    internal static PaperSize FindMatchingPaperSize(int width, int height, bool allowRotation)
    {
        for (int i = 0; i < PaperSizes.Length; i++)
        {
            if (i != (int)PaperSize.Custom)
            {
                System.Drawing.Size size = PaperSizes[i];
                if (GeometryUtil.bplv(new System.Drawing.SizeF((float)size.Width, (float)size.Height), new System.Drawing.SizeF((float)width, (float)height), allowRotation, (double)PaperSizeTolerance))
                {
                    return (PaperSize)i;
                }
            }
        }
        return PaperSize.Custom;
    }

    /// <summary>
    /// Packs the document into a one-element argument array and invokes DocumentBridge.cuuf().eaft
    /// with the cuud() target and a fixed key; the other bridge calls below follow the same
    /// pattern.
    /// </summary>
    internal static void ProcessDocument(Document document)
    {
        object[] args = new object[1];
        args[0] = document;
        DocumentBridge.cuuf().eaft(DocumentBridge.cuud(), "?*gf?\\$i]*", args);
    }

    /// <summary>
    /// Works like ProcessDocument but goes through eafy and unboxes the result as bool, so a null
    /// or non-bool result throws.
    /// </summary>
    internal static bool QueryDocument(Document document)
    {
        object[] args = new object[1];
        args[0] = document;
        return (bool)DocumentBridge.cuuf().eafy(DocumentBridge.cuud(), "hQsJk\\$i^&", args);
    }

    /// <summary>
    /// Gives the foreground share of a shading, from 0 for None and Nil up to 1 for Solid, in steps
    /// of 0.025. Patterned textures reuse a percentage: TextureHorizontal is 0.25 and
    /// TextureDarkCross is 0.5. Unlisted values throw InvalidOperationException.
    /// </summary>
    internal static double GetTextureRatio(TextureIndex texture)
    {
        switch (texture)
        {
            case TextureIndex.TextureNone:
            case TextureIndex.TextureNil:
                return 0d;
            case TextureIndex.Texture2Pt5Percent:
                return 0.025;
            case TextureIndex.Texture5Percent:
                return 0.05;
            case TextureIndex.Texture7Pt5Percent:
                return 0.075;
            case TextureIndex.Texture10Percent:
                // This is 0.1f widened to double. TextureFromRatio still maps it back: 40 times
                // this value is about 4.00000006, which truncates to 4, Texture10Percent.
                return 0.10000000149011612;
            case TextureIndex.Texture12Pt5Percent:
                return 0.125;
            case TextureIndex.Texture15Percent:
                return 0.15;
            case TextureIndex.Texture17Pt5Percent:
                return 0.175;
            case TextureIndex.Texture20Percent:
                return 0.2;
            case TextureIndex.Texture22Pt5Percent:
                return 0.225;
            case TextureIndex.Texture25Percent:
            case TextureIndex.TextureHorizontal:
            case TextureIndex.TextureVertical:
            case TextureIndex.TextureDiagonalDown:
            case TextureIndex.TextureDiagonalUp:
                return 0.25;
            case TextureIndex.Texture27Pt5Percent:
                return 0.275;
            case TextureIndex.Texture30Percent:
            case TextureIndex.TextureDiagonalCross:
                return 0.3;
            case TextureIndex.Texture32Pt5Percent:
                return 0.325;
            case TextureIndex.TextureCross:
            case TextureIndex.Texture35Percent:
                return 0.35;
            case TextureIndex.Texture37Pt5Percent:
                return 0.375;
            case TextureIndex.Texture40Percent:
                return 0.4;
            case TextureIndex.Texture42Pt5Percent:
                return 0.425;
            case TextureIndex.Texture45Percent:
                return 0.45;
            case TextureIndex.Texture47Pt5Percent:
                return 0.475;
            case TextureIndex.Texture50Percent:
            case TextureIndex.TextureDarkHorizontal:
            case TextureIndex.TextureDarkVertical:
            case TextureIndex.TextureDarkDiagonalDown:
            case TextureIndex.TextureDarkDiagonalUp:
            case TextureIndex.TextureDarkCross:
                return 0.5;
            case TextureIndex.Texture52Pt5Percent:
                return 0.525;
            case TextureIndex.Texture55Percent:
                return 0.55;
            case TextureIndex.Texture57Pt5Percent:
                return 0.575;
            case TextureIndex.Texture60Percent:
                return 0.6;
            case TextureIndex.Texture62Pt5Percent:
                return 0.625;
            case TextureIndex.Texture65Percent:
                return 0.65;
            case TextureIndex.Texture67Pt5Percent:
                return 0.675;
            case TextureIndex.Texture70Percent:
            case TextureIndex.TextureDarkDiagonalCross:
                return 0.7;
            case TextureIndex.Texture72Pt5Percent:
                return 0.725;
            case TextureIndex.Texture75Percent:
                return 0.75;
            case TextureIndex.Texture77Pt5Percent:
                return 0.775;
            case TextureIndex.Texture80Percent:
                return 0.8;
            case TextureIndex.Texture82Pt5Percent:
                return 0.825;
            case TextureIndex.Texture85Percent:
                return 0.85;
            case TextureIndex.Texture87Pt5Percent:
                return 0.875;
            case TextureIndex.Texture90Percent:
                return 0.9;
            case TextureIndex.Texture92Pt5Percent:
                return 0.925;
            case TextureIndex.Texture95Percent:
                return 0.95;
            case TextureIndex.Texture97Pt5Percent:
                return 0.975;
            case TextureIndex.TextureSolid:
                return 1d;
            default:
                throw new InvalidOperationException(StringTable.cgza(1247474870));
        }
    }

    /// <summary>
    /// Keeps integer values 0 to 25 and 35 to 61, plus TextureNil; any other value, such as 30,
    /// becomes TextureNone.
    /// </summary>
    internal static TextureIndex ClampTexture(TextureIndex texture)
    {
        int value = (int)texture;
        if ((value >= 0 && value <= 25) || (value >= 35 && value <= 61) || texture == TextureIndex.TextureNil)
        {
            return texture;
        }
        return TextureIndex.TextureNone;
    }

    /// <summary>
    /// True only for integer values 14 to 25, which lie inside the first range that ClampTexture
    /// keeps.
    /// </summary>
    internal static bool IsPatternTexture(TextureIndex texture)
    {
        int value = (int)texture;
        return value >= 14 && value <= 25;
    }

    /// <summary>
    /// Truncates 40 times the ratio toward zero and maps each step of 0.025 to a percentage
    /// texture, never to a patterned one. Example: 0.5 gives 20, Texture50Percent, and 0.99 gives
    /// 39, Texture97Pt5Percent. A ratio of 1 or more gives TextureSolid, as does a negative ratio
    /// such as -0.05 whose product truncates below zero.
    /// </summary>
    internal static TextureIndex TextureFromRatio(double ratio)
    {
        switch ((int)(40d * ratio))
        {
            case 0:
                return TextureIndex.TextureNone;
            case 1:
                return TextureIndex.Texture2Pt5Percent;
            case 2:
                return TextureIndex.Texture5Percent;
            case 3:
                return TextureIndex.Texture7Pt5Percent;
            case 4:
                return TextureIndex.Texture10Percent;
            case 5:
                return TextureIndex.Texture12Pt5Percent;
            case 6:
                return TextureIndex.Texture15Percent;
            case 7:
                return TextureIndex.Texture17Pt5Percent;
            case 8:
                return TextureIndex.Texture20Percent;
            case 9:
                return TextureIndex.Texture22Pt5Percent;
            case 10:
                return TextureIndex.Texture25Percent;
            case 11:
                return TextureIndex.Texture27Pt5Percent;
            case 12:
                return TextureIndex.Texture30Percent;
            case 13:
                return TextureIndex.Texture32Pt5Percent;
            case 14:
                return TextureIndex.Texture35Percent;
            case 15:
                return TextureIndex.Texture37Pt5Percent;
            case 16:
                return TextureIndex.Texture40Percent;
            case 17:
                return TextureIndex.Texture42Pt5Percent;
            case 18:
                return TextureIndex.Texture45Percent;
            case 19:
                return TextureIndex.Texture47Pt5Percent;
            case 20:
                return TextureIndex.Texture50Percent;
            case 21:
                return TextureIndex.Texture52Pt5Percent;
            case 22:
                return TextureIndex.Texture55Percent;
            case 23:
                return TextureIndex.Texture57Pt5Percent;
            case 24:
                return TextureIndex.Texture60Percent;
            case 25:
                return TextureIndex.Texture62Pt5Percent;
            case 26:
                return TextureIndex.Texture65Percent;
            case 27:
                return TextureIndex.Texture67Pt5Percent;
            case 28:
                return TextureIndex.Texture70Percent;
            case 29:
                return TextureIndex.Texture72Pt5Percent;
            case 30:
                return TextureIndex.Texture75Percent;
            case 31:
                return TextureIndex.Texture77Pt5Percent;
            case 32:
                return TextureIndex.Texture80Percent;
            case 33:
                return TextureIndex.Texture82Pt5Percent;
            case 34:
                return TextureIndex.Texture85Percent;
            case 35:
                return TextureIndex.Texture87Pt5Percent;
            case 36:
                return TextureIndex.Texture90Percent;
            case 37:
                return TextureIndex.Texture92Pt5Percent;
            case 38:
                return TextureIndex.Texture95Percent;
            case 39:
                return TextureIndex.Texture97Pt5Percent;
            default:
                return TextureIndex.TextureSolid;
        }
    }

    /// <summary>
    /// A ratio of exactly 0 or 1 returns one of the inputs unchanged. When both colours pass
    /// azhe(), their azgz() values are mixed linearly and truncated into a colour with three equal
    /// channels: 200 and 100 at ratio 0.25 give 0.25*200 + 0.75*100 = 125. Otherwise
    /// ColorBlender.cqnq performs the blend.
    /// </summary>
    internal static ColorValue BlendColors(ColorValue foreground, ColorValue background, double ratio)
    {
        if (ratio == 0d)
        {
            return background;
        }
        if (ratio == 1d)
        {
            return foreground;
        }
        if (foreground.azhe() && background.azhe())
        {
            int gray = (int)(foreground.azgz() * ratio + background.azgz() * (1d - ratio));
            return new ColorValue(gray, gray, gray);
        }
        return ColorBlender.cqnq(foreground, background, ratio);
    }

    /// <summary>
    /// Hands the story, the text and the two flags to DocumentBridge in that argument order.
    /// </summary>
    internal static void ProcessStoryFlags(Story story, string text, bool first, bool second)
    {
        object[] args = new object[4];
        args[0] = story;
        args[1] = text;
        args[2] = first;
        args[3] = second;
        DocumentBridge.cuuf().eaft(DocumentBridge.cuud(), "\\Zi?C\\$i]5", args);
    }

    /// <summary>
    /// Hands the document alone to DocumentBridge under its own key.
    /// </summary>
    internal static void ProcessDocumentFlags(Document document)
    {
        object[] args = new object[1];
        args[0] = document;
        DocumentBridge.cuuf().eaft(DocumentBridge.cuud(), "IC$2_\\$i^?", args);
    }

    /// <summary>
    /// Hands the story and the byte array to DocumentBridge in that order.
    /// </summary>
    internal static void ProcessStoryData(Story story, byte[] data)
    {
        object[] args = new object[2];
        args[0] = story;
        args[1] = data;
        DocumentBridge.cuuf().eaft(DocumentBridge.cuud(), "&$W=C\\$i])", args);
    }

    /// <summary>
    /// For each section, collects every header and footer into a Deferred keyed by
    /// HeaderFooterOrder and detaches it, then inserts them all back after the section Body.
    /// </summary>
    private static void SortHeadersFooters(Document document)
    {
        foreach (Section section in document.Sections)
        {
            Deferred<HeaderFooter> ordered = new Deferred<HeaderFooter>();
            foreach (HeaderFooter headerFooter in section.HeadersFooters)
            {
                ordered.afbf(HeaderFooterOrder[(int)headerFooter.HeaderFooterType], headerFooter);
                headerFooter.Remove();
            }
            // Each item goes directly after Body and pushes earlier inserts further back, so the
            // final order is the reverse of the sequence afbm returns.
            for (int i = 0; i < ordered.afbu(); i++)
            {
                HeaderFooter item = ordered.afbm(i);
                section.InsertAfter<HeaderFooter>(item, (Node)section.Body);
            }
        }
    }
}
