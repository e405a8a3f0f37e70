/*
 * Converts between spreadsheet formatting values and the text forms used in HTML, CSS and XML
 * output. On the reading side, ParseMeasure scans a number-plus-unit string into a size and
 * returns -100000 on failure, which ParseLength, ParseBoxValues and IsValidNumber build on; the
 * alignment parsers and the unicode-escape reader turn text back into model values. On the writing
 * side, small lookup methods name alignments, borders and formats, the Escape and UrlEncode
 * methods rewrite text one character at a time through private mapping helpers, and the Css and
 * Gradient builders assemble style fragments from a CellFormat7 or from two colors. EncodeCellText
 * turns cell text into an HTML fragment and caches it in a Hashtable the caller supplies. Every
 * member is static and no call depends on an earlier one; the only state that outlives a call is
 * that caller-supplied cache.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

/// <summary>
/// All members are static, and the class keeps no per-instance data; its two static fields are set
/// at initialization and never reassigned in this class.
/// </summary>
internal sealed class StyleFormatter
{
    /// <summary>
    /// Characters stripped from both ends of a sheet name in TryParseSheetReference, so a leading
    /// '=' and surrounding apostrophes fall away: "='Data'" becomes "Data".
    /// </summary>
    static char[] SheetNameTrimChars = new char[2] {'\'', '='};

    /// <summary>
    /// Anchored at both ends and containing no regex metacharacters, so it matches only a string
    /// equal to the literal text; MatchesValuePattern is the null-safe way to test it.
    /// </summary>
    internal static System.Text.RegularExpressions.Regex ValuePattern = new System.Text.RegularExpressions.Regex("^_xFF0F_$");

    /// <summary>
    /// Checks whether the number is valid or not.
    /// </summary>
    internal static bool IsValidNumber(int value)
    {
        // -100000 is the failure value ParseMeasure returns, so anything at or below it counts as
        // not a number; every other value, including zero and other negatives, passes.
        if (value <= -100000)
            return false;
        return true;
    }

    /// <summary>
    /// Tests whether the specified string starts with the reference prefix and contains the marker.
    /// </summary>
    internal static bool IsExternalReference(string value)
    {
        if (string.IsNullOrEmpty(value))
            return false;
        // The prefix itself contains '@', so any value that passes this check also passes the
        // search below and returns true; values without the prefix return false even when they
        // contain '@' elsewhere.
        if (!value.StartsWith("=\"@"))
            return false;
        if (value.IndexOf("@") > -1)
            return true;
        return false;
    }

    /// <summary>
    /// Gets the segment lengths.
    /// </summary>
    internal static double[] ParseBoxValues(String str)
    {
        // Stays null, and is returned as null, when there are more than four parts or when any
        // part fails to parse to a positive measure.
        double[] ps = null;

        // Splitting on single spaces keeps empty parts, so "1pt  2pt" gives three parts with an
        // empty middle one, which ParseMeasure rejects, making the whole result null. Split never
        // returns zero parts, so one of the cases below always applies.
        String[] strPs = str.Split(' ');

        // More than four parts are rejected at once, without parsing any of them.
        if (strPs.Length > 4)
        {
            return ps;
        }
        switch (strPs.Length)
        {
            case 4:
                {
                    // Mode -1 skips the keyword lookups, so a part made only of letters fails; a
                    // percentage or an em or erd size is taken of -1000 and so is never positive.
                    // Any part that is not above zero leaves the result null.
                    double r = ParseMeasure(-1000, strPs[0], -1);
                    double pl = ParseMeasure(-1000, strPs[1], -1);
                    double pr = ParseMeasure(-1000, strPs[2], -1);
                    double pb = ParseMeasure(-1000, strPs[3], -1);

                    // With four parts all four values must be positive; the second is stored in
                    // slot 2 of the result.
                    if (r > 0)
                        if (pb > 0 && pr > 0 && pl > 0)
                        {
                            // Example: "1pt 2pt 3pt 4pt" gives {4, 1, 2, 3}.
                            ps = new double[] { pb, r, pl, pr };
                        }

                    break;
                }
            case 3:
                {

                    double pl = ParseMeasure(-1000, strPs[0], -1);
                    double r = ParseMeasure(-1000, strPs[1], -1);
                    double pb = ParseMeasure(-1000, strPs[2], -1);

                    if (pl > 0 && r > 0 && pb > 0)
                    {
                        // Three parts fill the four slots as {second, first, second, third}: "1pt
                        // 2pt 3pt" gives {2, 1, 2, 3}.
                        ps = new double[] { r, pl, r, pb };
                    }

                    break;
                }
            case 2:
                {
                    double pr = ParseMeasure(-1000, strPs[0], -1);
                    double pb = ParseMeasure(-1000, strPs[1], -1);

                    if (pr > 0 && pb > 0)
                    {
                        // Two parts give {second, first, second, first}: "1pt 2pt" gives {2, 1, 2,
                        // 1}.
                        ps = new double[] { pb, pr, pb, pr };
                    }
                    break;
                }
            case 1:
                {
                    // With one part the whole string is parsed; it equals strPs[0] because there
                    // was no space. "5pt" gives {5, 5, 5, 5}.
                    double back = ParseMeasure(-1000, str, -1);

                    if (back > 0)
                    {
                        ps = new double[] { back, back, back, back };
                    }

                    break;

                }
        }

        return ps;

    }

    /// <summary>
    /// Gets the name of the stream.
    /// </summary>
    internal static String GetStreamFileName(Stream stream)
    {
        if (stream == null)
            return null;

        // Only a FileStream exposes a name here; any other stream type gives null, just as a null
        // stream does.
        if (!(stream is FileStream))
            return null;

        return ((FileStream)stream).Name;
    }

    /// <summary>
    /// Decodes xml _xLetter_ encoded characters. 
    /// </summary>
    /// <param name="cc">Encoded character</param>
    /// <returns>Decoded character</returns>
    public static char DecodeSymbolChar(int cc)
    {
        // Codes 150 and 151 map to the en dash and the em dash; 95 gives the underscore, the same
        // as the plain cast would; any other code is cast straight to a char.
        switch (cc)
        {
            case 95:
                return '_';
            case 150:
                return '–';
            case 151:
                return '—';
        }
        return (char)cc;
    }

    /// <summary>
    /// Determines whether the specified character is a whitespace character.
    /// </summary>
    /// <param name="c">Character to test.</param>
    /// <returns>true if character is whitespace,otherwise false.</returns>
    public static bool IsWhitespaceChar(char c)
    {
        // Above U+0020 only NEL (U+0085), the no-break space (U+00A0) and the ideographic space
        // (U+3000) count; at or below it only tab, line feed, carriage return and space do, so
        // vertical tab and form feed return false.
        if (c > ' ')
            return (((c == '\u0085') || (c == '\u00A0')) || (c == '　'));
        switch (c)
        {
            case '\t':
            case '\n':
            case '\r':
            case ' ':
                return true;
        }
        return false;
    }

    /// <summary>
    /// Zero, negative results and the -100000 failure value come back untouched; only a positive
    /// length is passed through UnitConverter3.msv together with DateConverter3.bbyz().
    /// </summary>
    public static double ParseLength(double value, String str, int mode)
    {
        double v = ParseMeasure(value, str, mode);
        if (!(v > 0))
            return v;
        return UnitConverter3.msv(v, DateConverter3.bbyz());

    }

    /// <summary>
    /// Parses string
    /// </summary>
    /// <param name="value">value</param>
    /// <param name="str">str</param>
    /// <param name="mode">mode</param>
    /// <returns>return the parsed double value.</returns>
    public static double ParseMeasure(double value, String str, int mode)
    {
        // -100000 is the failure value returned whenever the text cannot be read; callers test for
        // it with a positive check or with IsValidNumber.
        double result = -100000;

        if (String.IsNullOrEmpty(str))
        {
            return result;
        }

        // The scan splits the text into a numeric part (held in unit, despite its name) and a
        // suffix (held in sts). Digits and one decimal point build sb, and the first letter after
        // some text moves sb into unit and starts the suffix. Example "12pt": sb grows to "12",
        // 'p' moves it to unit, and the suffix becomes "pt".
        StringBuilder sb = new StringBuilder();
        String unit;
        char[] chars = str.ToCharArray();
        unit = null;
        String sts = null;
        int i = 0;
        int length = chars.Length;
        bool prefix = false;
        // third allows only one decimal point before a suffix starts; a second point there is
        // skipped, so "1.2.3" reads as 1.23.
        bool third = true;

        // A leading apostrophe is skipped and length drops by one, so the last character is
        // dropped as well: "'12pt'" scans as "12pt". An apostrophe followed by at most one
        // character fails.
        if (chars[0] == '\'')
        {
            ++i;
            --length;
            if (i >= length)
            {
                return result;
            }
        }
        while (i < length)
        {
            if (char.IsLetter(chars[i]))
            {
                // Only the first letter after some text moves that text into unit; letters at the
                // start, as in "px12", never set unit, so the whole text becomes a keyword suffix.
                if (!prefix && unit == null && sb.Length > 0)
                {
                    unit = sb.ToString();
                    sb = new StringBuilder();
                }
                prefix = true;
                sb.Append(chars[i]);
            }
            else if (char.IsDigit(chars[i]))
            {
                // A digit after the suffix has begun ends the scan: "12pt3" reads as 12 with the
                // suffix "pt".
                if (unit != null)
                    break;
                sb.Append(chars[i]);
            }
            else
            {
                switch (chars[i])
                {
                    // A semicolon is skipped and scanning goes on.
                    case ';':
                        break;
                    case '.':
                        if (unit == null)
                        {
                            if (third)
                            {
                                sb.Append(chars[i]);
                                third = false;
                                break;
                            }
                        }
                        else {
                            // A point after the suffix has begun ends the scan, keeping what was
                            // read.
                            i = length;
                        }
                        break;
                    case '%':
                        if (unit == null)
                        {
                            // A percent sign before any suffix turns the digits into the number
                            // and the suffix into "%", and sb is cleared so nothing more is taken:
                            // "50%" gives unit "50" and sts "%". After a suffix it just ends the
                            // scan.
                            unit = sb.ToString();
                            sb = null;
                            sts = "%";
                        }
                        i = length;
                        break;
                    case '/':
                        // A slash ends the scan, keeping what was read.
                        i = length;
                        break;
                    default:
                        // Any other character, such as a minus sign, a plus sign or a space,
                        // discards sb and ends the scan, so "-5pt" fails with -100000.
                        sb = null;
                        i = length;
                        break;

                }
            }
            ++i;
        }
        // Leftover text becomes the number if it starts with a digit and no number was set yet,
        // otherwise the suffix: "12" leaves unit "12" and no suffix, while "bold" leaves only the
        // suffix.
        if (sb != null && sb.Length > 0)
        {
            if (unit == null)
            {
                if (Char.IsDigit(sb[0]))
                    unit = sb.ToString();
                else
                    sts = sb.ToString();
            }
            else
            {
                sts = sb.ToString();
            }
        }

        // Suffix only, read as a keyword: mode 0 scales value by FontApplier.bqtw of the keyword,
        // mode 1 takes AttributeApplier.bwcu of it, and any other mode returns -100000.
        if (String.IsNullOrEmpty(unit))
        {
            if (String.IsNullOrEmpty(sts))
            {
                return result;
            }
            if (mode == 0)
            {
                result = value * FontApplier.bqtw(sts);
            }
            else if (mode == 1)
            {
                result = AttributeApplier.bwcu(sts);
            }
            return result;
        }
        else if (String.IsNullOrEmpty(sts))
        {
            // A number with no suffix is handed to FontApplier.bqtr together with the mode; a lone
            // point as the number fails.
            if ((unit.Length == 1) && (unit[0] == '.'))
            {
                return result;
            }
            result = FontApplier.bqtr(unit, mode);
        }
        else
        {
            // Number plus suffix: the suffix is lowered, then matched by length, by first letter
            // and by full text. An unknown suffix leaves result at -100000. ParseDouble here is
            // StringConverter's, not the one in this class.
            double v = StringConverter.ParseDouble(unit);
            String name = sts.ToLower();
            bool relative = false;

            switch (name.Length)
            {
                case 1:
                    // The percentage is taken of value: value 200 with "50%" gives 100.
                    if (name == "%")
                        result = value * (v / 100.0);
                    break;
                // "pt" is returned unchanged; "in" goes through UnitConverter3.mth alone, "cm" and
                // "mm" go through msz or mta first, and one more unit is converted with msw and
                // msv.
                case 2:
                    switch (name[0])
                    {
                        case 'c':
                            if (name == "cm")
                                result = UnitConverter3.mth(UnitConverter3.msz(v));
                            break;
                        case 'e':
                            if (name == "em")
                                relative = true;
                            break;
                        case 'i':
                            if (name == "in")
                                result = UnitConverter3.mth(v);
                            break;
                        case 'p':
                            if (name == "pt")
                                result = v;
                            else if (name == StringPool.Lookup(-187867535))
                                result = UnitConverter3.msw(v, UnitConverter3.msv());
                            break;
                        case 'm':
                            if (name == "mm")
                                result = UnitConverter3.mth(UnitConverter3.mta(v));
                            break;
                    }
                    break;
                case 3:
                    if (name == "erd")
                        relative = true;
                    break;
            }

            // "em" and "erd" multiply value by the number. In mode 0 a multiplier above 1 is
            // accepted only while the product stays at or below 24: value 12 with "1.5em" gives
            // 18, while value 20 gives 30 and fails with -100000. Multipliers up to 1 are always
            // accepted.
            if (relative)
            {
                double cv = value * v;
                if (mode == 0)
                {
                    if (v > 1)
                    {
                        if (cv <= 24)
                            result = cv;
                    }
                    else
                        result = cv;
                }
                else
                    result = cv;
            }
        }
        return result;
    }

    /// <summary>
    /// Gets the stored index of the picture or embedded object when its image can be reused, otherwise -1.
    /// </summary>
    public static int GetFormatIndex(CellData workbook, HtmlHandler style)
    {
        CellFormat fontData = null;
        int result = -1;
        // Only pictures and OLE objects carry an image link and a stored index; any other kind
        // leaves the link null and returns -1. The stored index is one-based, so a stored 3
        // becomes 2 and a stored 0 gives -1.
        switch (workbook.GetKind())
        {
            case ShapeKind4.Picture:
                AnnotationField field = (AnnotationField)workbook;
                fontData = field.btrb();
                result = field.btre() - 1;
                break;

            case ShapeKind4.OleObject:
                EmbeddedOleObject oleObject = (EmbeddedOleObject)workbook;
                fontData = oleObject.GetCurrentLink();
                result = oleObject.GetStoredIndex() - 1;
                break;
        }

        // Example: a picture with stored index 3 in PNG format, with bncs set, bneq() giving PNG,
        // and no rotation or custom formatting, returns 2.
        if (fontData == null)
            return -1;


        // An SVG image returns the index at once, before the render-option, formatting and
        // rotation checks below.
        if (fontData.cdbz == ImageFormatCode.Svg)
            return result;
        // When byvf().bncs is set, the image must already be in the format that byvf().bneq()
        // names; a mismatch means it cannot be reused.
        if (style.byvf().bncs && fontData.cdbz != style.byvf().bneq())
            return -1;
        // Custom formatting, any non-zero rotation, or alcw or alcx being true each rule reuse
        // out.
        if (workbook.HasCustomFormatting())
            return -1;
        else if (workbook.GetRotation() != 0)
            return -1;
        else if (workbook.alcw())
            return -1;
        else if (workbook.alcx())
            return -1;
        else if (fontData.cdbz == ImageFormatCode.Jpeg || fontData.cdbz == ImageFormatCode.Png)
        {
            // JPEG and PNG images are reused only when bncs is set; any other format that got this
            // far returns the index whatever bncs holds.
            if (!style.byvf().bncs)
                return -1;

            return result;
        }
        return result;
    }

    internal static bool MatchesValuePattern(String str)
    {
        // Null or empty text returns false without running the pattern.
        if (String.IsNullOrEmpty(str))
            return false;
        return ValuePattern.IsMatch(str);
    }

    internal static bool HasDistinctFill(CellFormat7 a, CellFormat7 b)
    {
        // A null a gives false. b is read only on the coloured-fill path below, and on that path
        // it must not be null.
        if (a == null)
            return false;

        // When bmis is non-zero and bmka() gives a colour whose RGB part, with alpha masked off,
        // is not white, the result is true whatever b holds. Opaque white 0xFFFFFFFF masks to
        // 0xFFFFFF and falls through, while opaque red 0xFFFF0000 gives 0xFF0000 and returns true.
        if (a.bmis != 0)
        {
            Color color = a.bmka();
            if (!color.IsEmpty)
            {
                int cc = color.ToArgb() & 0xffffff;
                if (cc != 0xffffff)
                {
                    color = b.bmka();
                    if (!color.IsEmpty)
                        color.ToArgb();
                    return true;
                }
            }
        }

        // Otherwise the result is true only when bmjt() is non-null and bmkc() is true.
        if (a.bmjt() != null && a.bmkc())
            return true;

        return false;
    }

    internal static String PadNumber(int num, int bits)
    {
        // Zeros are inserted at the front until the text is bits characters long: (7, 3) gives
        // "007". Text that is already that long or longer, such as (1234, 3), comes back
        // unchanged.
        StringBuilder b = new StringBuilder(bits);
        String str = num.ToString();
        b.Append(str);

        for (int i = 0; i < bits - str.Length; i++)
            b.Insert(0, '0');

        return b.ToString();
    }

    internal static string EscapeHtml(String value, bool isContent)
    {
        // Null stays null and empty stays empty; every other character is either replaced by its
        // entity from GetHtmlEntity or copied.
        if (value == null)
            return null;

        if (value.Length == 0)
            return string.Empty;

        StringBuilder a = new System.Text.StringBuilder(value.Length);
        for (int i = 0; i < value.Length; i++)
        {
            char b = value[i];
            // With isContent true, a space maps to an empty string and so is dropped: "a b"
            // becomes "ab". Line feed and carriage return become numeric references in both modes.
            String replace = GetHtmlEntity(b, isContent);
            if (replace != null)
                a.Append(replace);
            else
                a.Append(b);
        }
        return a.ToString();
    }

    internal static String EscapeHtmlText(String value)
    {
        // Keeps spaces, since isContent is false.
        return EscapeHtml(value, false);
    }

    /// <summary>
    /// Returns null for characters that need no change; the space case breaks out to that null
    /// unless isContent is set.
    /// </summary>
    private static String GetHtmlEntity(char ch, bool isContent)
    {
        switch (ch)
        {
            case '&':
                return "&amp;";
            case '"':
                return "&quot;";
            case '\'':
                return StringPool.Lookup(-187785426);
            case '<':
                return "&lt;";
            case '>':
                return "&gt;";
            case '\n':
                return "&#10;";
            case '\r':
                return "&#13;";
            case ' ':
                if (isContent)
                    return string.Empty;
                break;
        }
        return null;
    }

    private static String GetAttributeEntity(char ch)
    {
        // Like GetHtmlEntity but without an apostrophe case, and spaces are always encoded: "a b"
        // becomes "a&#32;b".
        switch (ch)
        {
            case '&':
                return "&amp;";
            case '"':
                return "&quot;";
            case '<':
                return "&lt;";
            case '>':
                return "&gt;";
            case '\n':
                return "&#10;";
            case '\r':
                return "&#13;";
            // Spaces become &#32; so they survive attribute-value normalisation; EscapeXmlValue
            // turns them back.
            case ' ':
                return "&#32;";
            default:
                return null;
        }
    }

    internal static String EscapeXmlValue(String value)
    {
        if (value == null)
            return null;

        if (value.Length == 0)
            return string.Empty;

        // &amp; is replaced last, so input "&amp;lt;" comes back as the literal text "&lt;".
        return value.Replace("&#10;", "\n").Replace("&#13;", "\r").Replace("&quot;", "\"").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&#32;", " ").Replace("&amp;", "&");
    }

    /// <summary>
    /// Returns null for every character outside the eight reserved ones listed.
    /// </summary>
    private static String GetUrlEscape(char ch)
    {
        switch (ch)
        {
            // All eight are below 0x80, so X2 always gives exactly two digits: a space becomes
            // %20, '#' becomes %23 and '/' becomes %2F.
            case ' ':
            case '#':
            case '%':
            case '&':
            case '+':
            case '/':
            case '=':
            case '?':
                // Each reserved character is replaced by "%" followed by its two-digit hex code.
                return "%" + ((int)ch).ToString("X2");
        }
        return null;
    }

    internal static String EscapeAttributeValue(String value)
    {
        if (value == null)
            return null;

        if (value.Length == 0)
            return string.Empty;

        // Quotes, angle brackets, ampersands, line breaks and spaces are encoded, while
        // apostrophes are copied as they are; EscapeXmlValue reverses each of these seven
        // replacements.
        StringBuilder a = new StringBuilder(value.Length);
        for (int i = 0; i < value.Length; i++)
        {
            char b = value[i];
            String encoded = GetAttributeEntity(b);
            if (encoded != null)
                a.Append(encoded);
            else
                a.Append(b);
        }
        return a.ToString();
    }

    internal static String UrlEncode(String value)
    {
        if (value == null)
            return null;
        if (value.Length == 0)
            return string.Empty;
        // Only the reserved characters in GetUrlEscape change; letters, digits and non-ASCII
        // characters are copied unencoded: "a b&c" becomes "a%20b%26c".
        StringBuilder a = new StringBuilder(value.Length);
        for (int i = 0; i < value.Length; i++)
        {
            char b = value[i];
            String encoded = GetUrlEscape(b);
            if (encoded != null)
                a.Append(encoded);
            else
                a.Append(b);
        }
        return a.ToString();
    }

    internal static String GetPatternName(TextAlignment type)
    {
        // Only four types have names; any other value gives an empty string.
        switch (type)
        {
            case TextAlignment.Boolean:
                return "b";
            case TextAlignment.String:
                return "str";
            case TextAlignment.InlineString:
                return "inlineStr";
            case TextAlignment.Error:
                return "e";
        }
        return string.Empty;
    }

    /// <summary>
    /// Converts the horizontal alignment type to display format
    /// </summary>
    internal static String GetHorizontalAlignmentName(Alignment8 align)
    {
        // Values that have no horizontal name, such as Top or Bottom, return null.
        switch (align)
        {
            case Alignment8.Left:
                return "left";
            case Alignment8.Right:
                return "right";
            case Alignment8.CenterAcross:
                return "centerContinuous";
            case Alignment8.Fill:
                return "fill";
            case Alignment8.Justify:
                return "justify";
            case Alignment8.Distributed:
                return "distributed";
            case Alignment8.General:
                return "general";
            case Alignment8.Center:
                return "center";
        }

        return null;
    }

    /// <summary>
    /// Converts to alignment enumeration
    /// </summary>
    internal static Alignment8 ParseHorizontalAlignment(String txt)
    {
        // Null counts as length 0 and falls through to General. The length is switched on first,
        // so each candidate is compared only when the lengths agree; matching is case-sensitive,
        // and unknown text, including "general", returns General.
        switch (txt != null ? txt.Length : 0)
        {
            case 4:
                switch (txt[0])
                {
                    case 'l':
                        if (txt == "left")
                            return Alignment8.Left;
                        break;
                    case 'f':
                        if (txt == "fill")
                            return Alignment8.Fill;
                        break;
                }
                break;
            case 6:
                if (txt == "center")
                    return Alignment8.Center;
                break;
            case 11:
                if (txt == "distributed")
                    return Alignment8.Distributed;
                break;
            case 7:
                if (txt == "justify")
                    return Alignment8.Justify;
                break;
            case 5:
                if (txt == "right")
                    return Alignment8.Right;
                break;
            case 13:
                if (txt == StringPool.Lookup(-187867448))
                    return Alignment8.CenterAcross;
                break;
        }
        return Alignment8.General;
    }

    /// <summary>
    /// Converts to vertical alignment enumeration
    /// </summary>
    internal static Alignment8 ParseVerticalAlignment(String str)
    {
        // Only exact, case-sensitive matches count; null, "bottom" and any other text return
        // Bottom.
        if (str == "top")
            return Alignment8.Top;

        if (str == "center")
            return Alignment8.Center;

        if (str == "justify")
            return Alignment8.Justify;

        if (str == "distributed")
            return Alignment8.Distributed;

        return Alignment8.Bottom;
    }


    /// <summary>
    /// Converts the vertical alignment type to display format
    /// </summary>
    internal static String GetVerticalAlignmentName(Alignment8 align)
    {
        // Horizontal-only values such as Left or Fill give an empty string here, where the
        // horizontal converter returns null for values it cannot name.
        switch (align)
        {
            case Alignment8.Top:
                return "top";
            case Alignment8.Center:
                return "center";
            case Alignment8.Justify:
                return "justify";
            case Alignment8.Distributed:
                return "distributed";
            case Alignment8.Bottom:
                return "bottom";
        }

        return string.Empty;
    }

    internal static long ToColumnWidthUnits(int i)
    {
        // Multiplies by 32: 10 becomes 320.
        long result = i * 32;
        return result;
    }


    /// <summary>
    /// Gets the sheet name and the cell range that the link refers to.
    /// </summary>
    internal static bool TryParseSheetReference(Workbook3 charts, CellLink book, out string str_name, out CellRange6 cra)
    {
        string str;
        int index;
        NameEntry cs;
        // Only a link whose ClassifyTarget gives 2 is examined; every other kind falls through to
        // the failure return at the end with a default range.
        if (book.ClassifyTarget(charts) == 2)
        {
            // Any exception thrown while reading or parsing is swallowed, and the method then
            // reports failure.
            try
            {
                str = book.GetPath();
                // A path with no '!' is looked up among the entries of bcvx(). Each entry visited
                // overwrites str with its bjed(), and a match replaces it with that entry's
                // bjeb(). With no match, str ends as the last entry's bjed(), or stays the path
                // when the list is empty.
                if (str.IndexOf('!') == -1)
                {
                    for (index = 0; index < charts.bcvx().Count; index++)
                    {
                        cs = charts.bcvx()[index];
                        str = cs.bjed();
                        if (cs.bjed().Equals(
                            book.GetPath()))
                        {
                            str = cs.bjeb();
                            break;
                        }
                    }
                }

                // A null str fails early, and here cra is set to CellRange6.bhlv rather than the
                // default used at the end.
                if (str == null)
                {
                    str_name = null;
                    cra = CellRange6.bhlv;
                    return false;
                }
                // The text must split into exactly two non-empty parts, so a sheet name that
                // itself contains '!' fails. Example: "='Sales'!A1:B2" gives "='Sales'" and
                // "A1:B2".
                String[] items = str.Split('!');
                if (items.Length == 2 && !string.IsNullOrEmpty(items[0])
                    && !string.IsNullOrEmpty(items[1]))
                {
                    bool isArea = false;
                    index = items[1].IndexOf(':');
                    if (index == -1)
                    {
                        // A part with no ':' may name a defined range. charts.bcwy is asked with
                        // the whole text, and a hit replaces the part with the address text of its
                        // area before ':' is looked for again.
                        CellRange4 name = charts.bcwy(str);
                        if (name != null)
                            items[1] = name.Area().bhma();
                        index = items[1].IndexOf(':');
                    }
                    // A two-sided range needs both ends to pass IsValidAddress; a single address
                    // needs only itself to pass.
                    if (index != -1)
                    {
                        String firstIdStr = items[1].Substring(0, index);
                        String secondIdStr = items[1].Substring(index + 1);
                        isArea = FormatUtilities.IsValidAddress(firstIdStr) && FormatUtilities.IsValidAddress(secondIdStr);
                    }
                    else
                        isArea = FormatUtilities.IsValidAddress(items[1]);
                    if (isArea)
                    {
                        // The sheet name loses any leading or trailing '=' and apostrophes, so
                        // "='Sales'" becomes "Sales"; the address is parsed by CellRange6.bhma
                        // with true.
                        str_name = items[0];
                        str_name = str_name.Trim(SheetNameTrimChars);
                        cra = (CellRange6)CellRange6.bhma(items[1], true);
                        return true;
                    }
                }
            }
            catch { }
        }

        str_name = null;
        cra = default(CellRange6);
        return false;
    }

    internal static String GetColorLiteral(CellRange6 cra)
    {
        // Prefixes the text from cra.bhmd() with '!'.
        return "!" + cra.bhmd();
    }

    internal static string EscapeIdentifier(string value)
    {
        // Null and empty both give an empty string; every other character goes through
        // EscapeIdentifierChar.
        if (value == null || value.Length == 0)
            return string.Empty;

        StringBuilder result = new System.Text.StringBuilder(value.Length);

        for (int i = 0; i < value.Length; i++)
        {
            char ch = value[i];
            result.Append(EscapeIdentifierChar(ch));
        }

        return result.ToString();
    }

    private static string EscapeIdentifierChar(char ch)
    {
        // Quotes and line breaks become '%' followed by StringConverter.FormatIntSpecE of the
        // character code. The characters listed in IsSpecialChar become '%' followed by the
        // character itself, so '#' becomes "%#". Everything else is copied.
        if (IsQuoteOrLineBreak(ch))
            return "%" + StringConverter.FormatIntSpecE(ch);

        if (IsSpecialChar(ch))
            return "%" + ch.ToString();

        return (ch.ToString());
    }

    internal static bool IsQuoteOrLineBreak(char ch)
    {
        switch(ch)
        {                
            case '"':
            case '\'':
            case '\n':
            case '\r':
                return true;
        }

        return false;
    }

    internal static bool IsSpecialChar(char ch)
    {
        switch(ch)
        {
            case '#':
            case '(':
            case ')':
            case ',':
            case '.':
            case '/':
            case ':':
            case ';':
            case '@':
            case '[':            
            case ']':
            case '\\':
                return true;
        }
        return false;
    }

    /// <summary>
    /// Tests whether the character is an ASCII letter or digit.
    /// </summary>
    internal static bool IsAlphanumericChar(char ch)
    {
        // Tests only the ASCII ranges, so accented letters and digits from other scripts return
        // false.
        if ((ch >= '0') && (ch <= '9'))
            return true;

        if ((ch >= 'A') && (ch <= 'Z'))
            return true;

        if ((ch >= 'a') && (ch <= 'z'))
            return true;

        return false;
    }

    /// <summary>
    /// Converts the style of the cell to standard display format.
    /// </summary>
    internal static String GetCellStyleCss(Cell4 out_style)
    {
        // The three parts are joined in the order font, border, fill, and only one trailing
        // semicolon is removed from the result.
        CellFormat7 _style = out_style.arqy();
        String _out = GetFontStyleCss(_style);
        String _sub_out = GetBorderCss(_style);
        String _sub_out1 = GetDiagonalBorderCss(_style);

        String _gration = _out + _sub_out + _sub_out1;
        if (_gration.EndsWith(";"))
            _gration = _gration.Substring(0, _gration.Length - 1);

        return _gration;
    }

    internal static String GetFontStyleCss(CellFormat7 style)
    {
        // Nothing is produced unless the Font flag is set. Within it each declaration is written
        // only when its own flag is set, except the size part, which depends on font.tin().
        if (!style.bmjm(BorderFlags3.Font))
            return string.Empty;

        FontSpec font = style.bmkp();
        StringBuilder builder = new StringBuilder(100);

        if (style.bmjm(BorderFlags3.FontName))
        {
            // The family text comes from ColorCodec.CompoundBorderFallbackName of font.tjj() and
            // is used only when font.tjl() is false.
            if (font.tjl())
                builder.Append("font-family:");
            else
                builder.Append("font-family:" + ColorCodec.CompoundBorderFallbackName(font.tjj()) + ";");
        }

        if (font.tin())
            builder.Append("font-size:");

        if (style.bmjm(BorderFlags3.FontWeight))
        {
            if (font.tio())
                builder.Append("font-weight:");
            else
                builder.Append("font-weight:");
        }

        if (style.bmjm(BorderFlags3.FontColor))
        {
            // The colour string comes from ColorParser.tmu applied to the font's colour.
            String c = ColorParser.tmu(font.tja());
            builder.Append("color:" + c + ";");
        }

        if (style.bmjm(BorderFlags3.FontItalic))
        {
            if (font.tis())
                builder.Append("font-style:");
            else
                builder.Append("font-style:");
        }
        return builder.ToString();
    }

    internal static String GetBorderCss(CellFormat7 style)
    {
        // Nothing is produced unless the Borders flag is set.
        if (!style.bmjm(BorderFlags3.Borders))
            return string.Empty;

        StringBuilder builder = new StringBuilder(100);

        // When bmkc() is true, four declarations are built from ColorParser.tmu for the top,
        // right, bottom and left sides, in that order; otherwise the text is "border:none;".
        if (style.bmkc())
        {
            builder.Append("shadow:" + ColorParser.tmu(style, BorderSide.TopBorder) + ";");
            builder.Append("dash-style:" + ColorParser.tmu(style, BorderSide.RightBorder) + ";");
            builder.Append("line-style:" + ColorParser.tmu(style, BorderSide.BottomBorder) + ";");
            builder.Append("weight:" + ColorParser.tmu(style, BorderSide.LeftBorder) + ";");
        }
        else
            builder.Append("border:none;");

        return builder.ToString();
    }

    /// <summary>
    /// Gets the fill style.
    /// </summary>
    internal static String GetDiagonalBorderCss(CellFormat7 style)
    {
        // Any one of the shading, background colour or foreground colour flags is enough for
        // ColorParser.tmu to build the whole text; with none of them set the result is empty.
        if (style.bmjm(BorderFlags3.Shading) || style.bmjm(BorderFlags3.BackgroundColor) || style.bmjm(BorderFlags3.ForegroundColor))
        {
            return ColorParser.tmu(style);
        }
        return string.Empty;
    }

    internal static String FormatFormulaValue(String str)
    {
        // Null and empty both give an empty string.
        if (str == null)
            return string.Empty;

        if (str.Length == 0)
            return string.Empty;

        // A leading '=' marks a formula: it is removed and the rest goes through
        // EscapeAttributeValue, so "=A1 B1" becomes "A1&#32;B1". Text that
        // NumericText.IsLocalizedNumber accepts is returned as is, and anything else is wrapped in
        // double quotes without further escaping.
        if (str[0] == '=')
        {
            return EscapeAttributeValue(str.Substring(1));
        }
        else if (NumericText.IsLocalizedNumber(str))
        {
            return str.ToString();
        }
        else
        {
            return "\"" + str + "\"";
        }
    }

    internal static String GetCellBorderName(Cell4 fs)
    {
        String back = null;
        // A solid kind takes its colour name from ColorParser.tmu unless arpt is Automatic, in
        // which case the result stays null. The four stripe kinds give fixed direction names, and
        // every other kind returns null.
        if (fs.arqz() == CellKind7.Solid)
        {
            if (fs.arpt != ArgumentKind.Automatic)
                back = ColorParser.tmu(fs.arpt);
        }
        if (fs.arqz() == CellKind7.HorizontalStripe)
        {
            back = "Horizontal";
        }
        else if (fs.arqz() == CellKind7.VerticalStripe)
        {
            back = "Vertical";
        }
        else if (fs.arqz() == CellKind7.DiagonalStripe)
        {
            back = "NorthEast";
        }
        else if (fs.arqz() == CellKind7.ReverseDiagonalStripe)
        {
            back = "NorthWest";
        }
        return back;
    }

    internal static String EncodeCellText(String value, bool isContent, Hashtable replaced, CellFormat7 styleObject, CellKind3 textDir, TextMeasurer workbook, bool alignStart)
    {
        // Null stays null, and empty is returned as it is, before the cache is touched.
        if (value == null)
            return null;

        if (value.Length == 0)
            return value;

        String local;
        // replaced caches results keyed only by the input text, so a later call with the same text
        // and the same table returns the first stored encoding even when isContent, the style or
        // the other arguments differ.
        if ((local = (String)replaced[value]) != null)
            return local;

        int index;
        int end = value.Length;
        char ch;
        StringBuilder vlu_builder = new StringBuilder(end);
        // spaceHtml is the entity used for most spaces; it starts as the no-break space and may
        // switch below.
        String spaceHtml = "&#160;";
        // For charset 0x86 the full-width space &#12288; is used when a non-breaking space is as
        // wide as the full-width underscore, except in the font the check names and except for
        // horizontal text when tjb() returns 2.
        if (styleObject.bmkp().ths == 0x86)
        {
            if (styleObject.bmkp().tjb() != 2 || (styleObject.bmkp().tjb() == 2 && textDir == CellKind3.Vertical))
            {
                if (!FontCatalog2.awxp().txa(styleObject.bmkp().tib).Contains("黑体"))
                {
                    int nbSpaceWidth = workbook.MeasureWidth2(styleObject.bmkp(), "&#160;");
                    int featureWidth = workbook.MeasureWidth2(styleObject.bmkp(), "＿");
                    if (nbSpaceWidth == featureWidth)
                    {
                        spaceHtml = "&#12288;";
                    }
                }
            }
        }
        // For justified text each line break starts a new div instead of writing a line-break tag.
        bool isAlignJust = styleObject.bmks() == Alignment8.Justify;
        bool needClose = false;
        bool needOpen = false;
        for (index = 0; index < end; ++index)
        {
            ch = value[index];
            switch (ch)
            {
                case ' ':
                    {
                        // A run of spaces is consumed at once. The first space after the one that
                        // started the run writes a hidden span and records pos, then each extra
                        // space writes spaceHtml. The loop leaves index on the last space of the
                        // run, or on end when the run reaches the end of the text.
                        bool needOpenTag = true;
                        int pos = -1;
                        int sindex = index;
                        index++;
                        for (; index < end; index++)
                        {
                            if (value[index] != ' ')
                            {
                                index--;
                                break;
                            }
                            else
                            {
                                if (needOpenTag)
                                {
                                    vlu_builder.Append("<span style=\"visibility:hidden\">!</span>");
                                    pos = vlu_builder.Length - 2;
                                    needOpenTag = false;
                                }
                                vlu_builder.Append(spaceHtml);
                            }
                        }
                        // One more entity closes the run: spaceHtml when the run reached the end
                        // or is a single leading space, otherwise the plain no-break space.
                        // Example "a  b": a hidden span, spaceHtml, "&#160;", then "<font>"; the
                        // single space in "a b" gives just "&#160;".
                        vlu_builder.Append(index == end || index == 0 ? spaceHtml : "&#160;");
                        // A trailing run of at least ten spaces, counted from its first space,
                        // also gets a second hidden span inserted at pos, but only when bmkt() is
                        // true and alignStart is false.
                        if (styleObject.bmkt() && index == end && pos >= 0 && (end - sindex) >= 10 && !alignStart)
                        {
                            vlu_builder.Insert(pos, "<span style=\"visibility:hidden\">1+1=2</span>");
                        }
                        // "<font>" is written after every run of two or more spaces; single spaces
                        // get none.
                        if (!needOpenTag)
                            vlu_builder.Append("<font>");
                        // continue skips the rest of this pass, and the for statement then steps
                        // past the last space of the run.
                        continue;
                    }

                case '\n':
                    if (isAlignJust)
                    {
                        // Text before a break is closed with "</div>", and needOpen is set so that
                        // an opening div is added at the very start later; a break with nothing
                        // written before it only opens a div.
                        if (vlu_builder.Length > 0)
                        {
                            vlu_builder.Append("</div>");
                            needOpen = true;
                        }
                        vlu_builder.Append("<div align=\"justify\">");
                        needClose = true;
                    }
                    else
                        vlu_builder.Append("</br>");
                    continue;

                case '\r':
                    // A carriage return directly before a line feed is dropped, so the pair yields
                    // one break; a lone carriage return becomes "&#13;".
                    if ((index + 1 < end) && (value[index + 1] == '\n'))
                        continue;
                    vlu_builder.Append("&#13;");
                    continue;

                // U+009F is dropped.
                case '\u009F':
                    continue;

                case '&':
                    // An ampersand followed by '#' is copied as is, so numeric references already
                    // in the text pass through; any other ampersand becomes "&amp;".
                    if ((index < (end - 1)) && (value[index + 1] == '#'))
                    {
                        vlu_builder.Append(ch);
                        continue;
                    }
                    else
                    {
                        vlu_builder.Append("&amp;");
                        continue;
                    }

                case '<':
                    // Angle brackets are escaped only when isContent is set; otherwise they are
                    // copied raw into the output.
                    if (isContent)
                        vlu_builder.Append("&lt;");
                    else
                        vlu_builder.Append(ch);
                    continue;

                case '>':
                    if (isContent)
                        vlu_builder.Append("&gt;");
                    else
                        vlu_builder.Append(ch);
                    continue;

                default:
                    // Control codes 28 to 31 are dropped; every other character, including quotes,
                    // is copied.
                    if ((ch >= 28) && (ch <= 31))
                        continue;
                    vlu_builder.Append(ch);
                    break;
            }
        }

        if (isAlignJust)
        {
            // Example: for "a", a break, then "b" under justify, the loop writes a, a closing div,
            // an opening div and b; here an opening div is put in front and a closing div
            // appended, giving two complete divs.
            if (needOpen)
                vlu_builder.Insert(0, "<div align=\"justify\">");
            if (needClose)
                vlu_builder.Append("</div>");
        }

        String t = vlu_builder.ToString();
        // The result is stored under the input text for later calls that use the same table.
        replaced[value] = t;
        return t;
    }

    /// <summary>
    /// Converts from Pixels to Points
    /// </summary>
    public static double PixelsToPoints(int pixels, int points)
    {
        // Multiplies the second argument by 72 and divides by the first: (96, 48) gives 36. The
        // division is in floating point, so a first argument of 0 gives infinity or NaN rather
        // than an exception.
        return (points * 72f / pixels);
    }

    /// <summary>
    /// Converts from points to pixel
    /// </summary>
    public static int PointsToPixels(int pixels, double points)
    {
        // Multiplies the two arguments, divides by 72 and adds 0.5 before truncating, which rounds
        // half up for positive values: (96, 36) gives 48, and (96, 10) gives 13.33 plus 0.5, so
        // 13.
        return (int)((points * pixels) / 72f + 0.5);
    }

    public static String GetCellTypeName(ShapeKind4 fztype)
    {
        // Each shape kind maps to a fixed type-name string; kinds not listed, and any value
        // outside the enum, return the default name.
        switch (fztype)
        {
            case ShapeKind4.Arc:
                return "com.aspose.cells.PolicyBZZ";
            case ShapeKind4.Button:
                return "com.aspose.cells.RiskA";
            case ShapeKind4.Slicer:
                return "com.aspose.cells.RiskB";
            case ShapeKind4.Chart:
                return "com.aspose.cells.RiskC";
            case ShapeKind4.CheckBox:
                return "com.aspose.cells.RiskD";
            case ShapeKind4.Comment:
                return "com.aspose.cells.RiskDD";
            case ShapeKind4.Camera:
                return "com.aspose.cells.RiskE";
            case ShapeKind4.Spinner:
                return "com.aspose.cells.RiskSR";
            case ShapeKind4.Group:
                return "com.aspose.cells.RiskCSQ";
            case ShapeKind4.ComboBox:
                return "com.aspose.cells.RiskCrop";
            case ShapeKind4.DialogBox:
                return "com.aspose.cells.RiskCetulu";
            case ShapeKind4.Line:
                return "com.aspose.cells.RiskJD";
            case ShapeKind4.GroupBox:
                return "com.aspose.cells.RiskAnto";
            case ShapeKind4.OleObject:
                return "com.aspose.cells.RiskMunicipality";
            case ShapeKind4.Picture:
                return "com.aspose.cells.RiskShiyuanBig";
            case ShapeKind4.Oval:
                return "com.aspose.cells.RiskShiyuan";
            case ShapeKind4.Polygon:
                return "com.aspose.cells.RiskZHCount";
            case ShapeKind4.RadioButton:
                return "com.aspose.cells.RiskZH";
            case ShapeKind4.Rectangle:
                return "com.aspose.cells.VAVA_HZ_SJ";
            case ShapeKind4.ListBox:
                return "com.aspose.cells.doc_type";
            case ShapeKind4.ScrollBar:
                return "com.aspose.cells.doc_name";
            case ShapeKind4.TextBox:
                return "com.aspose.cells.State";
            case ShapeKind4.Timeline:
                return "com.aspose.cells.RiskChuGu";
            default:
                return "com.aspose.cells.PolicyNum";
        }
    }

    /// <summary>
    /// Converts the border type to string which includes the border weight.
    /// </summary>
    public static String GetBorderLineName(BorderStyle2 border, bool converted)
    {
        // The converted flag affects only the five dash-dot styles, replacing their own names with
        // "dash" or "dot"; any value not listed throws FormulaException with InvalidData.
        switch (border)
        {
            case BorderStyle2.None:
                return "none";
            case BorderStyle2.Thin:
                return "1pt";
            case BorderStyle2.Medium:
                return "2pt";
            case BorderStyle2.Dashed:
                return "dash";
            case BorderStyle2.Dotted:
                return "1pt";
            case BorderStyle2.Thick:
                return "4pt";
            case BorderStyle2.Double:
                return "double";
            case BorderStyle2.Hair:
                return "1pt";
            case BorderStyle2.MediumDashed:
                return "dot";
            case BorderStyle2.DashDot:
                if (converted)
                    return "dash";
                return "lsdash";
            case BorderStyle2.MediumDashDot:
                if (converted)
                    return "dot";
                return "dashgel";
            case BorderStyle2.DashDotDot:
                if (converted)
                    return "dash";
                return "dsdot";
            case BorderStyle2.MediumDashDotDot:
                if (converted)
                    return "dot";
                return "rdash";
            case BorderStyle2.SlantedDashDot:
                if (converted)
                    return "dot";
                return "shortdashdotgel";
            default:
                throw new FormulaException(ErrorKind.InvalidData, "Invalid  border type : " + border.ToString());
        }
    }

    /// <summary>
    /// Converts the border of the given side to a string with its line name and color.
    /// </summary>
    public static String GetBorderSideCss(CellFormat7 style, BorderSide border, bool converted)
    {
        BorderLine subStyle = style.bmju()[border];

        // A None border gives "none" without reading its colour.
        BorderStyle2 bType = subStyle.uwb();

        if (bType == BorderStyle2.None)
        {
            return "none";
        }

        StringBuilder sb = new StringBuilder(GetBorderLineName(bType, converted));

        // The colour is written as '#' plus CompoundBorderFallbackName of uvx() unless uvt.anij()
        // is true, which forces black; a thin border then reads "1pt #000000".
        if (!subStyle.uvt.anij())
            sb.Append(" #" + ColorCodec.CompoundBorderFallbackName(subStyle.uvx()));
        else
            sb.Append(" #000000");

        return sb.ToString();
    }

    /// <summary>
    /// Tests whether the styles are equivalent
    /// </summary>
    public static bool StylesEqual(CellFormat7 a, CellFormat7 b)
    {
        // Two nulls are equal and a single null is not; after that the runtime types must match.
        if (a == null && b == null)
            return true;
        if (a == null && b != null)
            return false;
        if (a != null && b == null)
            return false;
        if (a.GetType() != b.GetType())
            return false;

        // Colours are compared by RGB with alpha masked off, and only when both sides are
        // non-empty; an empty colour on either side skips the test, so an empty colour and a red
        // one still count as equal here.
        Color color;
        color = a.bmjy();
        if (!color.IsEmpty)
        {
            color = b.bmjy();
            if (!color.IsEmpty)
            {
                color = a.bmjy();
                int c1 = color.ToArgb() & 0xffffff;
                color = b.bmjy();
                if (c1 != (color.ToArgb() & 0xffffff))
                    return false;
            }
        }

        // The object pairs below are compared only when both are non-null, bmjl and bmjo by cbpd()
        // and bmio and bmip by anii(), so a value present on one side only does not make the
        // styles differ. bmjs() must always be equal.
        if (a.bmjl() != null && b.bmjl() != null && a.bmjl().cbpd() != b.bmjl().cbpd())
            return false;

        if (a.bmio != null && b.bmio != null && !a.bmio.anii(b.bmio))
            return false;

        color = a.bmka();
        if (!color.IsEmpty)
        {
            color = b.bmka();
            if (!color.IsEmpty)
            {
                color = a.bmka();
                int c2 = color.ToArgb() & 0xffffff;
                color = b.bmka();
                if (c2 != (color.ToArgb() & 0xffffff))
                    return false;
            }
        }

        if (a.bmjo() != null && b.bmjo() != null && a.bmjo().cbpd() != b.bmjo().cbpd())
            return false;
        if (a.bmip != null && b.bmip != null && !a.bmip.anii(b.bmip))
            return false;
        if (a.bmjs() != b.bmjs())
            return false;

        return true;
    }

    public static int GetBorderWidth(BorderStyle2 border)
    {
        // Double counts as width 4, wider than Thick at 3; unlisted values throw FormulaException
        // with InvalidData.
        switch (border)
        {
            case BorderStyle2.None:
                return 0;
            case BorderStyle2.Thin:
                return 1;
            case BorderStyle2.Medium:
                return 2;
            case BorderStyle2.Dashed:
                return 1;
            case BorderStyle2.Dotted:
                return 1;
            case BorderStyle2.Thick:
                return 3;
            case BorderStyle2.Double:
                return 4;
            case BorderStyle2.Hair:
                return 1;
            case BorderStyle2.MediumDashed:
                return 2;
            case BorderStyle2.DashDot:
                return 1;
            case BorderStyle2.MediumDashDot:
                return 2;
            case BorderStyle2.DashDotDot:
                return 1;
            case BorderStyle2.MediumDashDotDot:
                return 2;
            case BorderStyle2.SlantedDashDot:
                return 2;
            default:
                throw new FormulaException(ErrorKind.InvalidData, "Invalid border type:" + border.ToString());
        }
    }

    public static String GetTextDirectionName(TextDirection status)
    {
        // Any value not listed returns "veryHidden", the same as VeryHidden itself.
        switch (status)
        {
            case TextDirection.Visible:
                return "visible";
            case TextDirection.Hidden:
                return "hidden";
            case TextDirection.VeryHidden:
                return "veryHidden";
            case TextDirection.Collapsed:
                return StringPool.Lookup(-187849512);
            default:
                return "veryHidden";
        }


    }

    public static double ParseDouble(String str)
    {
        if (str == null)
            return 0.0;
        return Convert.ToDouble(str, new NumberFormatInfo());
    }

    public static string JoinTrimmed(string[] strArray, char joinStr)
    {
        // Null or empty arrays give an empty string, and a single element is returned untrimmed.
        // Otherwise each element is trimmed and joined: {" a ", "b "} with ',' gives "a,b". A null
        // element among several throws.
        if (strArray == null || strArray.Length == 0)
            return string.Empty;

        int length = strArray.Length;

        if (length == 1)
            return strArray[0];

        StringBuilder resultStrBuilder = new System.Text.StringBuilder();

        for (int i = 0; i < length - 1; i++)
        {
            resultStrBuilder.Append(strArray[i].Trim());
            resultStrBuilder.Append(joinStr);
        }
        resultStrBuilder.Append(strArray[length - 1].Trim());

        return resultStrBuilder.ToString();
    }

    public static string FormatRatio(int length, long twip)
    {
        // Formats with three decimals in the current culture: (1, 3) gives "0.333" where '.' is
        // the decimal separator. A twip of 0 gives the culture's text for infinity or NaN.
        return ((double)length / (double)twip).ToString("f3");
    }

    /// <summary>
    /// Gets the key made of the palette name and the icon index selected by the rule.
    /// </summary>
    internal static String GetFormatKey(IconSetRule popValue)
    {
        ColorScaleModel colorMap = popValue.Data;
        // tmp is the index that the rule's threshold search picks, and it is used directly as a
        // position in the items list.
        int tmp = popValue.FindThresholdIndex();
        int size = colorMap.GetGradient().Count;
        int finalIndex;

        ColorPalette2 scheme = ColorPalette2.None;

        // A custom set takes both the palette and the index from the item at tmp. Otherwise the
        // palette is the map's own, and with ShowValues the index is counted from the end: 3
        // gradient entries and tmp 0 give 2.
        if (colorMap.GetPalette() == ColorPalette2.CustomSet)
        {
            scheme = colorMap.GetItems()[tmp].tct();
            finalIndex = colorMap.GetItems()[tmp].tcu();
        }
        else
        {
            if (colorMap.ShowValues)
                finalIndex = size - 1 - tmp;
            else
                finalIndex = tmp;

            scheme = colorMap.GetPalette();
        }

        // The key is the palette name, then '_', then the index, so a name N and index 2 give
        // "N_2"; an empty or null name leaves just "_2".
        String colorName = ColorCodec.agrk(scheme);

        StringBuilder generator = new StringBuilder();

        if (!string.IsNullOrEmpty(colorName))
            generator.Append(colorName);

        generator.Append('_');
        generator.Append(finalIndex);
        return generator.ToString();
    }

    internal static String GetBindingTypeName(RenderOptions5 chart)
    {
        // Names the format that chart.bneq() returns, using the table in GetFieldTypeName.
        return GetFieldTypeName(chart.bneq());
    }


    internal static String GetFieldTypeName(ImageFormatCode color)
    {
        // Each image format maps to a fixed string, with Jpeg and Jpg sharing one; any format not
        // listed returns "red".
        if (color == ImageFormatCode.Tiff)
            return "blue";
        else if (color == ImageFormatCode.Jpeg || color == ImageFormatCode.Jpg)
            return "自动";
        else if (color == ImageFormatCode.Emf)
            return StringPool.Lookup(-187849545);
        else if (color == ImageFormatCode.Gif)
            return StringPool.Lookup(-187849543);
        else if (color == ImageFormatCode.Wmf)
            return StringPool.Lookup(-187849579);
        else if (color == ImageFormatCode.Png)
            return "BLACK";
        else if (color == ImageFormatCode.Pict)
            return StringPool.Lookup(-187848864);
        return "red";
    }


    /// <summary>
    /// Builds a solid fill rule from the first color, or from the second one when the first is white.
    /// </summary>
    internal static String GetColorRangeStyle(Color a1, Color b1, ColorBand mode)
    {
        String color = string.Empty;
        StringBuilder result = new StringBuilder();


        // White is tested on RGB only, so a fully transparent white still selects b1. Example: a1
        // white and b1 opaque red give ".fill { type: solid; color:rgb(255,0,0,255);".
        if ((a1.ToArgb() & 0xffffff) == 0xffffff)
        {
            String colorTemp = ToRgbaString(b1);
            color = colorTemp;
        }
        else
        {
            String colorTemp = ToRgbaString(a1);
            color = colorTemp;
        }
        result.Append(".fill { type: solid; " + "color:" + color + ";");

        return result.ToString();
    }

    internal static String GetGradientBackgroundCss(Color a1, Color b1, ColorBand mode)
    {
        StringBuilder result = new StringBuilder();

        String s1 = ToRgbaString(a1);
        String s2 = ToRgbaString(b1);


        result.Append("<v:rect");

        // GradientType=1 is written for MinMax and 0 for Axial; any other mode writes no style
        // attribute, while the colour texts after it are still appended. The same two-colour
        // attribute is written twice, with a fixed StringPool text between the two tags.
        if (mode == ColorBand.MinMax)
        {
            result.Append(" style=\"FILTER: progid:DXImageTransform.Microsoft.Gradient(GradientType=1,StartColorStr='");
        }
        else if (mode == ColorBand.Axial)
        {
            result.Append(" style=\"FILTER: progid:DXImageTransform.Microsoft.Gradient(GradientType=0,StartColorStr='");
        }

        result.Append(StringPool.Lookup(-187848721));
        result.Append(s1);
        result.Append("',EndColorStr='");
        result.Append(StringPool.Lookup(-187848710));
        result.Append(s2);
        result.Append("\">");
        result.Append(StringPool.Lookup(-187848745));

        if (mode == ColorBand.MinMax)
        {
            result.Append(" style=\"FILTER: progid:DXImageTransform.Microsoft.Gradient(GradientType=1,StartColorStr='");
        }
        else if (mode == ColorBand.Axial)
        {
            result.Append(" style=\"FILTER: progid:DXImageTransform.Microsoft.Gradient(GradientType=0,StartColorStr='");
        }

        result.Append(StringPool.Lookup(-187848721));
        result.Append(s1);
        result.Append("',EndColorStr='");
        result.Append(StringPool.Lookup(-187848710));
        result.Append(s2);
        result.Append("\"></v:rect>");

        return result.ToString();
    }

    internal static String GetLinearGradientCss(Color a1, Color b1, ColorBand mode)
    {
        StringBuilder result = new StringBuilder();

        String s1 = ToRgbaString(a1);
        String s2 = ToRgbaString(b1);

        // GradientType is chosen by mode as in the other builders; here the two colours go
        // straight into the attribute, and the result ends after the opening div tag.
        result.Append("<div");

        if (mode == ColorBand.MinMax)
        {
            result.Append(" style=\"FILTER: progid:DXImageTransform.Microsoft.Gradient(GradientType=1,StartColorStr='");
        }
        else if (mode == ColorBand.Axial)
        {
            result.Append(" style=\"FILTER: progid:DXImageTransform.Microsoft.Gradient(GradientType=0,StartColorStr='");
        }

        result.Append(s1);
        result.Append("',EndColorStr='");
        result.Append(s2);
        result.Append("\";\">");

        return result.ToString();
    }

    internal static String GetRadialGradientCss(Color a1, Color b1, ColorBand mode)
    {
        StringBuilder result = new StringBuilder();

        String s1 = ToRgbaString(a1);
        String s2 = ToRgbaString(b1);

        // Produces a single rect tag carrying the gradient attribute, with no body and no closing
        // tag.
        result.Append("<v:rect");

        if (mode == ColorBand.MinMax)
        {
            result.Append(" style=\"FILTER: progid:DXImageTransform.Microsoft.Gradient(GradientType=1,StartColorStr='");
        }
        else if (mode == ColorBand.Axial)
        {
            result.Append(" style=\"FILTER: progid:DXImageTransform.Microsoft.Gradient(GradientType=0,StartColorStr='");
        }

        result.Append(s1);
        result.Append("',EndColorStr='");
        result.Append(s2);
        result.Append("\">");

        return result.ToString();
    }



    internal static String GetTextGradientCss(Color a1, Color b1, ColorBand mode)
    {
        StringBuilder result = new StringBuilder();

        String s1 = ToRgbaString(a1);
        String s2 = ToRgbaString(b1);

        // Uses the same rect header as the other builders, but ends with a closing quote and a
        // CRLF instead of '>', leaving the tag unclosed.
        result.Append("<v:rect");

        if (mode == ColorBand.MinMax)
        {
            result.Append(" style=\"FILTER: progid:DXImageTransform.Microsoft.Gradient(GradientType=1,StartColorStr='");
        }
        else if (mode == ColorBand.Axial)
        {
            result.Append(" style=\"FILTER: progid:DXImageTransform.Microsoft.Gradient(GradientType=0,StartColorStr='");
        }

        result.Append(s1);
        result.Append("',EndColorStr='");
        result.Append(s2);
        result.Append("\"\r\n");

        return result.ToString();
    }

    internal static String GetGradientFilterCss(Color a1, Color b1, ColorBand mode)
    {
        StringBuilder result = new StringBuilder();

        String s1 = ToRgbaString(a1);
        String s2 = ToRgbaString(b1);

        result.Append("<v:rect");

        if (mode == ColorBand.MinMax)
        {
            result.Append(" style=\"FILTER: progid:DXImageTransform.Microsoft.Gradient(GradientType=1,StartColorStr='");
        }
        else if (mode == ColorBand.Axial)
        {
            result.Append(" style=\"FILTER: progid:DXImageTransform.Microsoft.Gradient(GradientType=0,StartColorStr='");
        }

        result.Append(s1);
        result.Append("',EndColorStr='");
        result.Append(s2);
        result.Append("\">");

        // A second group of StringPool parts follows, with a mode-specific piece for MinMax or
        // Axial that other modes skip, and each colour is followed by ')'.
        result.Append(StringPool.Lookup(-187849002));
        if (mode == ColorBand.MinMax)
        {
            result.Append(StringPool.Lookup(-187849030));
        }
        else if (mode == ColorBand.Axial)
        {
            result.Append(StringPool.Lookup(-187849059));
        }
        result.Append(StringPool.Lookup(-187844235));
        result.Append(s1);
        result.Append(')');
        result.Append("',EndColorStr='");
        result.Append(StringPool.Lookup(-187844231));
        result.Append(s2);
        result.Append(')');
        result.Append("\">");


        return result.ToString();
    }

    internal static String GetGradientOutlineCss(Color a1, Color b1, ColorBand mode)
    {
        StringBuilder result = new StringBuilder();

        String s1 = ToRgbaString(a1);
        String s2 = ToRgbaString(b1);

        // Produces the same text as GetRadialGradientCss for the same arguments.
        result.Append("<v:rect");

        if (mode == ColorBand.MinMax)
        {
            result.Append(" style=\"FILTER: progid:DXImageTransform.Microsoft.Gradient(GradientType=1,StartColorStr='");
        }
        else if (mode == ColorBand.Axial)
        {
            result.Append(" style=\"FILTER: progid:DXImageTransform.Microsoft.Gradient(GradientType=0,StartColorStr='");
        }

        result.Append(s1);
        result.Append("',EndColorStr='");
        result.Append(s2);
        result.Append("\">");


        return result.ToString();
    }

    internal static String ToRgbaString(Color color)
    {
        // Writes four components with alpha last: opaque red gives "rgb(255,0,0,255)".
        StringBuilder result = new StringBuilder("rgb(");
        result.Append(ToUnsignedByte(color.R));
        result.Append(',');
        result.Append(ToUnsignedByte(color.G));
        result.Append(',');
        result.Append(ToUnsignedByte(color.B));
        result.Append(',');
        result.Append(ToUnsignedByte(color.A));
        result.Append(')');

        return result.ToString();
    }

    internal static int ToUnsignedByte(byte b)
    {
        // Returns the byte's value, 0 to 255, as an int.
        int content = (int)b;
        if (content < 0)
            content += 256;
        return content;
    }

    /// <summary>
    /// Splits the declaration into parts and joins them with semicolons.
    /// </summary>
    internal static String NormalizeStyleDeclarations(String border)
    {
        // border must not be null. Spaces split the text into tokens, except that once a token
        // reads exactly "rgb(", spaces are dropped until the closing ')' ends it: "1pt solid
        // rgb(1, 2, 3)" gives "1pt", "solid" and "rgb(1,2,3)".
        char[] chs = border.ToCharArray();
        ArrayList arrayListString = new ArrayList();
        StringBuilder strBuilder = new StringBuilder();
        bool isColor = false;
        int len = chs.Length;
        for (int i = 0; i < len; i++)
        {
            char ch = chs[i];
            if (ch != ' ')
            {
                if (!isColor && strBuilder.ToString() == "rgb(")
                {
                    isColor = true;
                }
                strBuilder.Append(ch);
                if (isColor && ch == ')')
                {
                    String str = strBuilder.ToString();
                    arrayListString.Add(str);
                    strBuilder.Remove(0, str.Length);
                    isColor = false;
                }
            }
            else if (!isColor)
            {
                String str = strBuilder.ToString();
                if (!string.IsNullOrEmpty(str))
                {
                    arrayListString.Add(str);
                    strBuilder.Remove(0, str.Length);
                }
            }
        }
        String tmp = strBuilder.ToString();
        if (!string.IsNullOrEmpty(tmp))
        {
            arrayListString.Add(tmp);
        }

        // Filtering then removes commas and ')' from colour tokens and drops any token containing
        // "boton", so the example becomes "1pt", "solid" and "rgb(123".
        arrayListString = FilterDeclarations(arrayListString);

        int tmpCount = arrayListString.Count;
        // No tokens give the fixed text "#000000 dash 1" and one token is returned as it is; more
        // tokens are joined with ';', giving "1pt;solid;rgb(123" for the example.
        if (tmpCount == 0)
        {
            return "#000000 dash 1";
        }
        if (tmpCount == 1)
        {
            return (String)arrayListString[0];
        }
        StringBuilder resultBuilder = new StringBuilder();
        resultBuilder.Append((String)arrayListString[0]);
        resultBuilder.Append(';');
        for (int j = 1; j < tmpCount - 1; j++)
        {
            resultBuilder.Append((String)arrayListString[j]);
            resultBuilder.Append(';');
        }
        resultBuilder.Append((String)arrayListString[tmpCount - 1]);
        return resultBuilder.ToString();
    }

    private static ArrayList FilterDeclarations(ArrayList array)
    {
        ArrayList resultArray = new ArrayList();

        for (int len = array.Count, i = 0; i < len; i++)
        {
            String str = (String)array[i];
            // Only tokens starting with "rgb(" are rewritten, and the kept tokens stay in their
            // original order.
            if (str.StartsWith("rgb("))
            {
                str = str.Replace(",", string.Empty).Replace(")", string.Empty);
            }
            if (str.IndexOf("boton") == -1)
            {
                resultArray.Add(str);
            }
        }

        return resultArray;
    }

    /// <summary>
    /// Convert chars like _xHHHH_ in XML to UTF-8/Unicode 
    /// </summary>
    internal static String UnescapeUnicodeSequences(String value)
    {
        String encodedStr;
        byte[] bytes;
        // Each match of _x, four word characters and _ is read as two hex bytes, high then low,
        // and decoded as one UTF-16 little-endian unit: "_x0041_" gives the bytes {0x41, 0x00} and
        // so "A". The match ignores case, and word characters that are not hex digits make
        // int.Parse throw FormatException.
        foreach (Match encodedMatch in Regex.Matches(value, "_x(\\w{2})(\\w{2})_", RegexOptions.IgnoreCase))
        {
            encodedStr = encodedMatch.Value;
            bytes = new byte[2];
            bytes[1] = byte.Parse(int.Parse(encodedStr.Substring(2, 2), NumberStyles.HexNumber).ToString());
            bytes[0] = byte.Parse(int.Parse(encodedStr.Substring(4, 2), NumberStyles.HexNumber).ToString());
            String outStr = System.Text.Encoding.Unicode.GetString(bytes);
            // Replace swaps every copy of the matched text, so repeats are all handled on the
            // first match, and later identical matches find nothing left to replace.
            value = value.Replace(encodedStr, outStr);
        }
        return value;
    }

    /// <summary>
    /// Tests whether the position of the cell data lies outside the given range.
    /// </summary>
    internal static Boolean IsOutsideBounds(CellData cells, CellRange6 value)
    {
        // GetLeft() must lie within bhlw to bhlx and GetTop() within bhly to bhlz, with both ends
        // inclusive; failing either test counts as outside.
        int row = cells.GetLeft();
        if (row < value.bhlw || row > value.bhlx)
            return true;

        int col = cells.GetTop();

        if (col < value.bhly || col > value.bhlz)
            return true;

        return false;
    }


    internal static string GetBorderWeightName(string str, byte type)
    {
        // Any non-null str is returned unchanged; for null, type 1 gives an apostrophe and every
        // other type gives "::".
        switch (str)
        {
            case null:
                switch (type)
                {
                    case 1:
                        return "'";
                    case 2:
                        return "::";
                    case 3:
                        return "::";
                    case 4:
                        return "::";
                    default:
                        return "::";
                }
            default:
                return str;
        }


    }

    internal static Boolean DoesNotContainMarker(String url)
    {
        // True when the text has no "://"; a null url throws.
        return !url.Contains("://");
    }

    internal static string GetParentPath(String currentPath)
    {
        // Keeps everything before the last '/': "a/b/c" gives "a/b", while text without '/' and
        // "/x" both give an empty string.
        int index = currentPath.LastIndexOf('/');
        if (index == -1) return string.Empty;
        return currentPath.Substring(0, index);
    }

    internal static String CombineUrl(String forwardPath, String nextPath)
    {
        // An empty forwardPath returns nextPath untouched, without resolving any leading "../"; an
        // empty nextPath returns forwardPath.
        if (string.IsNullOrEmpty(forwardPath))
            return nextPath;
        if (!string.IsNullOrEmpty(nextPath))
        {
            int index;
            // Each leading "../" removes the last segment of forwardPath: ("a/b/c", "../d") gives
            // "a/b/d", and ("a", "../../x") gives "x", because extra steps past the start leave
            // forwardPath empty.
            while (nextPath.StartsWith("../"))
            {
                index = forwardPath.LastIndexOf('/');
                forwardPath = index != -1 ? forwardPath.Substring(0, index) : string.Empty;
                nextPath = nextPath.Substring(3);
            }

            return forwardPath.Length > 0 ? forwardPath + "/" + nextPath : nextPath;
        }
        return forwardPath;
    }
}
