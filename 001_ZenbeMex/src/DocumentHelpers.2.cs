/*
 * Static helpers for document handling. They classify character codes into script kinds and pick
 * per-script font values, map header/footer and footnote-separator kinds to story types and back,
 * and look paper sizes up in a table. They also convert shading textures to and from fill ratios
 * and normalize quotes and newlines in strings. The static constructor builds the shared tables
 * (PaperSizes, SizeTolerance, HeaderFooterOrder, QuoteChars) once, before any member is used, and
 * no method writes to them afterwards. Several methods only box their arguments into an object
 * array and pass it to RuntimeBridge under a fixed string key, so what they do is decided by that
 * dispatch.
 */
using System;
using System.Drawing;
using System.Text;
using ZenbeMex;
using ZenbeMex.Notes;
using Font = ZenbeMex.Font;

internal static class DocumentHelpers
{
    /// <summary>
    /// Paper dimensions indexed by the numeric PaperSize value. Entries 13 and 15 are built from
    /// the same pair (11.0, 17.0), so the scan in FindPaperSize reaches 13 first for that size.
    /// </summary>
    private static readonly Size[] PaperSizes;
    /// <summary>
    /// Match tolerance that FindPaperSize hands to GeometryHelper3.evjb. It is computed once from
    /// 2.0 through UnitConverter.dpri.
    /// </summary>
    private static readonly int SizeTolerance;
    /// <summary>
    /// Sort key for each header/footer, indexed by the numeric HeaderFooterType and read by
    /// ReorderHeadersFooters. With six entries, type values outside 0–5 would throw
    /// IndexOutOfRangeException.
    /// </summary>
    private static readonly int[] HeaderFooterOrder;
    private static readonly byte[] Key;
    /// <summary>
    /// Characters that IsQuoted and StripQuotes accept as quote marks at either end. An opening
    /// mark and a closing mark need not match each other.
    /// </summary>
    private static readonly char[] QuoteChars;

    static DocumentHelpers()
    {
        DocumentHelpers.SizeTolerance = UnitConverter.dpri(2.0);
        DocumentHelpers.HeaderFooterOrder = new int[6]{ 2, 1, 5, 4, 0, 3 };
        DocumentHelpers.Key = new byte[32];
        DocumentHelpers.QuoteChars = new char[7]
        {
          '"',
          '«',
          '»',
          '“',
          '”',
          '„',
          '‟'
        };
        // The length comes from ReflectionHelper.ecin on the PaperSize enum type with 20. Only
        // indices 0–18 are assigned below; any further slot keeps the default Size.
        DocumentHelpers.PaperSizes = new Size[ReflectionHelper.ecin(PaperSize.A3.GetType(), 20)];
        DocumentHelpers.PaperSizes[0] = UnitConverter.dprj(297.0, 420.0);
        DocumentHelpers.PaperSizes[1] = UnitConverter.dprj(210.0, 297.0);
        DocumentHelpers.PaperSizes[2] = UnitConverter.dprj(148.0, 210.0);
        DocumentHelpers.PaperSizes[3] = UnitConverter.dprj(250.0, 353.0);
        DocumentHelpers.PaperSizes[4] = UnitConverter.dprj(176.0, 250.0);
        DocumentHelpers.PaperSizes[5] = UnitConverter.dpro(7.25, 10.5);
        DocumentHelpers.PaperSizes[6] = UnitConverter.dpro(8.5, 13.0);
        DocumentHelpers.PaperSizes[7] = UnitConverter.dpro(17.0, 11.0);
        DocumentHelpers.PaperSizes[8] = UnitConverter.dpro(8.5, 14.0);
        DocumentHelpers.PaperSizes[9] = UnitConverter.dpro(8.5, 11.0);
        DocumentHelpers.PaperSizes[10] = UnitConverter.dprj(110.0, 220.0);
        DocumentHelpers.PaperSizes[11] = UnitConverter.dpro(8.47, 10.83);
        DocumentHelpers.PaperSizes[12] = UnitConverter.dpro(5.5, 8.5);
        DocumentHelpers.PaperSizes[13] = UnitConverter.dpro(11.0, 17.0);
        DocumentHelpers.PaperSizes[14] = UnitConverter.dpro(10.0, 14.0);
        DocumentHelpers.PaperSizes[15] = UnitConverter.dpro(11.0, 17.0);
        DocumentHelpers.PaperSizes[16 /*0x10*/] = UnitConverter.dpro(4.125, 9.5);
        DocumentHelpers.PaperSizes[17] = UnitConverter.dprj(257.0, 364.0);
        DocumentHelpers.PaperSizes[18] = UnitConverter.dprj(182.0, 257.0);
    }

    /// <summary>
    /// Strict upper bound: 4092 passes and 4093 fails. There is no lower bound, so negative values
    /// pass.
    /// </summary>
    internal static bool IsWithinLimit(int value)
    {
        return value < 4093;
    }

    /// <summary>
    /// Checks style.finn() with IsWithinLimit. An out-of-range value raises a DataLoss warning
    /// whose message is formatted with the style name, then returns false. With a null callback the
    /// warning is skipped, but the result is still false.
    /// </summary>
    internal static bool ValidateStyle(Style style, IWarningCallback callback, WarningSource source)
    {
        if (DocumentHelpers.IsWithinLimit(style.finn()))
            return true;
        if (callback != null)
            callback.Warning(new WarningInfo(WarningType.DataLoss, source, string.Format(StringTable2.Lookup(-2076451612), (object)style.Name)));
        return false;
    }

    /// <summary>
    /// Only 4095 is changed, to 12287; every other value passes through, so 4094 stays 4094.
    /// </summary>
    internal static int MapLimitForward(int value)
    {
        return value != 4095 ? value : 12287;
    }

    /// <summary>
    /// Turns 12287 back into 4095 and leaves everything else alone. Forward leaves an input of
    /// 12287 unchanged, so Backward(Forward(12287)) gives 4095. Every other value round-trips
    /// exactly.
    /// </summary>
    internal static int MapLimitBackward(int value)
    {
        return value != 12287 ? value : 4095;
    }

    /// <summary>
    /// Adds a Paragraph created for parent.Document, and only when NeedsParagraph returns true.
    /// </summary>
    internal static void AppendParagraphIfNeeded(CompositeNode parent)
    {
        if (!DocumentHelpers.NeedsParagraph(parent))
            return;
        parent.AppendChild<Paragraph>(new Paragraph(parent.Document));
    }

    /// <summary>
    /// Decides from the node that parent.fcoh() returns. No node, or any type other than Paragraph
    /// and StructuredDocumentTag, means a paragraph is needed; a Paragraph means none is. A
    /// StructuredDocumentTag is first prepared with fguy() and then checked the same way, so nested
    /// tags are followed down to the first node that is not a tag.
    /// </summary>
    internal static bool NeedsParagraph(CompositeNode parent)
    {
        Node node = parent.fcoh();
        if (node == null)
            return true;
        switch (node.NodeType)
        {
            case NodeType.Paragraph:
                return false;
            case NodeType.StructuredDocumentTag:
                ZenbeMex.Markup.StructuredDocumentTag tag = (ZenbeMex.Markup.StructuredDocumentTag)node;
                tag.fguy();
                return DocumentHelpers.NeedsParagraph((CompositeNode)tag);
            default:
                return true;
        }
    }

    /// <summary>
    /// Returns true in two ways. The first is when fgzc() yields a Paragraph, or a composite for
    /// which NeedsParagraph is false. The second is when walking up from the paragraph never
    /// reaches a Body, Cell, Comment or Footnote.
    /// </summary>
    internal static bool IsOutsideStory(Paragraph paragraph)
    {
        CompositeNode hold = paragraph.fgzc() as CompositeNode;
        if (hold != null && (hold.NodeType == NodeType.Paragraph || !DocumentHelpers.NeedsParagraph(hold)))
            return true;
        Node node = (Node)paragraph;
        // The walk stops at the first of those four node types and the method returns false. It
        // becomes null, giving true, either at the root or as soon as a visited node has a
        // non-null fgzh().
        while (node != null && node.NodeType != NodeType.Body && (node.NodeType != NodeType.Cell && node.NodeType != NodeType.Comment) && node.NodeType != NodeType.Footnote)
            node = node.fgzh() == null ? (Node)node.ParentNode : (Node)null;
        return node == null;
    }

    /// <summary>
    /// Ranges are tested in order: 0–127 gives Ascii, then the CJK tests (IsCjkCharCode up to
    /// 0xFFFF, IsCjkExtension above), then the complex-script ranges and Thai; anything left is
    /// Other. For example, 65 gives Ascii, and 1500 gives ComplexScript unless IsCjkCharCode claims
    /// it first.
    /// </summary>
    internal static ScriptKind ClassifyScript(int code)
    {
        if (code >= 0 && code <= 127)
            return ScriptKind.Ascii;
        if (code <= (int)ushort.MaxValue && CharClassifier.IsCjkCharCode(code) || code > (int)ushort.MaxValue && CharClassifier.IsCjkExtension(code))
            return ScriptKind.FarEast;
        // The decimal bounds are U+0590–U+0DFF, U+FB1D–U+FB4F, U+FB50–U+FDFF and U+FE70–U+FEFF. A
        // code above 0xFFFF reaches IsThai only after the cast to char.
        if (code >= 1424 && code <= 3583 || code >= 64285 && code <= 64335 || (code >= 64336 && code <= 65023 || code >= 65136 && code <= 65279) || CharClassifier.IsThai((char)code))
            return ScriptKind.ComplexScript;
        return ScriptKind.Other;
    }

    /// <summary>
    /// Refines a ClassifyScript result of Other using the hint the font stores under key 400, read
    /// through ffqi().efib. With no stored hint the result stays Other.
    /// </summary>
    internal static ScriptKind ResolveScript(int code, Font font)
    {
        ScriptKind scriptType = DocumentHelpers.ClassifyScript(code);
        if (scriptType != ScriptKind.Other)
            return scriptType;
        object obj = font.ffqi().efib(400);
        if (obj == null)
            return scriptType;
        ScriptKind scriptHint = (ScriptKind)obj;
        // A FarEast hint becomes Other in three cases: for 256–687 when there is no far-east theme
        // font, for 688–1279 when the far-east name equals either looked-up name and there is no
        // theme font, and for 1280–1423 always. Otherwise EmptyMarker4.dbju with the far-east
        // locale decides. For example, code 300 under a FarEast hint with ThemeFontFarEast None
        // gives Other.
        switch (scriptHint)
        {
            case ScriptKind.FarEast:
                if (256 <= code && code <= 687 && font.ThemeFontFarEast == ThemeFont.None || 688 <= code && code <= 1279 && ((font.NameFarEast == StringTable2.Lookup(-2076888577) || font.NameFarEast == StringTable2.Lookup(-2076451036)) && font.ThemeFontFarEast == ThemeFont.None) || 1280 <= code && code <= 1423)
                    return ScriptKind.Other;
                return !EmptyMarker4.dbju(code, font.LocaleIdFarEast) ? ScriptKind.Other : ScriptKind.FarEast;
            // A ComplexScript hint is always reduced to Other. Any other hint value falls to
            // default and is returned as it is.
            case ScriptKind.ComplexScript:
                return ScriptKind.Other;
            default:
                return scriptHint;
        }
    }

    /// <summary>
    /// A font flagged ComplexScript forces ComplexScript for every code; otherwise ResolveScript
    /// decides.
    /// </summary>
    internal static ScriptKind ResolveScriptOfFont(int code, Font font)
    {
        return font.ComplexScript ? ScriptKind.ComplexScript : DocumentHelpers.ResolveScript(code, font);
    }

    /// <summary>
    /// Returns the argument that matches script. Other, and any value outside the three named
    /// kinds, gives the last argument.
    /// </summary>
    internal static FontInfo4 PickForScript(ScriptKind script, FontInfo4 ascii, FontInfo4 complexScript, FontInfo4 farEast, FontInfo4 other)
    {
        switch (script)
        {
            case ScriptKind.Ascii:
                return ascii;
            case ScriptKind.ComplexScript:
                return complexScript;
            case ScriptKind.FarEast:
                return farEast;
            default:
                return other;
        }
    }

    /// <summary>
    /// Same choice as the FontInfo4 overload, applied to strings.
    /// </summary>
    internal static string PickForScript(ScriptKind script, string ascii, string complexScript, string farEast, string other)
    {
        switch (script)
        {
            case ScriptKind.Ascii:
                return ascii;
            case ScriptKind.ComplexScript:
                return complexScript;
            case ScriptKind.FarEast:
                return farEast;
            default:
                return other;
        }
    }

    /// <summary>
    /// Shorthand for TrimQuotes(text, true).
    /// </summary>
    internal static string TrimQuotes(string text)
    {
        return DocumentHelpers.TrimQuotes(text, true);
    }

    /// <summary>
    /// With trimAll, every '"' at either end is removed, so ""a" becomes a. Otherwise at most one
    /// character is cut at each end where text starts or ends with the string from
    /// StringTable2.Lookup. A null text throws on the first member call.
    /// </summary>
    internal static string TrimQuotes(string text, bool trimAll)
    {
        if (trimAll)
            return text.Trim('"');
        if (text.StartsWith(StringTable2.Lookup(-2076873935), StringComparison.Ordinal))
            text = text.Substring(1);
        if (text.EndsWith(StringTable2.Lookup(-2076873935), StringComparison.Ordinal))
            text = text.Substring(0, text.Length - 1);
        return text;
    }

    internal static bool IsQuoted(string text)
    {
        // Needs at least two characters. Each IndexOfAny call checks exactly one position, so only
        // the first and last characters are tested, and marks in the middle are ignored. Because
        // the two marks need not match, «x" counts as quoted.
        if (string.IsNullOrEmpty(text) || text.Length < 2)
            return false;
        return text.IndexOfAny(DocumentHelpers.QuoteChars, 0, 1) == 0 && text.IndexOfAny(DocumentHelpers.QuoteChars, text.Length - 1, 1) == text.Length - 1;
    }

    /// <summary>
    /// Removes every run of QuoteChars from both ends, so «»x„ becomes x; marks inside the text
    /// stay.
    /// </summary>
    internal static string StripQuotes(string text)
    {
        return text.TrimStart(DocumentHelpers.QuoteChars).TrimEnd(DocumentHelpers.QuoteChars);
    }

    internal static string FormatLiteral(string text)
    {
        // The text becomes argument {0} of the looked-up format string.
        return string.Format(StringTable2.Lookup(-2076965533), (object)text);
    }

    /// <summary>
    /// Trims every '"' from the ends first, then swaps one looked-up string for another.
    /// ToDisplayForm applies the opposite replacement.
    /// </summary>
    internal static string ToInternalForm(string text)
    {
        text = DocumentHelpers.TrimQuotes(text);
        text = text.Replace(StringTable2.Lookup(-2076896326), StringTable2.Lookup(-2076896382));
        return text;
    }

    internal static string ToDisplayForm(string text)
    {
        // The replacement runs before FormatLiteral, so text added by the format string is never
        // itself replaced.
        text = text.Replace(StringTable2.Lookup(-2076896382), StringTable2.Lookup(-2076896326));
        text = DocumentHelpers.FormatLiteral(text);
        return text;
    }

    /// <summary>
    /// Returns the same string instance when no '\n' is present. CrLf is replaced before Lf, so
    /// each CrLf pair is converted as a unit before single Lf characters are handled.
    /// </summary>
    internal static string NormalizeNewlinesToCr(string text)
    {
        if (text.IndexOf('\n') == -1)
            return text;
        StringBuilder stringBuilder = new StringBuilder(text);
        stringBuilder.Replace((string)ControlChar.CrLf, (string)ControlChar.Cr);
        stringBuilder.Replace((string)ControlChar.Lf, (string)ControlChar.Cr);
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Unlike NormalizeNewlinesToCr, there is no early exit, so a new string is always built. CrLf
    /// again goes first, so a pair becomes one Lf rather than being split.
    /// </summary>
    internal static string NormalizeNewlinesToLf(string text)
    {
        StringBuilder stringBuilder = new StringBuilder(text);
        stringBuilder.Replace((string)ControlChar.CrLf, (string)ControlChar.Lf);
        stringBuilder.Replace((string)ControlChar.Cr, (string)ControlChar.Lf);
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Defaults language to 0; the next overload then defaults the calendar to Gregorian.
    /// </summary>
    internal static string FormatDate(DateTime date, string format)
    {
        return DocumentHelpers.FormatDate(date, format, 0);
    }

    internal static string FormatDate(DateTime date, string format, int language)
    {
        return DocumentHelpers.FormatDate(date, format, language, CalendarType.Gregorian);
    }

    internal static string FormatDate(DateTime date, string format, int language, CalendarType calendar)
    {
        // Every overload ends here. ehd.baiv takes format before date, the reverse of this
        // method's parameter order.
        return ehd.baiv(format, date, language, calendar);
    }

    /// <summary>
    /// Maps each of the six header/footer kinds to its story type; any other value throws
    /// InvalidOperationException.
    /// </summary>
    internal static StoryType ToStoryType(HeaderFooterType headerFooterType)
    {
        switch (headerFooterType)
        {
            case HeaderFooterType.FooterPrimary:
                return StoryType.PrimaryFooter;
            case HeaderFooterType.FooterFirst:
                return StoryType.FirstPageFooter;
            case HeaderFooterType.FooterEven:
                return StoryType.EvenPagesFooter;
            case HeaderFooterType.HeaderPrimary:
                return StoryType.PrimaryHeader;
            case HeaderFooterType.HeaderFirst:
                return StoryType.FirstPageHeader;
            case HeaderFooterType.HeaderEven:
                return StoryType.EvenPagesHeader;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076451006));
        }
    }

    /// <summary>
    /// Maps the six footnote and endnote separator kinds to their story types; any other value
    /// throws InvalidOperationException.
    /// </summary>
    internal static StoryType ToStoryType(FootnoteSeparatorType separatorType)
    {
        switch (separatorType)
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
                throw new InvalidOperationException(StringTable2.Lookup(-2076450971));
        }
    }

    /// <summary>
    /// Inverse of ToStoryType(HeaderFooterType) over the same six pairs. Any other story type,
    /// including the separator stories, throws.
    /// </summary>
    internal static HeaderFooterType ToHeaderFooterType(StoryType storyType)
    {
        switch (storyType)
        {
            case StoryType.PrimaryFooter:
                return HeaderFooterType.FooterPrimary;
            case StoryType.FirstPageFooter:
                return HeaderFooterType.FooterFirst;
            case StoryType.EvenPagesFooter:
                return HeaderFooterType.FooterEven;
            case StoryType.PrimaryHeader:
                return HeaderFooterType.HeaderPrimary;
            case StoryType.FirstPageHeader:
                return HeaderFooterType.HeaderFirst;
            case StoryType.EvenPagesHeader:
                return HeaderFooterType.HeaderEven;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076450901));
        }
    }

    /// <summary>
    /// Indexes PaperSizes by the enum's numeric value with no check. A value past the array end
    /// throws IndexOutOfRangeException, and an unassigned slot returns an empty Size.
    /// </summary>
    internal static Size GetPaperDimensions(PaperSize paperSize)
    {
        return DocumentHelpers.PaperSizes[(int)paperSize];
    }

    /// <summary>
    /// Linear scan that returns the first table index evjb accepts for the given width and height,
    /// within SizeTolerance and with checkRotated passed through. Index 19 is skipped, and when
    /// nothing matches the result is PaperSize.Custom.
    /// </summary>
    internal static PaperSize FindPaperSize(int width, int height, bool checkRotated)
    {
        for (int index = 0; index < DocumentHelpers.PaperSizes.Length; ++index)
        {
            if (index != 19 && GeometryHelper3.evjb(new SizeF((float)DocumentHelpers.PaperSizes[index].Width, (float)DocumentHelpers.PaperSizes[index].Height), new SizeF((float)width, (float)height), checkRotated, (double)DocumentHelpers.SizeTolerance))
                return (PaperSize)index;
        }
        return PaperSize.Custom;
    }

    internal static void ProcessDocument(Document document)
    {
        // Boxes document into a one-element array and dispatches it through RuntimeBridge with
        // eadd under a fixed key; nothing is returned.
        object[] objArray = new object[1] { (object)document };
        RuntimeBridge.dmlt().eadd(RuntimeBridge.dmlr(), "jG/GBK7\\Zl", objArray);
    }

    internal static bool QueryDocument(Document document)
    {
        object[] objArray = new object[1] { (object)document };
        // Same dispatch through eadb. Its object result is unboxed to bool, so a null or non-bool
        // result makes the cast throw.
        return (bool)RuntimeBridge.dmlt().eadb(RuntimeBridge.dmlr(), "9o\"FUK7\\[4", objArray);
    }

    /// <summary>
    /// Fractions step by 0.025 per percentage level, and each hatch pattern reuses one level's
    /// value. TextureHorizontal gives 0.25, TextureCross 0.35 and TextureDarkDiagonalCross 0.7,
    /// while None and Nil both give 0. Any unlisted value throws InvalidOperationException.
    /// </summary>
    internal static double GetTextureRatio(TextureIndex texture)
    {
        switch (texture)
        {
            case TextureIndex.Texture2Pt5Percent:
                return 0.025;
            case TextureIndex.Texture5Percent:
                return 0.05;
            case TextureIndex.Texture7Pt5Percent:
                return 0.075;
            case TextureIndex.Texture10Percent:
                // This is the float 0.1f widened to double. Forty times it is about 4.00000006,
                // which GetTextureFromRatio truncates to 4, so Texture10Percent round-trips.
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
                return 1.0;
            case TextureIndex.TextureNil:
            case TextureIndex.TextureNone:
                return 0.0;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076450823));
        }
    }

    /// <summary>
    /// By the enum's numeric order, keeps values inside TextureNone…TextureDiagonalCross or
    /// Texture2Pt5Percent…Texture97Pt5Percent, plus TextureNil. Anything else becomes TextureNone.
    /// </summary>
    internal static TextureIndex ClampTexture(TextureIndex texture)
    {
        return (texture >= TextureIndex.TextureNone && texture <= TextureIndex.TextureDiagonalCross) || (texture >= TextureIndex.Texture2Pt5Percent && texture <= TextureIndex.Texture97Pt5Percent) || texture == TextureIndex.TextureNil ? texture : TextureIndex.TextureNone;
    }

    /// <summary>
    /// True only for the twelve hatch patterns; percentage levels, Solid, None and Nil give false.
    /// </summary>
    internal static bool IsPatternTexture(TextureIndex texture)
    {
        switch (texture)
        {
            case TextureIndex.TextureDarkHorizontal:
            case TextureIndex.TextureDarkVertical:
            case TextureIndex.TextureDarkDiagonalDown:
            case TextureIndex.TextureDarkDiagonalUp:
            case TextureIndex.TextureDarkCross:
            case TextureIndex.TextureDarkDiagonalCross:
            case TextureIndex.TextureHorizontal:
            case TextureIndex.TextureVertical:
            case TextureIndex.TextureDiagonalDown:
            case TextureIndex.TextureDiagonalUp:
            case TextureIndex.TextureCross:
            case TextureIndex.TextureDiagonalCross:
                return true;
            default:
                return false;
        }
    }

    internal static TextureIndex GetTextureFromRatio(double ratio)
    {
        // Multiplies by 40 and truncates toward zero, so each 0.025 band maps down to its level:
        // 0.26 gives 10.4, hence Texture25Percent, and 0.5 gives Texture50Percent. Results of 40
        // and above, or -1 and below (ratios at or under -0.025), reach default and give
        // TextureSolid. Pattern textures are never returned.
        switch ((int)(40.0 * ratio))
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
            case 16 /*0x10*/:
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
    /// A ratio of 0 returns the background and 1 returns the foreground exactly, with no rounding.
    /// When both colors satisfy dicl, GetRed values are mixed and truncated into one gray level;
    /// otherwise bes.aiuz blends them.
    /// </summary>
    internal static ColorValue2 BlendColors(ColorValue2 foreground, ColorValue2 background, double ratio)
    {
        if (ratio == 0.0)
            return background;
        if (ratio == 1.0)
            return foreground;
        if (foreground.dicl() && background.dicl())
        {
            // For example, GetRed values 200 and 100 at ratio 0.25 give 50 + 75 = 125, so the
            // result is gray (125, 125, 125). Fractions are truncated, not rounded.
            int num = (int)(foreground.GetRed() * ratio + background.GetRed() * (1.0 - ratio));
            return new ColorValue2(num, num, num);
        }
        return bes.aiuz(foreground, background, ratio);
    }

    internal static void ApplyStoryOption(Story story, string value, bool firstFlag, bool secondFlag)
    {
        // Story, value and both flags travel only by their position in this array, in this order.
        object[] objArray = new object[4] { (object)story, (object)value, (object)firstFlag, (object)secondFlag };
        RuntimeBridge.dmlt().eadd(RuntimeBridge.dmlr(), "c%Le(K7\\[&", objArray);
    }

    internal static void ApplyDocumentOption(Document document)
    {
        object[] objArray = new object[1] { (object)document };
        // Boxes document for the same RuntimeBridge dispatch under its own key.
        RuntimeBridge.dmlt().eadd(RuntimeBridge.dmlr(), "H\\[<.K7\\[*", objArray);
    }

    internal static void AssignStoryData(Story story, byte[] data)
    {
        // The data array is passed by reference inside the argument array, not copied.
        object[] objArray = new object[2] { (object)story, (object)data };
        RuntimeBridge.dmlt().eadd(RuntimeBridge.dmlr(), "H\\@*+K7\\[2", objArray);
    }

    private static void ReorderHeadersFooters(Document document)
    {
        // Each header/footer is keyed through HeaderFooterOrder by its type, added to an
        // IndexedList2 with afnn, and detached from the section. The items are then reinserted
        // from position 0 up to afoc().
        foreach (Section section in document.Sections)
        {
            IndexedList2<HeaderFooter> ordered = new IndexedList2<HeaderFooter>();
            foreach (HeaderFooter headerFooter in section.HeadersFooters)
            {
                ordered.afnn(DocumentHelpers.HeaderFooterOrder[(int)headerFooter.HeaderFooterType], headerFooter);
                headerFooter.Remove();
            }
            for (int index = 0; index < ordered.afoc(); ++index)
            {
                HeaderFooter item = ordered.afnu(index);
                // Each insert lands directly after Body, ahead of the items placed before it. The
                // resulting order in the section is therefore the reverse of the list order.
                section.InsertAfter<HeaderFooter>(item, (Node)section.Body);
            }
        }
    }
}
