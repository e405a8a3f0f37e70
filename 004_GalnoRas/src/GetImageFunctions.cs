/*
 * Holds several independent helpers that share no state with one another. Chinese numerals go in
 * through ToChineseNumeral, which sends four styles to a grouped form and one style to a plain
 * form. The grouped form uses place markers, zero fill and ten-thousand units; both forms are
 * built from per-style character lookups over the decimal digits. Markdown output comes from
 * Serialize, which walks a linked chain of text segments, escapes each one through EscapeText and
 * its TryEscape steps, and wraps it in emphasis and link syntax after an optional heading prefix.
 * The remaining types run text verification options through a cached helper, map diagram load
 * options onto SVG save options, and hold plain values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using GalnoRas.Signature.Options;

/// <summary> Represents verify capability for text signature type. </summary>
internal sealed class TextVerifyHandler : TypeCache<TextVerifyHandler>, IVerifier
{
    /// <summary>
    /// Only options that are TextVerifyOptions are touched; options of any other type in the source
    /// list are passed over.
    /// </summary>
    public bool Verify2(StyleSourceBinding binding)
    {
        foreach (VerifyOptions options in binding.GetSource().cbyu())
        {
            if (options is TextVerifyOptions textOptions)
            {
                // The flag is reset to false before the option is handed on, so a valid mark left
                // from an earlier pass does not carry into this one.
                textOptions.SetValid(false);
                TypeCache<bia>.GetOrCreate().__n1084141c25866e127274f6fb(binding, textOptions);
            }
        }
        // The returned result is read from the source after the loop, not gathered from the loop
        // itself.
        return binding.GetSource().cbzj();
    }

    /// <summary>
    /// Returns the same option list that Verify2 walks, read from the binding's source.
    /// </summary>
    public List<VerifyOptions> __nc18cba50c334babb823107f8(StyleSourceBinding binding)
    {
        StyleSourceBinding s = binding;

        return s.GetSource().cbyu();
    }

    /// <summary>
    /// Returns false whatever the arguments are.
    /// </summary>
    public bool VerifyAt(StyleSourceBinding binding, int _unusedA, object _unusedB, VerifyOptions _unusedC)
    {
        return false;
    }
}

internal static class ChineseNumeralConverter
{
    /// <summary>
    /// Converts the number to string corresponding to the supplied numeral style.
    /// </summary>
    /// <param name="val">A positive number.</param>
    /// <param name="numberStyle">The numeral style.</param>
    /// <returns>A string representation of the number.</returns>
    internal static string ToChineseNumeral(long val, FieldFormat numberStyle)
    {
        // MingGuoSmall alone takes the ungrouped form. None and any value not listed throw
        // ArgumentOutOfRangeException.
        switch (numberStyle)
        {
            case FieldFormat.MingGuoBig:
            case FieldFormat.TraditionalL:
            case FieldFormat.ThaiText:
            case FieldFormat.GBText:
                return ToPrettyNumeral(val, numberStyle);

            case FieldFormat.MingGuoSmall:
                return ToSimpleNumeral(val, numberStyle);

            case FieldFormat.None:
            default:
                throw new System.ArgumentOutOfRangeException("numberStyle");
        }
    }

    /// <summary>
    /// Row 0 holds the digits one to nine and is read at val - 1. Row 1 holds the ten, hundred and
    /// thousand markers and is read at place-in-group - 1.
    /// </summary>
    private static readonly char[][] mingGuoBigTable =
        new[]
        {
                new[] {'壹', '贰', '叁', '肆', '伍', '陆', '柒', '捌', '玖'},
                new[] {'拾', '佰', '仟'}
        };

    private static readonly char[][] traditionalTable =
        new[]
        {
                new[] {'壹', '贰', '叁', '肆', '伍', '陆', '柒', '捌', '玖'},
                new[] {'拾', '佰', '仟'}
        };

    private static readonly char[][] plainTable =
        new[]
        {
                new[] {'一', '二', '三', '四', '五', '六', '七', '八', '九'},
                new[] {'十', '百', '千'}
        };

    /// <summary>
    /// Obtains a traditional Chinese pretty string representation of the number.
    /// </summary>
    /// <param name="val">Number in arabic form. Must not be negative.</param>
    /// <returns>The Chinese string representation.</returns>
    private static string ToPrettyNumeral(long val, FieldFormat numberStyle)
    {
        // Zero produces an empty string, not a zero character.
        if (val == 0)
            return string.Empty;

        // The rest of the method treats dig[i] as the digit for 10 to the power i, so the loop
        // writes from the most significant digit down.
        System.Collections.Generic.List<int> dig = RadixConverter.ToDigits(val, 1);
        System.Text.StringBuilder returnString = new System.Text.StringBuilder();
        bool previousWasZero = false;

        // Example for GBText with 105: digits 5, 0, 1. Index 2 writes 一百, index 1 only raises the
        // zero flag, and index 0 writes 〇 then 五, giving 一百〇五.
        for (int i = dig.Count - 1; i >= 0; i--)
        {
            int p = dig[i];
            if (p == 0)
            {
                previousWasZero = true; // Record in case meaningful sub-string follows to be suffixed.
                continue;
            }
            // A run of zeros writes a single zero character, and only when a non-zero digit
            // follows. 1005 gives 一千〇五, and trailing zeros write nothing, so 110 gives 一百一十.
            if (previousWasZero)
            {
                returnString.Append(chineseZero(numberStyle));
                previousWasZero = false;
            }

            returnString.Append(
                chineseFormatPretty(p, i, val, numberStyle));
        }

        return returnString.ToString();
    }

    /// <summary>
    /// Obtains the Chinese form of the number as a string.
    /// </summary>
    /// <param name="val">Number in arabic form. Must not be negative.</param>
    /// <returns>The Chinese string representation.</returns>
    private static string ToSimpleNumeral(long val, FieldFormat nst)
    {
        // Exit early if we have zero.
        if (val == 0)
            return "";

        // Examples of the early branches: 7 gives 七, 15 gives 十五, 47 gives 四十七, and 40 gives 四十
        // because a zero ones digit is dropped.
        if (val < 10)
            return chineseFormat((int)val, nst).ToString();

        if (val == 10)
            return ('十').ToString();

        System.Collections.Generic.List<int> dig = RadixConverter.ToDigits(val, 1);

        System.Text.StringBuilder returnString = new System.Text.StringBuilder();

        if (val < 20)
        {
            returnString.Append('十');
            returnString.Append(chineseFormat(dig[0], nst));
        }
        else if (val < 100)
        {
            returnString.Append(chineseFormat(dig[1], nst));
            returnString.Append('十');
            if (dig[0] != 0)
                returnString.Append(chineseFormat(dig[0], nst));
        }
        else
        {
            // From 100 up no place markers are written, only each digit in turn with zero as ○. So
            // 105 gives 一○五 and 2000 gives 二○○○.
            for (int i = (dig.Count - 1); i >= 0; i--)
            {
                returnString.Append(chineseFormat(dig[i], nst));
            }
        }

        return returnString.ToString();
    }

    private static string chineseFormatPretty(int val, int index, long total, FieldFormat nst)
    {
        System.Text.StringBuilder returnString = new System.Text.StringBuilder();
        // For GBText and ThaiText below 20, the leading one before the ten marker is left out, so
        // 12 gives 十二. MingGuoBig writes it, giving 壹拾贰.
        if (!((nst == FieldFormat.GBText || nst == FieldFormat.ThaiText) && total < 20 && index == 1))
            returnString.Append(chineseFormat(val, nst));
        // residue is the place inside a group of four and is always 0 to 3. Index 5, for example,
        // gets the ten marker.
        int residue = index % 4; // Cycling.
        if (residue != 0) // Place a demarcating character for tens, hundreds or thousands.
            returnString.Append(chineseDigitDemarcator(residue, nst));

        // Only the last non-zero digit of a group of four places writes the ten-thousand unit,
        // index/4 times: none below index 4, once for indexes 4 to 7, twice for 8 to 11. Example:
        // 120000 gives one, the ten marker, two, then one unit.
        int units = (total / (long)Math.Pow(10, index - residue)) % (long)Math.Pow(10, residue) == 0 ? index / 4 : 0;
        // The unit is repeated, so for GBText 100000000 (index 8, residue 0) writes 一 followed by
        // 万 twice.
        returnString.Append(chineseUnit(nst), units);
        return returnString.ToString();
    }

    /// <returns>A character in Chinese number form.</returns>
    private static char chineseFormat(int val, FieldFormat nst)
    {
        // Digits 1 to 9 map to table entries val - 1. A value above 9 fails with
        // IndexOutOfRangeException from the array.
        if (val == 0)
            return chineseZero(nst);
        char ret;

        switch (nst)
        {
            case FieldFormat.MingGuoBig:
                ret = mingGuoBigTable[0][val - 1];
                break;
            case FieldFormat.TraditionalL:
                ret = traditionalTable[0][val - 1];
                break;
            case FieldFormat.ThaiText:
            case FieldFormat.MingGuoSmall:
            case FieldFormat.GBText:
                ret = plainTable[0][val - 1];
                break;
            default:
                throw new System.ArgumentOutOfRangeException("numberStyle");
        }
        return ret;
    }

    private static char chineseDigitDemarcator(int val, FieldFormat nst)
    {
        if (val == 4)
            return chineseUnit(nst);
        char ret;
        // Only the grouped styles have a marker row here. MingGuoSmall never reaches this path,
        // and any other style throws.
        switch (nst)
        {
            case FieldFormat.MingGuoBig:
                ret = mingGuoBigTable[1][val - 1];
                break;
            case FieldFormat.TraditionalL:
                ret = traditionalTable[1][val - 1];
                break;
            case FieldFormat.ThaiText:
            case FieldFormat.GBText:
                ret = plainTable[1][val - 1];
                break;
            default:
                throw new System.ArgumentOutOfRangeException("numberStyle");
        }
        return ret;
    }

    private static char chineseUnit(FieldFormat nst)
    {
        // MingGuoBig and ThaiText use 萬, while TraditionalL and GBText use 万. MingGuoSmall has no
        // unit and throws.
        switch (nst)
        {
            case FieldFormat.MingGuoBig:
            case FieldFormat.ThaiText:
                return '萬';
            case FieldFormat.TraditionalL:
            case FieldFormat.GBText:
                return '万';
            default:
                throw new System.ArgumentOutOfRangeException("numberStyle");
        }
    }

    private static char chineseZero(FieldFormat nst)
    {
        // GBText and MingGuoSmall each have their own zero sign; the other three grouped styles
        // share 零.
        switch (nst)
        {
            case FieldFormat.MingGuoBig:
            case FieldFormat.ThaiText:
            case FieldFormat.TraditionalL:
                return '零';
            case FieldFormat.GBText:
                return '〇';
            case FieldFormat.MingGuoSmall:
                return '○';
            default:
                throw new System.ArgumentOutOfRangeException("numberStyle");
        }
    }
}

internal sealed class DiagramToSvgConverter : LoadConverterBase<Aspose.Diagram.Diagram, Aspose.Diagram.Saving.SVGSaveOptions>
{
    public override Aspose.Diagram.Saving.SVGSaveOptions ConvertItem(Aspose.Diagram.Diagram diagram, GalnoRas.Conversion.Options.Convert.QuavaLioptions opt)
    {
        Aspose.Diagram.Saving.SVGSaveOptions svgSaveOptions = new Aspose.Diagram.Saving.SVGSaveOptions();
        // abhe is tested with is, so null or any other type falls back to a new DiagramLoadOptions
        // with its default values.
        GalnoRas.Conversion.Options.Load.DiagramLoadOptions quavaliorOptions = abhe is GalnoRas.Conversion.Options.Load.DiagramLoadOptions ? (GalnoRas.Conversion.Options.Load.DiagramLoadOptions)abhe : new GalnoRas.Conversion.Options.Load.DiagramLoadOptions();
        // A null or empty DefaultFont leaves the save options' own default font unchanged.
        if (!string.IsNullOrEmpty(quavaliorOptions.DefaultFont))
        {
            ((Aspose.Diagram.Saving.SaveOptions)svgSaveOptions).DefaultFont = quavaliorOptions.DefaultFont; 
        }
        return svgSaveOptions;
    }
}

/// <summary>
/// Renders text segments as Markdown.
/// </summary>
internal sealed class MarkdownRenderer : UrlBuilderBase
{
    private static readonly char[] alwaysEscapedChars = { '#', '}', '{', '(', ')', '`', '>', '\\' };

    /// <summary>
    /// Every character here must be appended by exactly one TryEscape method. EscapeText skips past
    /// each match, so a character with no handler would vanish from the output. '#' also appears in
    /// alwaysEscapedChars and is handled there.
    /// </summary>
    private static readonly char[] delimitedChars = { '_', '*', '#', '}', '{', '+', '-', '(', ')', '.', '`', '>', '\\' };

    protected override string Serialize(PathSegment first, TextLayoutOptions options)
    {
        var builder = new StringBuilder();

        // The caption is matched case-insensitively, so "h2" also gives "## ". Any other caption
        // adds no prefix.
        string headingPrefix = GetHeadingPrefix(options.GetCaption());
        if (!string.IsNullOrEmpty(headingPrefix))
        {
            builder.Append(headingPrefix);
        }

        for (PathSegment segment = first; segment != null; segment = segment.GetNext())
        {
            string emphasis = GetEmphasisMarker(segment);
            // Only a segment written while the builder is still empty counts as at line start.
            // After a heading prefix, the first segment is not treated as starting a line.
            string text = EscapeText(segment.GetPath(), builder.Length == 0);

            // A segment with a label is written as [text](label), so the label becomes the link
            // target.
            AppendLinkStart(builder, segment);

            if (string.IsNullOrEmpty(emphasis))
            {
                builder.Append(text);
            }
            else
            {
                // Markers go around the trimmed core, with the spaces kept outside. For example, "
                // bold " with "**" gives start 2, end 6 and output "  **bold** ".
                int start = CountLeadingSpaces(text);
                int end = GetTrimmedEnd(text);

                if (start > 0)
                {
                    builder.Append(new string(' ', start));
                }

                // Text made only of spaces has end 0, which is not above start, so only the spaces
                // are written and no empty marker pair appears.
                if (end > start)
                {
                    builder.Append(emphasis);
                    builder.Append(text, start, end - start);
                    builder.Append(emphasis);

                    if (end < text.Length)
                    {
                        builder.Append(new string(' ', text.Length - end));
                    }
                }
            }

            AppendLinkEnd(builder, segment);
        }

        // Two line breaks close the block only when GetVisible returns false.
        AppendParagraphBreak(options, builder);

        return builder.ToString();
    }

    private static int CountLeadingSpaces(string text)
    {
        int index = 0;
        while (index < text.Length && text[index] == ' ')
            index++;

        return index;
    }

    private static int GetTrimmedEnd(string text)
    {
        int index = text.Length;
        while (index > 0 && text[index - 1] == ' ')
            index--;

        return index;
    }

    private static void AppendParagraphBreak(TextLayoutOptions options, StringBuilder builder)
    {
        if (!options.GetVisible())
        {
            builder.AppendLine();
            builder.AppendLine();
        }
    }

    private static void AppendLinkStart(StringBuilder builder, PathSegment segment)
    {
        if (segment.HasLabel())
        {
            builder.Append('[');
        }
    }

    private static void AppendLinkEnd(StringBuilder builder, PathSegment segment)
    {
        if (segment.HasLabel())
        {
            builder.Append("](");
            builder.Append(segment.GetLabel());
            builder.Append(')');
        }
    }

    private static string GetHeadingPrefix(string caption)
    {
        switch ((caption ?? string.Empty).ToUpperInvariant())
        {
            case "H1":
                return "# ";
            case "H2":
                return "## ";
            case "H3":
                return "### ";
            case "H4":
                return "#### ";
            case "H5":
                return "##### ";
            case "H6":
                return "###### ";
            default:
                return string.Empty;
        }
    }

    private static string GetEmphasisMarker(PathSegment segment)
    {
        // Both flags are checked first so the combined marker wins. azws alone gives the single
        // marker and azwr alone the double one.
        if (segment.GetKind().azws() && segment.GetKind().azwr())
        {
            return "***";
        }

        if (segment.GetKind().azws())
        {
            return "*";
        }

        if (segment.GetKind().azwr())
        {
            return "**";
        }

        return string.Empty;
    }

    /// <summary>
    /// Escapes reserved characters with backslashes.
    /// </summary>
    private static string EscapeText(string text, bool atLineStart)
    {
        var resultBuilder = new StringBuilder();

        int position = 0;
        // Setting position to -1 ends the loop once no delimiter remains. A delimiter at the last
        // character ends it by reaching text.Length. Empty text returns an empty string.
        while (position >= 0 && position < text.Length)
        {
            int index = text.IndexOfAny(delimitedChars, position);
            if (index < 0)
            {
                resultBuilder.Append(text, position, text.Length - position);
                position = -1;
            }
            else
            {
                resultBuilder.Append(text, position, index - position);
                EscapeCharacter(text, atLineStart, resultBuilder, index);
                position = index + 1;
            }
        }

        return resultBuilder.ToString();
    }

    private static bool EscapeCharacter(string text, bool atLineStart, StringBuilder resultBuilder, int index)
    {
        // The order matters: the always-escaped set is tried first. The list-marker and dot checks
        // run only when nothing earlier matched, and each matching method appends the character
        // itself.
        bool handled = TryEscapeAlways(resultBuilder, text, index)
            || TryEscapeAsterisk(resultBuilder, text, index, atLineStart)
            || TryEscapeUnderscore(resultBuilder, text, index);
        bool handledMarker = !handled
            && (TryEscapeListMarker(resultBuilder, text, index, atLineStart) || TryEscapeOrderedListDot(resultBuilder, text, index, atLineStart));

        return handled | handledMarker;
    }

    private static bool TryEscapeAlways(StringBuilder resultBuilder, string text, int index)
    {
        if (Array.IndexOf(alwaysEscapedChars, text[index]) > -1)
        {
            resultBuilder.Append('\\');
            resultBuilder.Append(text[index]);
            return true;
        }

        return false;
    }

    private static bool TryEscapeAsterisk(StringBuilder resultBuilder, string text, int index, bool atLineStart)
    {
        if (text[index] == '*')
        {
            bool followedBySpace = IsFollowedBySpace(text, index);
            // The asterisk is left bare only when a space follows away from line start. So "2 * 3"
            // stays as is, while "* item" at line start and "*x" are escaped. A trailing asterisk
            // is escaped because nothing follows it.
            if (followedBySpace && IsAtLineStart(text, index, atLineStart) || !followedBySpace)
            {
                resultBuilder.Append('\\');
            }

            resultBuilder.Append(text[index]);
            return true;
        }

        return false;
    }

    private static bool TryEscapeUnderscore(StringBuilder resultBuilder, string text, int index)
    {
        if (text[index] == '_')
        {
            // "a_b" becomes "a\_b", while "a_ b" keeps a bare underscore.
            if (!IsFollowedBySpace(text, index))
            {
                resultBuilder.Append('\\');
            }

            resultBuilder.Append(text[index]);
            return true;
        }

        return false;
    }

    private static bool TryEscapeListMarker(StringBuilder resultBuilder, string text, int index, bool atLineStart)
    {
        if (text[index] == '+' || text[index] == '-')
        {
            bool followedBySpace = IsFollowedBySpace(text, index);
            bool lineStart = IsAtLineStart(text, index, atLineStart);
            // "- item" or "  + x" at line start is escaped, while "a - b" is left as is.
            if (followedBySpace && lineStart)
            {
                resultBuilder.Append('\\');
            }

            resultBuilder.Append(text[index]);
            return true;
        }

        return false;
    }

    private static bool TryEscapeOrderedListDot(StringBuilder resultBuilder, string text, int index, bool atLineStart)
    {
        if (text[index] == '.')
        {
            string prefix = text.Substring(0, index);
            bool followedBySpace = IsFollowedBySpace(text, index);
            bool numberAtLineStart = IsNumberAtLineStart(prefix, atLineStart);
            // "12. x" at line start becomes "12\. x". An empty prefix or one containing spaces or
            // letters fails the digit test, so ". x" and " 1. x" stay unescaped.
            if (followedBySpace && numberAtLineStart)
            {
                resultBuilder.Append('\\');
            }

            resultBuilder.Append(text[index]);
            return true;
        }

        return false;
    }

    private static bool IsNumberAtLineStart(string prefix, bool atLineStart)
    {
        if (!atLineStart)
        {
            return false;
        }

        return Regex.IsMatch(prefix, "^[0-9]+$");
    }

    private static bool IsFollowedBySpace(string text, int index)
    {
        // Only a plain space counts. A tab or the end of the text gives false.
        if (index + 1 >= text.Length)
        {
            return false;
        }

        return text[index + 1] == ' ';
    }

    private static bool IsAtLineStart(string text, int index, bool atLineStart)
    {
        if (!atLineStart)
        {
            return false;
        }

        // Trim removes any whitespace, so tabs before the marker also count as line start.
        return text.Substring(0, index).Trim().Length == 0;
    }
}

internal class NestedException : Exception 
{
    /// <summary>
    /// Returns the InnerException inherited from Exception.
    /// </summary>
    public Exception GetInnerException()
    {
        return InnerException;
    }
}

internal sealed class ScopeInfo
{
    private string label;

    private string prefix;

    private string scopeName;

    private string description;

    /// <summary>
    /// Both flags start false. Like every other field here, they change only through their setters,
    /// which store values without checks.
    /// </summary>
    private bool isEnabled;

    private bool isReadOnly;

    /// <summary>
    /// Initializes a new instance of the <see cref="ScopeInfo" /> class.
    /// </summary>
    /// <param name="scopeName">Name of the scope.</param>
    public ScopeInfo(string scopeName)
    {
        // Only the constructor checks the name. SetScopeName stores any value, null included.
        Guard2.ThrowIfNullOrEmpty(scopeName, "scopeName");
        SetScopeName(scopeName);
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public string GetPrefix()
    {
        return prefix;
    }

    public void SetPrefix(string value)
    {
        prefix = value;
    }

    public string GetScopeName()
    {
        return scopeName;
    }

    public void SetScopeName(string value)
    {
        scopeName = value;
    }

    public string GetDescription()
    {
        return description;
    }

    public void SetDescription(string value)
    {
        description = value;
    }

    public bool GetIsEnabled()
    {
        return isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
        isEnabled = value;
    }

    public bool GetIsReadOnly()
    {
        return isReadOnly;
    }

    public void SetIsReadOnly(bool value)
    {
        isReadOnly = value;
    }

    public override string ToString()
    {
        // A null scope name prints as an empty string.
        return GetScopeName() ?? string.Empty;
    }
}
