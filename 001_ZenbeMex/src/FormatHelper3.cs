/*
 * Converts document formatting values between internal numeric or enum forms and the strings
 * written to or read from markup, and answers small questions about paragraphs, fields and
 * properties. Most members are stateless static pairs: a Format method turns a fixed-point, color
 * or enum value into text, and a matching Parse method reverses the scaling, so changing one side
 * of a pair means changing the other. Shared state is limited to read-only character tables and
 * three compiled regular expressions used by the XML name escaping routines. Tab positioning
 * chains GetTabPosition through GetIndentOffset and GetCenterPosition, and link resolution
 * combines path parsing with the InvalidPathChars check in IsValidPath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Tables;

internal static class FormatHelper3
{
    /// <summary>
    /// Characters rejected by IsValidPath: every control character from U+0000 to U+001F plus the
    /// double quote, less-than, greater-than and vertical bar. A path containing any of them makes
    /// ResolveLinkTarget return an empty string.
    /// </summary>
    private static readonly char[] InvalidPathChars = new char[] {'\0', '\u0001', '\u0002', '\u0003', '\u0004', '\u0005', '\u0006', '\u0007', '\u0008', '\t', '\n', '\u000B', '\u000C', '\r', '\u000E', '\u000F', '\u0010', '\u0011', '\u0012', '\u0013', '\u0014', '\u0015', '\u0016', '\u0017', '\u0018', '\u0019', '\u001A', '\u001B', '\u001C', '\u001D', '\u001E', '\u001F', '"', '<', '>', '|'};
    /// <summary>
    /// Applied only to the first character of a name in EscapeXmlName; a match causes that
    /// character to be rewritten as a hex escape. Built once, compiled and culture-invariant.
    /// </summary>
    private static readonly Regex FirstCharRegex = new Regex(StringTable2.Lookup(-2076293900), RegexOptions.Compiled | RegexOptions.CultureInvariant);
    /// <summary>
    /// Matched against everything after the first character in EscapeXmlName; each match is
    /// replaced by its hex escape.
    /// </summary>
    private static readonly Regex OtherCharsRegex = new Regex(StringTable2.Lookup(-2076280605), RegexOptions.Compiled);
    /// <summary>
    /// Finds escape sequences for UnescapeXmlName; each match has its underscores trimmed and the
    /// remainder parsed as a hexadecimal character code.
    /// </summary>
    private static readonly Regex EscapedCharRegex = new Regex(StringTable2.Lookup(-2076282544), RegexOptions.Compiled);
    /// <summary>
    /// Both slash kinds are trimmed from the start of a relative path before it is resolved against
    /// the base directory.
    /// </summary>
    private static readonly char[] PathSeparators = new char[] {'\\', '/'};

    internal static bool IsComplexScriptCharacter(int ch)
    {
        // True when the script classifier reports a complex script, or when the separate Thai
        // range check matches, so characters the classifier puts elsewhere can still count.
        return DocumentHelpers.ClassifyScript(ch) == ScriptKind.ComplexScript || UnicodeHelper2.IsThaiRange(ch);
    }
    internal static EmbeddedImage ParseEmbeddedObject(StorageDirectory storage)
    {
        // The storage must hold the named stream with at least 32 bytes; a missing or shorter
        // stream yields null rather than an image, and callers must handle that.
        MemoryStream stream = storage.GetStream(StringTable2.Lookup(-2076330335));
        EmbeddedImage image = null;
        if (stream != null && stream.Length >= 32L)
        {
            // Only the stream's length is checked here; the image itself is built from the whole
            // storage directory.
            image = EmbeddedImage.FromStorage(storage);
        }
        return image;
    }

    internal static double GetTabPosition(Paragraph paragraph, AbsolutePositionTab tab)
    {
        // The offset is computed up front for every alignment, although the Left case does not use
        // it.
        double offset = GetIndentOffset(paragraph, tab);
        Section section = paragraph.ParentSection;
        switch (tab.GetAlignment())
        {
            // A left-aligned absolute tab sits at position 0 regardless of indents.
            case PageNumberFormat.Left:
                return 0;
            case PageNumberFormat.Right:
                // Right alignment measures from the full text width of the page, plus any
                // margin-relative indent offset.
                return section.PageSetup.GetTextWidth() + offset;
            case PageNumberFormat.Center:
                return GetCenterPosition(paragraph, section, offset);
            default:
                // Any alignment besides Left, Right and Center throws, the same policy
                // ToTabAlignment follows.
                throw new InvalidOperationException(StringTable2.Lookup(-2076980941));
        }
    }

    /// <summary>
    /// The center point is half the available width plus the offset: inside a table cell the width
    /// is the cell's, otherwise it is one text column's.
    /// </summary>
    private static double GetCenterPosition(Paragraph paragraph, Section section, double offset)
    {
        double width;
        // IsInCell alone is not enough; GetParentCell must also return a cell, otherwise the
        // column branch is used.
        if (paragraph.IsInCell && paragraph.GetParentCell() != null)
        {
            var cellFormat = paragraph.GetParentCell().CellFormat;
            // Paddings are subtracted from the cell width, so a 200 pt cell with 5 pt padding on
            // each side gives a center at 95 pt plus offset.
            width = cellFormat.Width - cellFormat.LeftPadding - cellFormat.RightPadding;
        }
        else
        {
            SectionProperties properties = section.GetSectionProperties();
            // Text width minus the gaps between columns, split evenly: 468 pt text width, 2
            // columns and 36 pt spacing give (468 - 36) / 2 = 216 pt per column, so the center is
            // 108 pt. Column spacing is in twips and is converted to points first.
            width = (section.PageSetup.GetTextWidth() - UnitConverter.TwipsToPoints(properties.GetColumnSpacing()) * (properties.GetColumnCount() - 1)) / properties.GetColumnCount();
        }

        return width / 2 + offset;
    }

    /// <summary>
    /// Returns an extra offset in points, nonzero only when the tab is positioned relative to the
    /// margin; for other reference points the result is 0.
    /// </summary>
    private static double GetIndentOffset(Paragraph paragraph, AbsolutePositionTab tab)
    {
        ParagraphFormatData2 format = paragraph.GetFormatData();

        double offset = 0;
        if (tab.GetRelativeTo() == TabRelativeTo.Margin)
        {
            // Indents are compared with line spacing in twips and only the excess is counted,
            // converted to points: an indent start of 1440 with line spacing 240 gives 1200 twips,
            // which is 60 pt.
            int lineSpacing = format.GetLineSpacing();
            if (format.GetIndentStart() > lineSpacing)
                offset = UnitConverter.TwipsToPoints(format.GetIndentStart() - lineSpacing);
            // The end indent is taken as an absolute value, so negative and positive indents of
            // the same size give the same offset; when it exceeds the line spacing its result
            // replaces the start-indent result rather than adding to it.
            if (Math.Abs(format.GetIndentEnd()) > lineSpacing)
                offset = UnitConverter.TwipsToPoints(Math.Abs(format.GetIndentEnd()) - lineSpacing);
            // For right-aligned tabs the first-line indent, converted from twips, is added on top.
            if (tab.GetAlignment() == PageNumberFormat.Right)
                offset += UnitConverter.TwipsToPoints(format.GetFirstLineIndent());
        }

        return offset;
    }

    /// <summary>
    /// Maps the leader kind to the TabLeader used by the tab model; unmapped kinds throw
    /// InvalidOperationException.
    /// </summary>
    internal static TabLeader ToTabLeader(TabLeaderKind leader)
    {
        switch (leader)
        {
            case TabLeaderKind.Spaces:
                return TabLeader.None;
            case TabLeaderKind.Dot:
                return TabLeader.Dots;
            case TabLeaderKind.Underscore:
                return TabLeader.Line;
            case TabLeaderKind.Circle:
                return TabLeader.MiddleDot;
            case TabLeaderKind.Hyphen:
                return TabLeader.Dashes;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076977436));
        }
    }

    /// <summary>
    /// Same three-way mapping as the alignment switch in GetTabPosition; values outside Left, Right
    /// and Center throw with the same message.
    /// </summary>
    internal static TabAlignment ToTabAlignment(PageNumberFormat alignment)
    {
        switch (alignment)
        {
            case PageNumberFormat.Left:
                return TabAlignment.Left;
            case PageNumberFormat.Right:
                return TabAlignment.Right;
            case PageNumberFormat.Center:
                return TabAlignment.Center;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076980941));
        }
    }

    /// <summary>
    /// Examines the paragraph's child nodes of any type and fails on the first that is neither a
    /// Shape nor a GroupShape. A paragraph with no children counts as shape-only and returns true.
    /// </summary>
    internal static bool HasOnlyShapes(Paragraph paragraph)
    {
        foreach (Node node in paragraph.GetChildNodes(NodeType.Any, false))
        {
            if (node.NodeType != NodeType.Shape && node.NodeType != NodeType.GroupShape)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Looks the header up by name and returns its GetKey result, or null when no header matches.
    /// </summary>
    internal static string GetPropertyValue(DocumentContext9 context, string name)
    {
        NodeHeader header = FindProperty(context, name);
        return header == null ? null : header.GetKey();
    }

    /// <summary>
    /// Linear search in the order GetProperties yields; the first header whose GetValue equals name
    /// wins under string equality, so later duplicates are ignored.
    /// </summary>
    internal static NodeHeader FindProperty(DocumentContext9 context, string name)
    {
        foreach (NodeHeader header in context.GetProperties())
        {
            if (header.GetValue() == name)
            {
                return header;
            }
        }
        return null;
    }

    internal static bool IsTocOrIndexField(FieldChar fieldChar)
    {
        // True for both index fields and table-of-contents fields.
        return fieldChar.FieldType == FieldType.FieldIndex || fieldChar.FieldType == FieldType.FieldTOC;
    }

    internal static bool IsKnownAttributeName(string name)
    {
        // Exact, case-sensitive comparison against seven fixed names; any other spelling returns
        // false.
        return name == StringTable2.Lookup(-2076282528)
            || name == StringTable2.Lookup(-2076282481)
            || name == StringTable2.Lookup(-2076282460)
            || name == StringTable2.Lookup(-2076406256)
            || name == StringTable2.Lookup(-2076282442)
            || name == StringTable2.Lookup(-2076282423)
            || name == StringTable2.Lookup(-2076282497);
    }

    internal static int ScaleToInt(int value, double scale)
    {
        // The cast truncates toward zero: 7 with scale 0.5 gives 3, and -7 gives -3.
        return (int) (value * scale);
    }

    /// <summary>
    /// Returns a factor that scales the smaller dimension up to 1,000,000; invalid dimensions give
    /// 1. For width 2000 and height 500 the smaller side is 500, so the factor is 2000.
    /// </summary>
    internal static double GetScaleFactor(int width, int height)
    {
        if (!AreValidDimensions(width, height))
        {
            return 1;
        }

        int min = width < height ? width : height;
        return min == 0 ? 1 : 1000000d / min;
    }

    internal static bool AreValidDimensions(int width, int height)
    {
        // Both sides must be positive and at least one must be below 500,000: 600,000 by 400,000
        // passes, 600,000 by 600,000 does not.
        return width > 0 && height > 0 && (width < 500 * 1000 || height < 500 * 1000);
    }

    internal static string FormatRotation(int rotation)
    {
        // Negative rotations are shifted by 180 degrees after conversion: a converted value of -90
        // becomes 90.
        double degrees = UnitConverter.FixedToDouble(rotation) + (rotation < 0 ? 180 : 0);
        // The remainder keeps the value within one turn and the result is written in tenths of a
        // degree, so 450 becomes 90 and then 900. C# remainder keeps the sign of the left operand,
        // so a value still negative after the shift stays negative.
        double value = degrees % 360 * 10;
        return NumberFormatter3.ToDecimalString(value);
    }

    /// <summary>
    /// Writes a fixed-point value as a decimal string; ParseFixedNumber performs the reverse
    /// conversion.
    /// </summary>
    internal static string FormatDecimal(int value)
    {
        return NumberFormatter3.ToDecimalString(UnitConverter.FixedToDouble(value));
    }

    internal static int ParseFixedNumber(string value)
    {
        return UnitConverter.DoubleToFixed(NumberFormatter3.ParseDouble(value));
    }

    /// <summary>
    /// Strips three unit suffixes before parsing, then uses the original string's ending to pick
    /// the conversion; the result is stored as fixed point.
    /// </summary>
    internal static int ParseMeasure(string value)
    {
        string number = value.Replace(StringTable2.Lookup(-2076282376), string.Empty).Replace(StringTable2.Lookup(-2076907123), string.Empty).Replace(StringTable2.Lookup(-2076907113), string.Empty);
        double result = NumberFormatter3.ParseDouble(number);
        if (value.EndsWith(StringTable2.Lookup(-2076282376), StringComparison.Ordinal))
        {
            // For this suffix the number is scaled by 0.9, so 100 becomes 90.
            result *= 0.9;
        }
        else if (value.EndsWith(StringTable2.Lookup(-2076907123), StringComparison.Ordinal))
        {
            // For this suffix the value is multiplied by 180/π, the radians-to-degrees factor:
            // 3.14159 becomes about 180.
            result = result * 180 / Math.PI;
        }
        else
        {
            // Without a recognized suffix the stripped number is used as parsed.
            result = NumberFormatter3.ParseDouble(number);
        }

        return UnitConverter.DoubleToFixed(result);
    }

    /// <summary>
    /// Returns string value of switch.
    /// </summary>
    internal static string ExtractFieldValue(string code, string switchName)
    {
        // Code that StringHelper.IsValid rejects yields an empty string rather than null, as do
        // the other Extract methods except ExtractQuotedValue.
        if (!StringHelper.IsValid(code))
        {
            return string.Empty;
        }

        // Only the first occurrence of the switch is used; the value runs from just after it to
        // the next delimiter or the end of the code, with surrounding spaces trimmed.
        int start = code.IndexOf(switchName, StringComparison.Ordinal);
        if (start == -1)
        {
            return string.Empty;
        }

        start += switchName.Length;
        int end = code.IndexOf(StringTable2.Lookup(-2076896382), start, StringComparison.Ordinal);
        end = end != -1 ? end : code.Length;
        return code.Substring(start, end - start).Trim(' ');
    }

    /// <summary>
    /// Returns the text between two delimiters found after an initial marker, or null when the
    /// marker is missing or the closing delimiter is not found.
    /// </summary>
    internal static string ExtractQuotedValue(string code)
    {
        int start = code.IndexOf(StringTable2.Lookup(-2076806812), StringComparison.Ordinal);

        if (start == -1)
            return null;

        // Move ahead of the double-quote.
        start = code.IndexOf(StringTable2.Lookup(-2076873935), start, StringComparison.Ordinal) + 1;
        int end = code.IndexOf(StringTable2.Lookup(-2076873935), start, StringComparison.Ordinal);

        if (end != -1)
            return code.Substring(start, end - start);

        return null;
    }

    /// <summary>
    /// Returns string value of the switch contained by field code.
    /// </summary>
    internal static string ExtractLeadingValue(string code)
    {
        // Returns an empty string instead of null for invalid code or when the marker is absent.
        if (!StringHelper.IsValid(code))
        {
            return string.Empty;
        }

        int start = code.IndexOf(StringTable2.Lookup(-2076282379), StringComparison.Ordinal);
        if (start == -1)
        {
            return string.Empty;
        }

        // Skips four characters from the marker's position, then trims spaces so the value starts
        // at its first non-space character.
        code = code.Substring(start + 4).Trim(' ');
        int end = code.IndexOf(StringTable2.Lookup(-2076873935), StringComparison.Ordinal);
        // The value ends at the first delimiter of the first kind, else at one of the second kind,
        // else at the end; spaces and double quotes are then trimmed from both ends.
        end = end != -1 ? end : code.IndexOf(StringTable2.Lookup(-2076895500), StringComparison.Ordinal);
        end = end != -1 ? end : code.Length;
        return code.Substring(0, end).Trim(' ').Trim('\"');
    }

    /// <summary>
    /// Returns string value of quoted switch.
    /// </summary>
    internal static string ExtractParameterValue(string code, string switchName)
    {
        if (!StringHelper.IsValid(code))
        {
            return string.Empty;
        }

        int start = code.IndexOf(switchName, StringComparison.Ordinal);
        if (start == -1)
        {
            return string.Empty;
        }

        start += switchName.Length;
        // Chooses which delimiter opens the value: the first kind if it appears anywhere after the
        // switch, otherwise the second kind.
        start = code.IndexOf(code.IndexOf(StringTable2.Lookup(-2076873935), start, StringComparison.Ordinal) != -1 ? StringTable2.Lookup(-2076873935) : StringTable2.Lookup(-2076895500), start, StringComparison.Ordinal);
        if (start == -1)
        {
            return string.Empty;
        }

        // Moves past the opening delimiter so it is not part of the result.
        start++;
        // The value closes at the next delimiter of the first kind, else of the second kind, else
        // at the end; unlike ExtractLeadingValue, nothing is trimmed.
        int end = code.IndexOf(StringTable2.Lookup(-2076873935), start, StringComparison.Ordinal);
        if (end == -1)
        {
            end = code.IndexOf(StringTable2.Lookup(-2076895500), start, StringComparison.Ordinal);
        }

        end = end != -1 ? end : code.Length;
        int length = end - start;
        return code.Substring(start, length);
    }

    /// <summary>
    /// Requires a marker substring; without it the result is null. The four checks run in order and
    /// the first substring found decides the category, so a value containing several of them maps
    /// to the earliest check.
    /// </summary>
    internal static string MapFontCategory(string value)
    {
        if (value.IndexOf(StringTable2.Lookup(-2076803633), StringComparison.Ordinal) == -1)
            return null;

        if (value.IndexOf(StringTable2.Lookup(-2076282398), StringComparison.Ordinal) != -1)
            return StringTable2.Lookup(-2076887810);

        if (value.IndexOf(StringTable2.Lookup(-2076726582), StringComparison.Ordinal) != -1)
            return StringTable2.Lookup(-2076873754);

        if (value.IndexOf(StringTable2.Lookup(-2076831198), StringComparison.Ordinal) != -1)
            return StringTable2.Lookup(-2076887882);

        if (value.IndexOf(StringTable2.Lookup(-2076726565), StringComparison.Ordinal) != -1)
            return StringTable2.Lookup(-2076887082);

        return null;
    }

    /// <summary>
    /// Maps each of the four category strings produced by MapFontCategory to a name; anything else,
    /// including null, returns null.
    /// </summary>
    internal static string MapCategoryToName(string category)
    {
        if (category == StringTable2.Lookup(-2076887810))
            return StringTable2.Lookup(-2076282850);
        if (category == StringTable2.Lookup(-2076873754))
            return StringTable2.Lookup(-2076282866);
        if (category == StringTable2.Lookup(-2076887882))
            return StringTable2.Lookup(-2076282818);
        if (category == StringTable2.Lookup(-2076887082))
            return StringTable2.Lookup(-2076282847);
        return null;
    }

    /// <summary>
    /// Returns one of two rule strings depending on whether the marker substring is present.
    /// </summary>
    internal static string GetRowHeightRule(string value)
    {
        if (value.IndexOf(StringTable2.Lookup(-2076282796), StringComparison.Ordinal) == -1)
        {
            return StringTable2.Lookup(-2076282815);
        }

        return StringTable2.Lookup(-2076282776);
    }

    internal static string FormatOptionalValue(string value)
    {
        // The second accepted value is the same string GetRowHeightRule returns when its marker is
        // found; only these two values get the unit inserted into the template, everything else
        // gets a fixed string.
        string unit = value == StringTable2.Lookup(-2076937315) || value == StringTable2.Lookup(-2076282776) ? StringTable2.Lookup(-2076887490) : null;
        return unit != null ? string.Format(StringTable2.Lookup(-2076282779), unit) : StringTable2.Lookup(-2076810025);
    }

    /// <summary>
    /// Centers the converted contrast on 0.5 and doubles the distance: a value of 0.75 after
    /// ImageData.ConvertToDouble is written as 50 percent. ParseImageContrast applies the inverse
    /// steps in reverse order.
    /// </summary>
    internal static string FormatImageContrast(int contrast)
    {
        return FormatPercentValue((ImageData.ConvertToDouble(UnitConverter.FixedToDouble(contrast)) - 0.5) * 2);
    }

    internal static int ParseImageContrast(string value)
    {
        // Inverse of FormatImageContrast: a fraction of 0.5 becomes 0.5 / 2 + 0.5 = 0.75 before
        // ImageData.ConvertFromDouble and fixed conversion.
        return UnitConverter.DoubleToFixed(ImageData.ConvertFromDouble(ParsePercentFraction(value) / 2 + 0.5));
    }

    internal static string FormatImageBrightness(int brightness)
    {
        // Brightness is doubled before conversion and halved again by ParseImageBrightness, so the
        // two stay in step.
        return FormatPercentValue(UnitConverter.FixedToDouble(brightness * 2));
    }

    internal static int ParseImageBrightness(string value)
    {
        return UnitConverter.DoubleToFixed(ParsePercentFraction(value) / 2);
    }

    internal static string FormatPercent(int value)
    {
        return FormatPercentValue(UnitConverter.FixedToDouble(value));
    }

    internal static int ParseRawPercent(string value)
    {
        return UnitConverter.DoubleToFixed(ParsePercentFraction(value));
    }

    /// <summary>
    /// Multiplies by 100, rounds and appends the marker; Math.Round rounds halves to even by
    /// default, so 0.125 gives 12 and 0.375 gives 38.
    /// </summary>
    private static string FormatPercentValue(double fraction)
    {
        double percent = Math.Round(fraction * 100);
        return NumberFormatter3.ToInvariant(percent) + StringTable2.Lookup(-2076896335);
    }

    /// <summary>
    /// Removes every occurrence of the marker and divides by 100, so a value written by
    /// FormatPercentValue reads back as a fraction: 26 becomes 0.26.
    /// </summary>
    private static double ParsePercentFraction(string value)
    {
        return NumberFormatter3.ParseDouble(value.Replace(StringTable2.Lookup(-2076896335), string.Empty)) / 100;
    }

    /// <summary>
    /// Returns integer value of percentage string.
    /// </summary>
    internal static int ParseSizeOrPercent(string value)
    {
        // An empty value stands for the full amount, a fraction of 1 passed through
        // FractionToPercent.
        if (NumberFormatter3.IsEmptyValue(value))
        {
            return UnitConverter.ToInteger(UnitConverter.FractionToPercent(1));
        }

        // A value ending in the marker is read as a percentage and converted via a fraction; any
        // other value is parsed as a plain integer.
        if (value.EndsWith(StringTable2.Lookup(-2076896335), StringComparison.Ordinal))
        {
            return UnitConverter.ToInteger(UnitConverter.FractionToPercent(NumberFormatter3.ParseDouble(value.Replace(StringTable2.Lookup(-2076896335), string.Empty)) / 100));
        }

        return MathUtils.ParseInt(value);
    }

    /// <summary>
    /// Calculated border width (pt) by the line style and size in eighths of a point.
    /// </summary>
    internal static double GetLineStyleWidth(LineStyle lineStyle, int size)
    {
        // The size is converted to points first, then scaled by a per-style factor; a Double line
        // whose size converts to 1 pt is 3 pt wide. GetBorderSpacing divides by the same factors,
        // so the two tables must be kept identical.
        double width = UnitConverter.EighthsToPoints(size);
        switch (lineStyle)
        {
            case LineStyle.Double:
                return width * 3;
            case LineStyle.Triple:
                return width * 5;
            case LineStyle.ThinThickSmallGap:
            case LineStyle.ThickThinSmallGap:
                return width * 2.5;
            case LineStyle.ThinThickMediumGap:
            case LineStyle.ThickThinMediumGap:
                return width * 2;
            case LineStyle.ThinThickLargeGap:
            case LineStyle.ThickThinLargeGap:
                return width * 3.25;
            case LineStyle.ThinThickThinSmallGap:
                return width * 1.5;
            case LineStyle.ThinThickThinMediumGap:
            case LineStyle.ThinThickThinLargeGap:
                return width * 3;
            case LineStyle.Emboss3D:
            case LineStyle.Engrave3D:
                return width * 1.5;
            case LineStyle.Wave:
                return width * 3;
            case LineStyle.DoubleWave:
                return width * 5;
            default:
                return width;
        }
    }

    /// <summary>
    /// Calculated border size (eighths of a point) by the line style and width in points.
    /// </summary>
    internal static int GetBorderSpacing(Border border, double width)
    {
        // The switch mirrors GetLineStyleWidth with division instead of multiplication: a Double
        // border 3 pt wide gives a 1 pt size, which PointsToEighths turns into 8 eighths when
        // NormalizePoints leaves 1 unchanged.
        double size;
        switch (border.LineStyle)
        {
            case LineStyle.Double:
                size = width / 3;
                break;
            case LineStyle.Triple:
                size = width / 5;
                break;
            case LineStyle.ThinThickSmallGap:
            case LineStyle.ThickThinSmallGap:
                size = width / 2.5;
                break;
            case LineStyle.ThinThickMediumGap:
            case LineStyle.ThickThinMediumGap:
                size = width / 2;
                break;
            case LineStyle.ThinThickLargeGap:
            case LineStyle.ThickThinLargeGap:
                size = width / 3.25;
                break;
            case LineStyle.ThinThickThinSmallGap:
                size = width / 1.5;
                break;
            case LineStyle.ThinThickThinMediumGap:
            case LineStyle.ThinThickThinLargeGap:
                size = width / 3;
                break;
            case LineStyle.Emboss3D:
            case LineStyle.Engrave3D:
                size = width / 1.5;
                break;
            case LineStyle.Wave:
                size = width / 3;
                break;
            case LineStyle.DoubleWave:
                size = width / 5;
                break;
            default:
                size = width;
                break;
        }

        return PointsToEighths(UnitConverter.NormalizePoints(size));
    }

    /// <summary>
    /// Converts points to eighths with rounding: 1.5 pt becomes 12.
    /// </summary>
    private static int PointsToEighths(double points)
    {
        int eighths = MathUtil.RoundToInt(points * 8);
        // A positive width that rounds to zero, such as 0.05 pt (0.4 eighths), is kept at 1 eighth
        // so a thin border does not disappear; zero and negative inputs are not bumped.
        if (eighths == 0 && points > 0)
        {
            return 1;
        }

        return eighths;
    }

    /// <summary>
    /// Reuses the given shading or creates one when null, sets its background color and returns the
    /// instance so callers can assign the result.
    /// </summary>
    internal static Shading ApplyShadingColor(string color, Shading shading)
    {
        if (shading == null)
        {
            shading = new Shading();
        }

        // The string checked here is the one ParseColor maps to Auto and FormatColorValue writes
        // for Auto, but for shading it sets the background to Empty instead.
        shading.SetBackgroundColorValue(color == StringTable2.Lookup(-2076720842) ? ColorValue2.Empty : ParseColor(color));
        return shading;
    }

    /// <summary>
    /// Builds a lookup key from the arrow type and its length, then picks a fixed set of name,
    /// path, size and offset strings for that key; an unmatched key falls through to the final
    /// default set.
    /// </summary>
    internal static ArrowSettings CreateArrowStyleFromSettings(DrawingDefaults defaults, ArrowType arrowType, bool isStart)
    {
        string key;
        var length = ArrowLength.Medium;
        // Start and end arrows read their length from different keys in the defaults, 467 for the
        // start and 469 for the end; when the key is absent the length stays Medium.
        int lengthKey = isStart ? 467 : 469;
        if (defaults.ContainsKey(lengthKey))
        {
            length = (ArrowLength) defaults.GetValue(lengthKey);
        }

        // The key combines the mapped arrow type with the length enum's string form, so both must
        // format exactly as the compared keys expect.
        key = string.Format(StringTable2.Lookup(-2076897589), ValueConverter2.Map(arrowType), length);
        // Keys are compared one at a time in this order and the first equal key returns; several
        // entries share the same size string.
        if (key == StringTable2.Lookup(-2076282749))
            return CreateArrowSettings(StringTable2.Lookup(-2076281698), StringTable2.Lookup(-2076281728), StringTable2.Lookup(-2076281675), StringTable2.Lookup(-2076281637));
        if (key == StringTable2.Lookup(-2076281988))
            return CreateArrowSettings(StringTable2.Lookup(-2076281662), StringTable2.Lookup(-2076281612), StringTable2.Lookup(-2076281063), StringTable2.Lookup(-2076281073));
        if (key == StringTable2.Lookup(-2076282348))
            return CreateArrowSettings(StringTable2.Lookup(-2076281034), StringTable2.Lookup(-2076281000), StringTable2.Lookup(-2076281011), StringTable2.Lookup(-2076280973));
        if (key == StringTable2.Lookup(-2076282700))
            return CreateArrowSettings(StringTable2.Lookup(-2076280934), StringTable2.Lookup(-2076280948), StringTable2.Lookup(-2076280911), StringTable2.Lookup(-2076280921));
        if (key == StringTable2.Lookup(-2076282306))
            return CreateArrowSettings(StringTable2.Lookup(-2076281290), StringTable2.Lookup(-2076281256), StringTable2.Lookup(-2076281267), StringTable2.Lookup(-2076281229));
        if (key == StringTable2.Lookup(-2076281574))
            return CreateArrowSettings(StringTable2.Lookup(-2076281192), StringTable2.Lookup(-2076281214), StringTable2.Lookup(-2076281161), StringTable2.Lookup(-2076281179));
        if (key == StringTable2.Lookup(-2076282336))
            return CreateArrowSettings(StringTable2.Lookup(-2076281150), StringTable2.Lookup(-2076281100), StringTable2.Lookup(-2076284647), StringTable2.Lookup(-2076284657));
        if (key == StringTable2.Lookup(-2076281422))
            return CreateArrowSettings(StringTable2.Lookup(-2076284620), StringTable2.Lookup(-2076284578), StringTable2.Lookup(-2076284605), StringTable2.Lookup(-2076284559));
        if (key == StringTable2.Lookup(-2076281374))
            return CreateArrowSettings(StringTable2.Lookup(-2076284514), StringTable2.Lookup(-2076284487), StringTable2.Lookup(-2076281675), StringTable2.Lookup(-2076284505));
        if (key == StringTable2.Lookup(-2076281808))
            return CreateArrowSettings(StringTable2.Lookup(-2076284480), StringTable2.Lookup(-2076284445), StringTable2.Lookup(-2076281063), StringTable2.Lookup(-2076284919));
        if (key == StringTable2.Lookup(-2076282012))
            return CreateArrowSettings(StringTable2.Lookup(-2076284881), StringTable2.Lookup(-2076284854), StringTable2.Lookup(-2076281011), StringTable2.Lookup(-2076284816));
        if (key == StringTable2.Lookup(-2076281847))
            return CreateArrowSettings(StringTable2.Lookup(-2076284778), StringTable2.Lookup(-2076284751), StringTable2.Lookup(-2076280911), StringTable2.Lookup(-2076284705));
        if (key == StringTable2.Lookup(-2076281762))
            return CreateArrowSettings(StringTable2.Lookup(-2076284676), StringTable2.Lookup(-2076284129), StringTable2.Lookup(-2076281317), StringTable2.Lookup(-2076284155));
        if (key == StringTable2.Lookup(-2076281876))
            return CreateArrowSettings(StringTable2.Lookup(-2076284065), StringTable2.Lookup(-2076284038), StringTable2.Lookup(-2076281267), StringTable2.Lookup(-2076284064));
        if (key == StringTable2.Lookup(-2076282659))
            return CreateArrowSettings(StringTable2.Lookup(-2076283974), StringTable2.Lookup(-2076283995), StringTable2.Lookup(-2076281161), StringTable2.Lookup(-2076283965));
        if (key == StringTable2.Lookup(-2076281892))
            return CreateArrowSettings(StringTable2.Lookup(-2076283936), StringTable2.Lookup(-2076284413), StringTable2.Lookup(-2076284647), StringTable2.Lookup(-2076284375));
        if (key == StringTable2.Lookup(-2076282294))
            return CreateArrowSettings(StringTable2.Lookup(-2076284349), StringTable2.Lookup(-2076284306), StringTable2.Lookup(-2076284605), StringTable2.Lookup(-2076284268));
        if (key == StringTable2.Lookup(-2076282244))
            return CreateArrowSettings(StringTable2.Lookup(-2076284242), StringTable2.Lookup(-2076284204), StringTable2.Lookup(-2076284163), StringTable2.Lookup(-2076284189));
        if (key == StringTable2.Lookup(-2076282682))
            return CreateArrowSettings(StringTable2.Lookup(-2076283597), StringTable2.Lookup(-2076283559), StringTable2.Lookup(-2076283582), StringTable2.Lookup(-2076283536));
        if (key == StringTable2.Lookup(-2076281587))
            return CreateArrowSettings(StringTable2.Lookup(-2076283520), StringTable2.Lookup(-2076283474), StringTable2.Lookup(-2076283433), StringTable2.Lookup(-2076283451));
        if (key == StringTable2.Lookup(-2076282266))
            return CreateArrowSettings(StringTable2.Lookup(-2076283883), StringTable2.Lookup(-2076283853), StringTable2.Lookup(-2076283868), StringTable2.Lookup(-2076283830));
        if (key == StringTable2.Lookup(-2076282641))
            return CreateArrowSettings(StringTable2.Lookup(-2076283752), StringTable2.Lookup(-2076283770), StringTable2.Lookup(-2076283729), StringTable2.Lookup(-2076283683));
        if (key == StringTable2.Lookup(-2076281552))
            return CreateArrowSettings(StringTable2.Lookup(-2076283677), StringTable2.Lookup(-2076283127), StringTable2.Lookup(-2076283086), StringTable2.Lookup(-2076283104));
        if (key == StringTable2.Lookup(-2076281434))
            return CreateArrowSettings(StringTable2.Lookup(-2076283018), StringTable2.Lookup(-2076282980), StringTable2.Lookup(-2076283003), StringTable2.Lookup(-2076282965));
        if (key == StringTable2.Lookup(-2076281509))
            return CreateArrowSettings(StringTable2.Lookup(-2076282887), StringTable2.Lookup(-2076282905), StringTable2.Lookup(-2076283384), StringTable2.Lookup(-2076283330));
        if (key == StringTable2.Lookup(-2076281788))
            return CreateArrowSettings(StringTable2.Lookup(-2076283316), StringTable2.Lookup(-2076283286), StringTable2.Lookup(-2076283245), StringTable2.Lookup(-2076283263));
        if (key == StringTable2.Lookup(-2076282232))
            return CreateArrowSettings(StringTable2.Lookup(-2076283177), StringTable2.Lookup(-2076283139), StringTable2.Lookup(-2076281675), StringTable2.Lookup(-2076283162));
        if (key == StringTable2.Lookup(-2076282096))
            return CreateArrowSettings(StringTable2.Lookup(-2076286630), StringTable2.Lookup(-2076286656), StringTable2.Lookup(-2076281063), StringTable2.Lookup(-2076286615));
        if (key == StringTable2.Lookup(-2076281522))
            return CreateArrowSettings(StringTable2.Lookup(-2076286553), StringTable2.Lookup(-2076286515), StringTable2.Lookup(-2076281011), StringTable2.Lookup(-2076286474));
        if (key == StringTable2.Lookup(-2076282190))
            return CreateArrowSettings(StringTable2.Lookup(-2076286932), StringTable2.Lookup(-2076286902), StringTable2.Lookup(-2076280911), StringTable2.Lookup(-2076286861));
        if (key == StringTable2.Lookup(-2076282055))
            return CreateArrowSettings(StringTable2.Lookup(-2076286807), StringTable2.Lookup(-2076286761), StringTable2.Lookup(-2076281317), StringTable2.Lookup(-2076286728));
        if (key == StringTable2.Lookup(-2076281487))
            return CreateArrowSettings(StringTable2.Lookup(-2076286168), StringTable2.Lookup(-2076286122), StringTable2.Lookup(-2076281267), StringTable2.Lookup(-2076286081));
        if (key == StringTable2.Lookup(-2076281398))
            return CreateArrowSettings(StringTable2.Lookup(-2076286033), StringTable2.Lookup(-2076285995), StringTable2.Lookup(-2076281161), StringTable2.Lookup(-2076285954));
        if (key == StringTable2.Lookup(-2076281500))
            return CreateArrowSettings(StringTable2.Lookup(-2076286412), StringTable2.Lookup(-2076286382), StringTable2.Lookup(-2076284647), StringTable2.Lookup(-2076286341));
        if (key == StringTable2.Lookup(-2076281751))
            return CreateArrowSettings(StringTable2.Lookup(-2076286293), StringTable2.Lookup(-2076286255), StringTable2.Lookup(-2076284605), StringTable2.Lookup(-2076286214));
        if (key == StringTable2.Lookup(-2076282078))
            return CreateArrowSettings(StringTable2.Lookup(-2076285654), StringTable2.Lookup(-2076285611), StringTable2.Lookup(-2076281675), StringTable2.Lookup(-2076285581));
        if (key == StringTable2.Lookup(-2076281916))
            return CreateArrowSettings(StringTable2.Lookup(-2076285549), StringTable2.Lookup(-2076285506), StringTable2.Lookup(-2076281063), StringTable2.Lookup(-2076285532));
        if (key == StringTable2.Lookup(-2076282204))
            return CreateArrowSettings(StringTable2.Lookup(-2076285500), StringTable2.Lookup(-2076285465), StringTable2.Lookup(-2076281011), StringTable2.Lookup(-2076285939));
        if (key == StringTable2.Lookup(-2076282037))
            return CreateArrowSettings(StringTable2.Lookup(-2076285917), StringTable2.Lookup(-2076285874), StringTable2.Lookup(-2076280911), StringTable2.Lookup(-2076285836));
        if (key == StringTable2.Lookup(-2076281972))
            return CreateArrowSettings(StringTable2.Lookup(-2076285816), StringTable2.Lookup(-2076285781), StringTable2.Lookup(-2076281317), StringTable2.Lookup(-2076285743));
        if (key == StringTable2.Lookup(-2076282162))
            return CreateArrowSettings(StringTable2.Lookup(-2076285707), StringTable2.Lookup(-2076285168), StringTable2.Lookup(-2076281267), StringTable2.Lookup(-2076285122));
        if (key == StringTable2.Lookup(-2076281457))
            return CreateArrowSettings(StringTable2.Lookup(-2076285104), StringTable2.Lookup(-2076285069), StringTable2.Lookup(-2076281161), StringTable2.Lookup(-2076285031));
        if (key == StringTable2.Lookup(-2076282128))
            return CreateArrowSettings(StringTable2.Lookup(-2076284995), StringTable2.Lookup(-2076284968), StringTable2.Lookup(-2076284647), StringTable2.Lookup(-2076284986));
        if (key == StringTable2.Lookup(-2076281346))
            return CreateArrowSettings(StringTable2.Lookup(-2076285414), StringTable2.Lookup(-2076285435), StringTable2.Lookup(-2076284605), StringTable2.Lookup(-2076285405));

        // Fallback when no key matched, so the method returns settings for any input.
        return CreateArrowSettings(StringTable2.Lookup(-2076280884), StringTable2.Lookup(-2076280842), StringTable2.Lookup(-2076281317), StringTable2.Lookup(-2076281335));
    }

    /// <summary>
    /// Creates settings from four strings passed through unchanged, with no validation.
    /// </summary>
    private static ArrowSettings CreateArrowSettings(string name, string path, string size, string offset)
    {
        ArrowSettings settings = new ArrowSettings();
        settings.SetName(name);
        settings.SetPath(path);
        settings.SetSize(size);
        settings.SetOffset(offset);
        return settings;
    }

    internal static string FormatPointValue(object value)
    {
        // The value must box an int, otherwise the cast throws InvalidCastException; it is halved,
        // so 25 is written as 12.5.
        double points = (int) value / 2d;
        return string.Format(StringTable2.Lookup(-2076288471), NumberFormatter3.ToInvariant(points));
    }

    internal static BoolValueWrapper ParseYesNoState(string value)
    {
        // Only an exact match of the one accepted string gives True; every other value, including
        // null, gives False.
        return value == StringTable2.Lookup(-2076720490) ? BoolValueWrapper.True : BoolValueWrapper.False;
    }

    /// <summary>
    /// One string gives False; any other value gives True, and values other than the expected true
    /// string also log a major formatting loss warning carrying the offending value.
    /// </summary>
    internal static BoolValueWrapper ReadFlagState(DocumentContext9 context, string value)
    {
        if (value == StringTable2.Lookup(-2076939930))
        {
            return BoolValueWrapper.False;
        }
        if (value != StringTable2.Lookup(-2076720487))
        {
            context.Warn(WarningType.MajorFormattingLoss, StringTable2.Lookup(-2076285371), StringTable2.Lookup(-2076285343), value);
        }

        return BoolValueWrapper.True;
    }

    internal static string FormatClampedPercent(object value, object total)
    {
        // Both objects must box ints. The ratio becomes a rounded percent limited to -100 through
        // 100: 150 of 100 gives 100, -30 of 20 gives -100, and a zero total gives 0 rather than
        // dividing by zero.
        int divisor = (int) total;
        int percent = divisor == 0 ? 0 : MathUtil.RoundToInt((int) value * 100d / divisor);
        if (Math.Abs(percent) > 100)
        {
            percent = Math.Sign(percent) * 100;
        }
        return string.Format(StringTable2.Lookup(-2076285292), NumberFormatter3.ToInvariant((double) percent));
    }

    /// <summary>
    /// Returns integer value of the string at given percentage value.
    /// </summary>
    internal static int ParseScaledValue(string value, int total)
    {
        // Returns 0 when the value starts with a prefix recognized by GetUriPrefix or lacks the
        // marker. Otherwise the number before the marker is rounded, applied to total and rounded
        // again: 50 with total 300 gives 150.
        int index = value.IndexOf(StringTable2.Lookup(-2076896335), StringComparison.Ordinal);
        if (StringHelper.IsValid(GetUriPrefix(value)) || index == -1)
        {
            return 0;
        }
        return MathUtil.RoundToInt(MathUtil.RoundToInt(NumberFormatter3.ParseDouble(value.Substring(0, index))) * total / 100d);
    }

    /// <summary>
    /// Formats a color as hex channels in alpha, red, green, blue order through a shared template.
    /// With emptyAsDefault an empty color is written as black and the Auto and empty checks are
    /// skipped; without it, Auto gives its fixed string and empty gives an empty string.
    /// </summary>
    internal static string FormatColorValue(ColorValue2 color, bool emptyAsDefault)
    {
        if (emptyAsDefault && color.IsEmpty())
        {
            color = ColorValue2.Black;
        }
        else
        {
            if (color == ColorValue2.Auto)
                return StringTable2.Lookup(-2076720842);
            if (color.IsEmpty())
                return string.Empty;
        }

        // One exact color value is written as a fixed string instead of hex channels.
        if (color == new ColorValue2(239, 240, 2, 0))
        {
            return StringTable2.Lookup(-2076293839);
        }

        // Alpha is omitted when it is 255 or 0, so such colors are written with three channels
        // only.
        string alpha = color.GetAlpha() == 255 || color.GetAlpha() == 0 ? string.Empty : NumberFormatter3.ToHex2(color.GetAlpha());
        string red = NumberFormatter3.ToHex2(color.GetRed());
        string green = NumberFormatter3.ToHex2(color.GetGreen());
        string blue = NumberFormatter3.ToHex2(color.GetBlue());
        return string.Format(StringTable2.Lookup(-2076285308), alpha, red, green, blue);
    }

    internal static string FormatColor(ColorValue2 color)
    {
        return FormatColorValue(color, true);
    }

    /// <summary>
    /// Accepts the auto string, or a leading '#' followed by 6 or 8 hex digits read two at a time;
    /// any other length, or a first character other than '#', gives Empty. The string must be
    /// non-empty because its first character is read directly.
    /// </summary>
    internal static ColorValue2 ParseColor(string value)
    {
        const int channelLength = 2;

        if (value == StringTable2.Lookup(-2076720842))
            return ColorValue2.Auto;

        if (value[0] != '#')
            return ColorValue2.Empty;

        // TrimStart removes every leading '#', so two '#' signs followed by six digits are also
        // accepted.
        value = value.TrimStart('#');

        switch (value.Length)
        {
            case 6:
                return new ColorValue2(NumberFormatter3.ParseHex(value.Substring(0, channelLength)), NumberFormatter3.ParseHex(value.Substring(channelLength, channelLength)),
                    NumberFormatter3.ParseHex(value.Substring(2 * channelLength, channelLength)));
            case 8:
                // With eight digits the four pairs are passed to the constructor in the order they
                // appear.
                return new ColorValue2(NumberFormatter3.ParseHex(value.Substring(0, channelLength)), NumberFormatter3.ParseHex(value.Substring(channelLength, channelLength)),
                    NumberFormatter3.ParseHex(value.Substring(2 * channelLength, channelLength)), NumberFormatter3.ParseHex(value.Substring(3 * channelLength, channelLength)));
            default:
                return ColorValue2.Empty;
        }
    }

    /// <summary>
    /// A value ending in the marker is read as a percentage, anything else as a plain fraction: 30
    /// with the marker and 0.3 both give 0.3. When invert is set the complement is stored, so a
    /// transparency of 0.3 is stored as 0.7.
    /// </summary>
    private static int ParseFixedFraction(string value, bool invert)
    {
        double fraction;
        if (value.EndsWith(StringTable2.Lookup(-2076896335), StringComparison.Ordinal))
        {
            fraction = NumberFormatter3.ParseDouble(value.Replace(StringTable2.Lookup(-2076896335), string.Empty)) / 100;
        }
        else
        {
            fraction = NumberFormatter3.ParseDouble(value);
        }

        return UnitConverter.DoubleToFixed(invert ? 1 - fraction : fraction);
    }

    internal static int ParseOpacity(string value)
    {
        return ParseFixedFraction(value, false);
    }

    internal static int ParseTransparency(string value)
    {
        return ParseFixedFraction(value, true);
    }

    /// <summary>
    /// Rounds to a whole percent before inverting: a stored fraction of 0.7 gives 70, or 30 when
    /// inverted, matching ParseFixedFraction.
    /// </summary>
    private static string FormatFixedPercent(int value, bool invert)
    {
        double percent = Math.Round(UnitConverter.FixedToDouble(value) * 100);
        percent = invert ? 100 - percent : percent;
        return string.Format(StringTable2.Lookup(-2076720450), NumberFormatter3.ToInvariant(percent));
    }

    internal static string FormatOpacity(int value)
    {
        return FormatFixedPercent(value, false);
    }

    internal static string FormatTransparency(int value)
    {
        return FormatFixedPercent(value, true);
    }

    /// <summary>
    /// Without a texture the background color alone is written, and null is returned when it is
    /// empty or Auto. With a texture each channel is blended from foreground and background using
    /// the ratio mapped from the texture.
    /// </summary>
    internal static string FormatShading(Shading shading)
    {
        ColorValue2 foreground = shading.GetForegroundColorValue();
        ColorValue2 background = shading.GetBackgroundColorValue();
        TextureIndex texture = shading.Texture;
        if (texture == TextureIndex.TextureNone || texture == TextureIndex.TextureNil)
        {
            if (background.IsEmpty() || background == ColorValue2.Auto)
                return null;
            return FormatColor(background);
        }

        double ratio = ValueConverter2.Map(texture);
        // Alpha is omitted when the foreground alpha is 255 or 0, matching FormatColorValue.
        string alpha = foreground.GetAlpha() == 255 || foreground.GetAlpha() == 0 ? string.Empty : BlendChannel(foreground, background, foreground.GetAlpha(), background.GetAlpha(), ratio);
        string red = BlendChannel(foreground, background, foreground.GetRed(), background.GetRed(), ratio);
        string green = BlendChannel(foreground, background, foreground.GetGreen(), background.GetGreen(), ratio);
        string blue = BlendChannel(foreground, background, foreground.GetBlue(), background.GetBlue(), ratio);
        return string.Format(StringTable2.Lookup(-2076285308), alpha, red, green, blue);
    }

    /// <summary>
    /// Blends one channel by ratio, working on the two channel values but using the whole colors to
    /// tell whether either is empty.
    /// </summary>
    private static string BlendChannel(ColorValue2 foreground, ColorValue2 background, int foreValue, int backValue, double ratio)
    {
        // A ratio of 1 takes the foreground channel, unless the foreground is empty, in which case
        // the background channel is used.
        if (MathUtil.AreEqual(ratio, 1))
            return NumberFormatter3.ToHex2(foreground.IsEmpty() ? backValue : foreValue);

        // When both channels are zero and the foreground is not the only empty color, the result
        // is computed from 255: with ratio 0.25, 255 - 63.75 = 191.25, and the byte cast truncates
        // it to 191.
        if (foreValue == 0 && backValue == 0)
        {
            if (foreground.IsEmpty() && !background.IsEmpty())
                return NumberFormatter3.ToHex2((byte) (backValue - backValue * ratio));
            else
                return NumberFormatter3.ToHex2((byte) (255 - 255 * ratio));
        }

        // A foreground channel of 255 yields the background channel unchanged.
        if (foreValue == 255)
            return NumberFormatter3.ToHex2(backValue);

        // Otherwise the larger channel is reduced by the ratio of the difference: foreground 100,
        // background 200 and ratio 0.5 give 200 - 50 = 150.
        int max = Math.Max(foreValue, backValue);
        int difference = Math.Abs(foreValue - backValue);
        return NumberFormatter3.ToHex2((byte) (max - difference * ratio));
    }

    internal static string ResolveConditionalText(BoolValueWrapper flag, IPropertyStore store, int key, string text)
    {
        return ResolveConditionalTextWithDefault(flag, store, key, text, null);
    }

    /// <summary>
    /// Undefined gives null, False gives falseText and True gives text; ResolveConditionalText
    /// passes null as falseText, so a false flag also yields null there.
    /// </summary>
    internal static string ResolveConditionalTextWithDefault(BoolValueWrapper flag, IPropertyStore store, int key, string text, string falseText)
    {
        switch (EvaluateConditional(flag, store, key))
        {
            case TriState.Undefined:
                return null;
            case TriState.False:
                return falseText;
            case TriState.True:
                return text;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    internal static TriState EvaluateConditional(BoolValueWrapper flag, IPropertyStore store, int key)
    {
        // A null value from the store means Undefined; a non-null value must box a bool.
        object value = flag.GetValue(store, key);
        return value != null ? TriStateConverter.FromBool((bool) value) : TriState.Undefined;
    }

    internal static string UnescapeXmlName(string name)
    {
        // Names that StringHelper.IsValid rejects are returned unchanged.
        if (!StringHelper.IsValid(name))
            return name;

        bool isPlain = true;
        int underscores = 0;
        int i;
        char ch;
        for (i = 0; i < name.Length; i++)
        {
            ch = name[i];
            if (!StringHelper.IsLetterOrDigit((int) ch) && ch != '_')
            {
                isPlain = false;
                break;
            }

            if (ch == '_')
                underscores++;
        }

        // A name of only letters, digits and underscores with fewer than two underscores is
        // returned without running the regex.
        if (isPlain && underscores < 2)
            return name;

        string result = name;
        foreach (Match match in EscapedCharRegex.Matches(name))
        {
            string escaped = match.Value;
            if (StringHelper.IsValid(escaped))
            {
                // Underscores around the match are trimmed and the rest is parsed as hex into a
                // single character.
                char decoded = (char) NumberFormatter3.ParseHex(escaped.Trim('_'));
                // Replace swaps every occurrence of the matched text, so repeated escapes are all
                // decoded on the first match and later identical matches find nothing to change.
                result = result.Replace(escaped, decoded.ToString());
            }

        }

        return result;
    }

    internal static string EscapeXmlName(string name)
    {
        if (!StringHelper.IsValid(name))
            return name;

        // A character failing StringHelper.IsValid marks the name as needing escape unless it is a
        // digit or an underscore outside the first position. Names that pass are returned
        // unchanged.
        bool isValid = true;
        int i;
        char ch;
        for (i = 0; i < name.Length; i++)
        {
            ch = name[i];
            if (!StringHelper.IsValid((int) ch))
            {
                if (!StringHelper.IsDigit((int) ch) || i == 0)
                    if (ch != '_' || i == 0)
                    {
                        isValid = false;
                        break;
                    }
            }
        }

        if (isValid)
        {
            return name;
        }

        string result = name;
        string first = name.Substring(0, 1);
        var firstMatches = FirstCharRegex.Matches(first);

        // When the first character matches FirstCharRegex it is replaced by its hex code in the
        // escape template and joined to the rest of the name.
        if (firstMatches.Count > 0)
        {
            string code = NumberFormatter3.ToHexString((int) firstMatches[0].Value[0]);
            result = string.Format(StringTable2.Lookup(-2076897589), string.Format(StringTable2.Lookup(-2076285272), code), name.Substring(1));
        }

        string rest = name.Substring(1);
        // Every match in the rest of the name is replaced across the whole result by its hex
        // escape, using the same template as the first character.
        foreach (Match match in OtherCharsRegex.Matches(rest))
        {
            string charCode = NumberFormatter3.ToHexString((int) match.Value[0]);
            string replacement = string.Format(StringTable2.Lookup(-2076285272), charCode);
            result = result.Replace(match.Value, replacement);
        }

        return result;
    }

    internal static string ResolveLinkTarget(string target, string baseDirectory, bool isPath)
    {
        // When isPath is false the target is parsed as a field code and its path taken from it.
        PathName path = isPath ? new PathName(target) : FieldCode2.Parse(target).GetPathName();
        // URLs are returned as text without the validity check or resolution.
        if (path.IsUrl())
        {
            return path.GetText(false);
        }
        if (!IsValidPath(path.GetText(false)))
        {
            return string.Empty;
        }
        string result;
        // Relative paths lose leading separators, are resolved against baseDirectory and
        // normalized; rooted paths are taken as they are with GetText(true).
        if (!path.IsRooted())
        {
            path = new PathName(path.GetText().TrimStart(PathSeparators), path.GetKind()).Resolve(baseDirectory);
            path = path.Normalize();
            result = path.GetText(false);
        }
        else
        {
            result = path.GetText(true);
        }

        // Backslashes become forward slashes in every result except the URL and empty-string
        // returns above.
        return result.Replace('\\', '/');
    }

    internal static bool IsValidFieldArgument(string value)
    {
        // Besides differing from one fixed string, the value must contain a space, because the
        // second space-separated token is read by index and must parse to a positive integer; with
        // no space the indexing throws IndexOutOfRangeException.
        return value != StringTable2.Lookup(-2076936680) && MathUtils.ParseInt(value.Split(' ')[1]) > 0;
    }

    internal static string EncodeFieldText(string text)
    {
        return UriPathHelper.RemoveFileUriPrefix(text);
    }

    /// <summary>
    /// Checks two prefixes in order with ordinal comparison and returns the first that matches, or
    /// an empty string.
    /// </summary>
    internal static string GetUriPrefix(string value)
    {
        if (value.StartsWith(StringTable2.Lookup(-2076358165), StringComparison.Ordinal))
        {
            return StringTable2.Lookup(-2076358165);
        }

        if (value.StartsWith(StringTable2.Lookup(-2076358169), StringComparison.Ordinal))
        {
            return StringTable2.Lookup(-2076358169);
        }

        return string.Empty;
    }

    internal static string TrimLeadingSlashes(string value)
    {
        // Removes every leading forward slash; backslashes are kept.
        return value.TrimStart('/');
    }

    internal static string PrependPrefix(string value)
    {
        return StringTable2.Lookup(-2076934812) + value;
    }

    internal static bool IsKnownSpecialValue(string value)
    {
        // Exact comparison against four fixed strings.
        return value == StringTable2.Lookup(-2076285276) || value == StringTable2.Lookup(-2076285239) || value == StringTable2.Lookup(-2076285191) || value == StringTable2.Lookup(-2076285203);
    }

    /// <summary>
    /// The first header whose decoded value equals the source's path decides the result through
    /// HasChild; a null list or no match gives false.
    /// </summary>
    internal static bool HasEnabledProperty(DocumentSource source, List<NodeHeader> headers)
    {
        if (headers != null)
        {
            foreach (NodeHeader header in headers)
            {
                if (header.GetDecodedValue() == source.GetPath())
                {
                    return header.HasChild();
                }
            }
        }

        return false;
    }

    private static bool IsValidPath(string path)
    {
        // A path is valid when StringHelper.IsValid accepts it and it contains none of
        // InvalidPathChars.
        return StringHelper.IsValid(path) && path.IndexOfAny(InvalidPathChars) == -1;
    }
}
