/*
 * Converts style strings into the program's formatting values: Color, BorderStyle4, TextAlignment
 * and Alignment8 results, plus settings written onto CellFormat7 or FontSpec objects. The parsers
 * compare their input with StringPool entries and return a fixed default when nothing matches. The
 * ApplyBorder overloads split a two-part value on a space and take the line style from the second
 * part. In the colored cases they take the color from the first part through ParseColor, which
 * relies on the static regex and on ExtractNumbers. ApplyCellFormat maps known names to numeric
 * codes and otherwise passes the text through DecodeEscapes before storing it.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing;
using System.Text.RegularExpressions;

internal sealed class StyleParser2
{
    /// <summary>
    /// Built once and shared by every call. ParseColor hands its first capture group to
    /// ColorParser3.bync.
    /// </summary>
    private static readonly Regex ColorPattern = new Regex(StringPool.Lookup(-187867600));

    /// <summary>
    /// Reads from the stream's current position to the end. The reader is not disposed, so closing
    /// the FileStream is left to the caller.
    /// </summary>
    public static string ReadAllText(FileStream A_0, Encoding A_1)
    {
        return new StreamReader(A_0, A_1).ReadToEnd();
    }

    /// <summary>
    /// Decodes the x encoded.
    /// </summary>
    /// <param name="text">Text.</param>
    public static string Unescape(string text)
    {
        int num;
        int num2;
        StringBuilder builder = new StringBuilder();
        // When the text starts with the pooled prefix, its first two characters are dropped before
        // scanning.
        if (text.StartsWith(StringPool.Lookup(-187867627)))
        {
            text = text.Substring(2);
        }
        int length = text.Length;
        for (num = 0; num < length; num++)
        {
            char ch = text[num];
            // Matches a seven-character sequence: underscore, 'x', four hex digits, underscore.
            // The check num + 6 < length keeps the closing underscore in range. For example,
            // "A_x0041_B" becomes "AAB".
            if (((ch == '_') && ((num + 6) < length)) && ((text[num + 1] == 'x') && (text[num + 6] == '_')))
            {
                bool flag = true;
                StringBuilder builder2 = new StringBuilder();
                for (num2 = num + 2; num2 < (num + 6); num2++)
                {
                    if (!IsHexDigit(text[num2]))
                    {
                        flag = false;
                        break;
                    }
                    builder2.Append(text[num2]);
                }
                if (flag)
                {
                    char ch2 = (char)Convert.ToInt32(builder2.ToString(), 0x10);
                    builder.Append(ch2);
                    // Together with the loop increment this skips all seven characters of the
                    // sequence.
                    num += 6;
                    continue;
                }
            }
            // A sequence with a non-hex digit, such as "_xZZ12_", is copied unchanged, one
            // character at a time.
            builder.Append(ch);
        }
        return builder.ToString();
    }

    /// <summary>
    /// Returns 1 only for text that has no '.' and no '-' and whose value is not above
    /// int.MaxValue: "42" gives 1, while "-5" and "3000000000" give 0. double.Parse uses the
    /// current culture and throws FormatException on non-numeric text.
    /// </summary>
    public static int CheckIntegerRange(string A_0)
    {
        if (A_0.IndexOf('.') != -1)
        {
            return 0;
        }
        if (A_0.IndexOf('-') != -1)
        {
            return 0;
        }
        if (double.Parse(A_0) > 2147483647.0)
        {
            return 0;
        }
        return 1;
    }

    /// <summary>
    /// Accepts 0-9, a-f and A-F.
    /// </summary>
    private static bool IsHexDigit(char ch)
    {
        if (((ch < '0') || (ch > '9')) && ((ch < 'a') || (ch > 'f')))
        {
            if ((ch >= 'A') && (ch <= 'F'))
            {
                return true;
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// The three replacements run in order, so each one sees the result of the ones before it; the
    /// last one deletes its match.
    /// </summary>
    public static string RemoveMarkup(string A_0)
    {
        return A_0.Replace(StringPool.Lookup(-187867620), StringPool.Lookup(-187746057)).Replace(StringPool.Lookup(-187867418), StringPool.Lookup(-187752016)).Replace(StringPool.Lookup(-187804509), string.Empty);
    }

    /// <summary>
    /// A backslash starts an escape. Up to four following characters accepted by
    /// StyleFormatter.IsAlphanumericChar are read as a hex code, and the next character ends the
    /// code. For example, "\00411" gives "A1", because the fifth digit is copied literally.
    /// </summary>
    private static string DecodeEscapes(string A_0)
    {
        StringBuilder builder;
        bool flag;
        char ch;
        StringBuilder builder2;
        int num;
        char[] chArray = A_0.ToCharArray();
        builder2 = new StringBuilder();
        builder = new StringBuilder();
        flag = false;
        int length = chArray.Length;
        for (num = 0; num < length; num++)
        {
            ch = chArray[num];
            // A backslash opens an escape only when no escape is already open; a second one is
            // handled by the branch below.
            if ((ch == '\\') && !flag)
            {
                flag = true;
                continue;
            }
            if (flag)
            {
                // Code characters are collected until four are held. A fifth alphanumeric falls
                // through and ends the code.
                if (StyleFormatter.IsAlphanumericChar(ch) && (builder.Length < 4))
                {
                    builder.Append(ch);
                    continue;
                }
                if (builder.Length > 0)
                {
                    builder2.Append((char)StringConverter.ParseHexInt(builder.ToString()));
                }
                // A backslash right after a code opens a new escape. Any other terminator, or a
                // backslash directly after a backslash, is copied literally, so "\\" yields one
                // backslash.
                if ((ch == '\\') && (builder.Length > 0))
                {
                    flag = true;
                }
                else
                {
                    builder2.Append(ch);
                    flag = false;
                }
                builder.Length = 0;
                continue;
            }
            builder2.Append(ch);
        }
        // A code still open at the end of input is flushed, so "x\41" gives "xA". A lone trailing
        // backslash produces nothing.
        if (flag && (builder.Length > 0))
        {
            builder2.Append((char)Convert.ToInt32(builder.ToString(), 0x10));
            builder.Length = 0;
            flag = false;
        }
        return builder2.ToString();
    }

    /// <summary>
    /// Dispatches on length, then on the first character, before the exact case-sensitive
    /// comparison. Null or any unmatched text gives General. Justify is reached from both a
    /// 3-character and a 7-character entry, and Distributed from a 3-character and an 11-character
    /// entry.
    /// </summary>
    public static Alignment8 ParseHorizontalAlignment(string A_0)
    {
        if (A_0 != null)
        {
            switch (A_0.Length)
            {
                case 3:
                    switch (A_0[0])
                    {
                        case '0':
                            if (A_0 == StringPool.Lookup(-187867484))
                            {
                                return Alignment8.Justify;
                            }
                            break;
                        case '1':
                            if (A_0 == StringPool.Lookup(-187867474))
                            {
                                return Alignment8.Distributed;
                            }
                            break;
                    }
                    break;

                case 4:
                    switch (A_0[0])
                    {
                        case 'f':
                            if (A_0 == StringPool.Lookup(-187748302))
                            {
                                return Alignment8.Fill;
                            }
                            break;
                        case 'l':
                            if (A_0 == StringPool.Lookup(-187748166))
                            {
                                return Alignment8.Left;
                            }
                            break;
                    }
                    break;

                case 5:
                    if (A_0 == StringPool.Lookup(-187748207))
                    {
                        return Alignment8.Right;
                    }
                    break;

                case 6:
                    if (A_0 == StringPool.Lookup(-187710533))
                    {
                        return Alignment8.Center;
                    }
                    break;

                case 7:
                    switch (A_0[0])
                    {
                        case 'g':
                            if (A_0 == StringPool.Lookup(-187867398))
                            {
                                return Alignment8.General;
                            }
                            break;
                        case 'j':
                            if (A_0 == StringPool.Lookup(-187773972))
                            {
                                return Alignment8.Justify;
                            }
                            break;
                    }
                    break;

                case 11:
                    if (A_0 == StringPool.Lookup(-187867416))
                    {
                        return Alignment8.Distributed;
                    }
                    break;

                case 13:
                    if (A_0 == StringPool.Lookup(-187867448))
                    {
                        return Alignment8.CenterAcross;
                    }
                    break;
            }
            return Alignment8.General;
        }
        return Alignment8.General;
    }

    /// <summary>
    /// Equality checks run in order and the first match wins. Null or unmatched text gives General.
    /// The Distributed and Justify checks reuse pooled entries that ParseHorizontalAlignment also
    /// compares against.
    /// </summary>
    public static Alignment8 ParseVerticalAlignment(string A_0)
    {
        if (A_0 == StringPool.Lookup(-187867472))
        {
            return Alignment8.Center;
        }
        if (A_0 == StringPool.Lookup(-187867416))
        {
            return Alignment8.Distributed;
        }
        if (A_0 == StringPool.Lookup(-187773972))
        {
            return Alignment8.Justify;
        }
        if (A_0 == StringPool.Lookup(-187748209))
        {
            return Alignment8.Top;
        }
        if (A_0 == StringPool.Lookup(-187747483))
        {
            return Alignment8.Bottom;
        }
        if (A_0 == StringPool.Lookup(-187867474))
        {
            return Alignment8.Distributed;
        }
        return Alignment8.General;
    }

    /// <summary>
    /// The accounting variants share the name of their plain form, and every other value, None
    /// included, gets the name that ParseBorderStyle maps to None. Fed back to ParseBorderStyle,
    /// the name for Single or SingleAccounting gives Single, and the name for Double or
    /// DoubleAccounting gives DoubleAccounting.
    /// </summary>
    public static string BorderStyleName(TextAlignment A_0)
    {
        switch (A_0)
        {
            case TextAlignment.Single:
            case TextAlignment.SingleAccounting:
                return StringPool.Lookup(-187867513);

            case TextAlignment.Double:
            case TextAlignment.DoubleAccounting:
                return StringPool.Lookup(-187867510);
        }
        return StringPool.Lookup(-187703450);
    }
    
    /// <summary>
    /// Text that matches none of the five names leaves the FontSpec untouched, unlike
    /// ParseBorderStyle, which then returns Single.
    /// </summary>
    public static void SetBorderStyle(FontSpec A_0, string A_1)
    {
        if (A_1 == StringPool.Lookup(-187703450))
        {
            A_0.tig(TextAlignment.None);
            return;
        }
        if (A_1 == StringPool.Lookup(-187867513))
        {
            A_0.tig(TextAlignment.Single);
            return;
        }
        if (A_1 == StringPool.Lookup(-187816304))
        {
            A_0.tig(TextAlignment.Double);
            return;
        }
        if (A_1 == StringPool.Lookup(-187870878))
        {
            A_0.tig(TextAlignment.SingleAccounting);
            return;
        }
        if (A_1 == StringPool.Lookup(-187867510))
        {
            A_0.tig(TextAlignment.DoubleAccounting);
            return;
        }
    }

    /// <summary>
    /// Unmatched text and null both fall through to Single.
    /// </summary>
    public static TextAlignment ParseBorderStyle(string A_0)
    {
        if (A_0 == StringPool.Lookup(-187703450))
        {
            return TextAlignment.None;
        }
        if (A_0 == StringPool.Lookup(-187867513))
        {
            return TextAlignment.Single;
        }
        if (A_0 == StringPool.Lookup(-187816304))
        {
            return TextAlignment.Double;
        }
        if (A_0 == StringPool.Lookup(-187867510))
        {
            return TextAlignment.DoubleAccounting;
        }
        if (A_0 == StringPool.Lookup(-187870878))
        {
            return TextAlignment.SingleAccounting;
        }
        return TextAlignment.Single;
    }

    /// <summary>
    /// Only exactly two space-separated parts are used, so a value with a doubled space splits into
    /// three and changes nothing. This overload sets only the line style.
    /// </summary>
    public static void ApplyBorder(string A_0, CellFormat7 A_1)
    {
        string[] strArray = A_0.Split(new char[] { ' ' });
        if (strArray.Length == 2)
        {
            A_1.bmjm(ParseBorderLineStyle(strArray[1]));
        }
    }

    public static void ApplyBorder(string A_0, CellFormat7 A_1, Color A_2)
    {
        string[] strArray = A_0.Split(new char[] { ' ' });
        if (strArray.Length == 2)
        {
            A_1.bmjm(ParseBorderLineStyle(strArray[1]));
            // If the whole string equals the pooled value, or the style part is the name
            // ParseBorderStyle maps to None, the fallback color A_2 is used. Any other style takes
            // its color from the first part.
            if (A_0 == StringPool.Lookup(-187870854))
            {
                A_1.bmjl(A_2);
            }
            else if (strArray[1] != StringPool.Lookup(-187703450))
            {
                A_1.bmjl(ParseColor(strArray[0]));
                A_1.bmjm(A_2);
            }
            else
            {
                A_1.bmjl(A_2);
            }
        }
    }

    /// <summary>
    /// Instead of applying a fallback color, this overload records unsupportStroke through the
    /// two-argument bmjm. It uses a different pooled key when the first part supplied a parsed
    /// color.
    /// </summary>
    public static void ApplyBorder(string stroke, CellFormat7 item, string unsupportStroke)
    {
        string[] strArray = stroke.Split(new char[] { ' ' });
        if (strArray.Length == 2)
        {
            item.bmjm(ParseBorderLineStyle(strArray[1]));
            if (stroke == StringPool.Lookup(-187870854))
            {
                item.bmjm(StringPool.Lookup(-187870902), unsupportStroke);
            }
            else if (strArray[1] != StringPool.Lookup(-187703450))
            {
                item.bmjl(ParseColor(strArray[0]));
                item.bmjm(StringPool.Lookup(-187870941), unsupportStroke);
            }
            else
            {
                item.bmjm(StringPool.Lookup(-187870902), unsupportStroke);
            }
        }
    }

    /// <summary>
    /// Gets the color from cssstyle.
    /// </summary>
    /// <param name="A_0">String color.</param>
    public static Color ParseColor(string A_0)
    {
        if (A_0 == null)
        {
            return Color.Empty;
        }
        // Two pooled substrings are removed and the rest is trimmed, so a value that holds nothing
        // else returns Color.Empty.
        A_0 = A_0.Replace(StringPool.Lookup(-187746113), string.Empty).Replace(StringPool.Lookup(-187745842), string.Empty).Trim();
        if (A_0.Length == 0)
        {
            return Color.Empty;
        }
        // A regex match takes priority over every other form.
        Match match = ColorPattern.Match(A_0);
        if (match.Success)
        {
            return ColorParser3.bync(match.Groups[1].Value);
        }
        if (A_0.StartsWith(StringPool.Lookup(-187870920)))
        {
            int length = A_0.LastIndexOf(')');
            if (length < 0)
            {
                return Color.Empty;
            }
            // Substring(4) skips the prefix and its parenthesis; a missing ')' gives an empty
            // color.
            string[] strArray = ExtractNumbers(A_0.Substring(4, length - 4)).Trim().Split(new char[] { ',' });
            // Fewer than three comma-separated parts give Color.Empty, and parts after the third
            // are ignored. For example, "10, 20, 30" yields red 10, green 20, blue 30.
            if (strArray.Length < 3)
            {
                return Color.Empty;
            }
            int r = ColorCodec.agrv(strArray[0].Trim());
            int g = ColorCodec.agrv(strArray[1].Trim());
            int b = ColorCodec.agrv(strArray[2].Trim());
            // Color.FromArgb throws ArgumentException if agrv returns a component outside 0-255.
            return Color.FromArgb(r, g, b);
        }
        // Five-character prefix form. The numbers are taken between the prefix and the last ')'.
        if (A_0.StartsWith(StringPool.Lookup(-187746157)))
        {
            int num4 = A_0.LastIndexOf(')');
            if (num4 < 0)
            {
                return Color.Empty;
            }
            string[] strArray2 = ExtractNumbers(A_0.Substring(5, num4 - 5).Trim()).Trim().Split(new char[] { ',' });
            if (strArray2.Length < 3)
            {
                return Color.Empty;
            }
            // Alpha stays 0 with exactly three parts. With four parts, the fourth is used only if
            // IsLocalizedNumber accepts it; with more than four, the last part is used without
            // that check.
            double num8 = 0.0;
            if (strArray2.Length == 4)
            {
                string zr = strArray2[3].Trim();
                if (NumericText.IsLocalizedNumber(zr))
                {
                    num8 = ColorCodec.agro(zr);
                }
            }
            else if (strArray2.Length > 4)
            {
                num8 = ColorCodec.agro(strArray2[strArray2.Length - 1].Trim());
            }
            // Clamps alpha to the range 0 to 1.
            num8 = (num8 > 1.0) ? 1.0 : num8;
            num8 = (num8 < 0.0) ? 0.0 : num8;
            int num = 0;
            // A part ending in the pooled suffix is scaled from its number without the last
            // character: 50 gives 50 * 0.01 * 255 = 127 after truncation.
            if (strArray2[0].EndsWith(StringPool.Lookup(-187807336)))
            {
                num = (int)((ColorCodec.agro(strArray2[0].Substring(0, strArray2[0].Length - 1)) * 0.01) * 255.0);
            }
            else
            {
                num = ColorCodec.agrv(strArray2[0].Trim());
            }
            // Blends the component toward 255 by alpha: alpha 0.5 turns 100 into 177, and alpha 0
            // turns any component into 255. Results are capped at 255.
            num = (int)((num8 * num) + (255.0 * (1.0 - num8)));
            if (num > 255)
            {
                num = 0xff;
            }
            int num2 = 0;
            if (strArray2[1].EndsWith(StringPool.Lookup(-187807336)))
            {
                num2 = (int)((ColorCodec.agro(strArray2[1].Substring(0, strArray2[1].Length - 1)) * 0.01) * 255.0);
            }
            else
            {
                num2 = ColorCodec.agrv(strArray2[1].Trim());
            }
            num2 = (int)((num8 * num2) + (255.0 * (1.0 - num8)));
            if (num2 > 255)
            {
                num2 = 0xff;
            }
            int num3 = 0;
            if (strArray2[2].EndsWith(StringPool.Lookup(-187807336)))
            {
                num3 = (int)((ColorCodec.agro(strArray2[2].Substring(0, strArray2[2].Length - 1)) * 0.01) * 255.0);
            }
            else
            {
                num3 = ColorCodec.agrv(strArray2[2].Trim());
            }
            num3 = (int)((num8 * num3) + (255.0 * (1.0 - num8)));
            if (num3 > 255)
            {
                num3 = 0xff;
            }
            return Color.FromArgb(num, num2, num3);
        }
        // Trimmed text is not empty here, so reading the first character is in range, and a
        // leading '#' is dropped.
        if (A_0[0] == '#')
        {
            A_0 = A_0.Substring(1);
        }
        string lower = A_0.ToLower();
        // The suffix test runs on lowercased text. When it matches, the last four characters are
        // replaced on the lowercased copy; otherwise A_0 keeps its original case.
        if (lower.EndsWith(StringPool.Lookup(-187870963)))
        {
            A_0 = lower.Substring(0, lower.Length - 4) + StringPool.Lookup(-187870954);
        }
        else if (lower.Equals(StringPool.Lookup(-187870949)))
        {
            return Color.Empty;
        }
        // Color.FromName gives a color with ARGB 0 for a name it does not know, so any text that
        // is not a known color name ends up as Color.Empty.
        Color color2 = Color.FromName(A_0);
        if (color2.ToArgb() == 0)
        {
            color2 = Color.Empty;
        }
        return color2;
    }

    /// <summary>
    /// If the text does not start with a decimal digit, only digits are kept, plus commas that
    /// appear after the first digit, so " 10, 20, 30" becomes "10,20,30". Text that starts with a
    /// digit is cut at the first ')' after index 0 and keeps its spaces, which callers trim from
    /// each part.
    /// </summary>
    private static string ExtractNumbers(string A_0)
    {
        int num;
        char ch;
        char[] chArray = A_0.ToCharArray();
        if (!NumericText.IsDecimalDigit(chArray[0]))
        {
            StringBuilder builder = new StringBuilder();
            int length = chArray.Length;
            bool flag = false;
            for (num = 0; num < length; num++)
            {
                ch = chArray[num];
                if (NumericText.IsDecimalDigit(ch))
                {
                    builder.Append(ch);
                    flag = true;
                }
                else if ((ch == ',') & flag)
                {
                    builder.Append(ch);
                }
            }
            A_0 = builder.ToString();
        }
        else
        {
            int index = A_0.IndexOf(')');
            if (index > 0)
            {
                A_0 = A_0.Substring(0, index);
            }
        }
        return A_0;
    }

    /// <summary>
    /// Dispatches on length, then on one character, before the exact comparison. Null or unmatched
    /// text gives None. The 4-character entry is the pooled name that ParseBorderStyle maps to
    /// TextAlignment.None, yet it yields Solid here.
    /// </summary>
    public static BorderStyle4 ParseBorderLineStyle(string A_0)
    {
        if (A_0 != null)
        {
            switch (A_0.Length)
            {
                case 4:
                    if (A_0 == StringPool.Lookup(-187703450))
                    {
                        return BorderStyle4.Solid;
                    }
                    break;

                case 7:
                    // Among 7-, 15- and 16-character inputs, the sixth character picks the one
                    // candidate compared; 11-character inputs use the first character.
                    switch (A_0[5])
                    {
                        case '2':
                            if (A_0 == StringPool.Lookup(-187810874))
                            {
                                return BorderStyle4.Large;
                            }
                            break;
                        case '5':
                            if (A_0 == StringPool.Lookup(-187810832))
                            {
                                return BorderStyle4.Small;
                            }
                            break;
                        case '7':
                            if (A_0 == StringPool.Lookup(-187810846))
                            {
                                return BorderStyle4.Medium;
                            }
                            break;
                    }
                    break;

                case 8:
                    if (A_0 == StringPool.Lookup(-187810860))
                    {
                        return BorderStyle4.Hair;
                    }
                    break;

                case 9:
                    if (A_0 == StringPool.Lookup(-187810907))
                    {
                        return BorderStyle4.Thin;
                    }
                    break;

                case 10:
                    if (A_0 == StringPool.Lookup(-187811259))
                    {
                        return BorderStyle4.Thick;
                    }
                    break;

                case 11:
                    switch (A_0[0])
                    {
                        case 'd':
                            if (A_0 == StringPool.Lookup(-187811221))
                            {
                                return BorderStyle4.Double;
                            }
                            break;
                        case 'h':
                            if (A_0 == StringPool.Lookup(-187810891))
                            {
                                return BorderStyle4.DashDot;
                            }
                            break;
                        case 'v':
                            if (A_0 == StringPool.Lookup(-187810937))
                            {
                                return BorderStyle4.DashDotDot;
                            }
                            break;
                    }
                    break;

                case 15:
                    switch (A_0[5])
                    {
                        case 'h':
                            if (A_0 == StringPool.Lookup(-187811127))
                            {
                                return BorderStyle4.MediumDashDot;
                            }
                            break;
                        case 'd':
                            if (A_0 == StringPool.Lookup(-187811161))
                            {
                                return BorderStyle4.MediumDashDotDot;
                            }
                            break;
                    }
                    break;

                case 16:
                    switch (A_0[5])
                    {
                        case '-':
                            if (A_0 == StringPool.Lookup(-187811244))
                            {
                                return BorderStyle4.SlantedDashDot;
                            }
                            break;
                        case 'd':
                            if (A_0 == StringPool.Lookup(-187811088))
                            {
                                return BorderStyle4.MediumDashed;
                            }
                            break;
                        case 'h':
                            if (A_0 == StringPool.Lookup(-187811283))
                            {
                                return BorderStyle4.ThickDashDot;
                            }
                            break;
                        case 'v':
                            if (A_0 == StringPool.Lookup(-187811270))
                            {
                                return BorderStyle4.ThickDashDotDot;
                            }
                            break;
                    }
                    break;

                case 19:
                    if (A_0 == StringPool.Lookup(-187810927))
                    {
                        return BorderStyle4.Dashed;
                    }
                    break;

                case 24:
                    if (A_0 == StringPool.Lookup(-187811309))
                    {
                        return BorderStyle4.LongDashDotDot;
                    }
                    break;
            }
        }
        return BorderStyle4.None;
    }

    public static void ApplyCellFormat(CellFormat7 A_0, string A_1)
    {
        string text2;
        string text = A_1;
        int length = A_1.Length;
        if (length > 2)
        {
            // One matching pair of double or single quotes is removed when the text is longer than
            // two characters, so "'abc'" becomes "abc".
            if (((A_1[0] == '"') && (A_1[length - 1] == '"')) || ((A_1[0] == '\'') && (A_1[length - 1] == '\'')))
            {
                text = A_1.Substring(1, length - 2);
            }
        }
        // Only the comparisons use the lowercased copy; the stored custom text keeps its original
        // case.
        text2 = text.ToLower();
        if (text2 == StringPool.Lookup(-187870781))
        {
            A_0.bmkb(14);
            return;
        }
        if (text2 == StringPool.Lookup(-187870788))
        {
            A_0.bmkb(15);
            return;
        }
        if (text2 == StringPool.Lookup(-187870721))
        {
            A_0.bmkb(2);
            return;
        }
        if (text2 == StringPool.Lookup(-187870834))
        {
            A_0.bmkb(18);
            return;
        }
        if (text2 == StringPool.Lookup(-187870824))
        {
            A_0.bmkb(31);
            return;
        }
        if (text2 == StringPool.Lookup(-187871128))
        {
            A_0.bmkb(19);
            return;
        }
        if (text2 == StringPool.Lookup(-187871112))
        {
            A_0.bmkb(43);
            return;
        }
        if (text2 == StringPool.Lookup(-187870803))
        {
            A_0.bmkb(11);
            return;
        }
        if (text2 == StringPool.Lookup(-187870743))
        {
            A_0.bmkb(10);
            return;
        }
        if (text2 == StringPool.Lookup(-187871159))
        {
            A_0.bmkb(22);
            return;
        }
        if (text2 == StringPool.Lookup(-187870766))
        {
            A_0.bmkb(20);
            return;
        }
        // The substring test runs after the eleven exact names, so an exact name takes priority
        // and sets its own code.
        if (text2.IndexOf(StringPool.Lookup(-187871142)) != -1)
        {
            A_0.bmkb(4);
        }
        else
        {
            // Escapes are decoded from the unquoted text in its original case.
            string input = StyleParser2.DecodeEscapes(text);
            // Decoded text that equals the pooled value, or that is 255 characters or longer, is
            // ignored, and the format is left unchanged.
            if (StringPool.Lookup(-187871189) != input && input.Length < 0xff)
            {
                A_0.bmjn(input);
            }
        }
    }
}
