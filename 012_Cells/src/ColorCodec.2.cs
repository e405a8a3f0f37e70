/*
 * Converts between formatting enums and their text names, using StringPool keys as the only source
 * of text. Each Name method switches from an enum value to a pooled key. Each Parse method does
 * the reverse, either with an if chain or by switching on the input's length and then on one
 * character before a full string comparison. Paired methods share keys, so text written by a Name
 * method is generally matched by its Parse counterpart. Failure handling differs by method: some
 * throw FormulaException with ErrorKind.InvalidData, while others return a default value, so
 * callers must know which kind they are calling.
 */
using Aspose.Cells;
using Aspose.Cells.GridDesktop;
using System;
using System.Runtime.CompilerServices;
/// <summary>
/// Stateless holder of static conversion helpers; nothing is cached, so every call performs its
/// lookups afresh through StringPool.
/// </summary>
internal sealed class ColorCodec
{
    /// <summary>
    /// Maps a fill-pattern name to BorderStyle4. Null input, text of an unhandled length and text
    /// that fails the final comparison all return None, so a caller cannot tell an unknown name
    /// from an explicit None.
    /// </summary>
    internal static BorderStyle4 ParseFillPattern(string a)
    {
        if (a != null)
        {
            int LENGTH = a.Length;
            // Length is only a pre-filter that picks at most one or two candidate keys; equality
            // with the pooled string decides. A pooled name can only ever match under the case for
            // its own length, so if a pooled text's length changes, its comparison must move to
            // the matching case.
            switch (LENGTH)
            {
                case 4:
                    // The key used for None here is the same one BorderStyleName,
                    // ProtectionModeName and PrintOrientationName emit for their None values.
                    if (a == StringPool.Lookup(-187703450))
                    {
                        return BorderStyle4.None;
                    }
                    break;

                case 5:
                    // This is the same key LineDashStyleName emits for DashStyle2.Solid.
                    if (a == StringPool.Lookup(-187748145))
                    {
                        return BorderStyle4.Solid;
                    }
                    break;

                case 6:
                    if (a == StringPool.Lookup(-187967168))
                    {
                        return BorderStyle4.DarkUp;
                    }
                    break;

                case 7:
                {
                    // Two seven-character names are told apart by first letter. The letter only
                    // narrows the choice: an input starting with 'g' that differs from key
                    // -187919295 breaks out and ends at the final None.
                    char c = a[0];
                    switch (c)
                    {
                        case 'g':
                            if (a == StringPool.Lookup(-187919295))
                            {
                                return BorderStyle4.Gray125;
                            }
                            break;

                        case 'l':
                            if (a == StringPool.Lookup(-187967000))
                            {
                                return BorderStyle4.LightUp;
                            }
                            break;
                    }
                    break;
                }
                case 8:
                    // For eight-character names, the character at index 6 separates four
                    // candidates. For example, an input of length 8 with 'w' at index 6 is
                    // compared only with key -187967117. Equality gives DarkDown; anything else
                    // leaves both switches and returns None.
                    switch (a[6])
                    {
                        case 'a':
                            if (a == StringPool.Lookup(-187971894))
                            {
                                return BorderStyle4.DarkGray;
                            }
                            break;

                        case '2':
                            if (a == StringPool.Lookup(-187971910))
                            {
                                return BorderStyle4.Gray0625;
                            }
                            break;

                        case 'w':
                            if (a == StringPool.Lookup(-187967117))
                            {
                                return BorderStyle4.DarkDown;
                            }
                            break;

                        case 'i':
                            if (a == StringPool.Lookup(-187967145))
                            {
                                return BorderStyle4.DarkGrid;
                            }
                            break;
                    }
                    break;

                case 9:
                    // Nine-character names are separated by the character at index 7, with three
                    // candidates.
                    switch (a[7])
                    {
                        case 'a':
                            if (a == StringPool.Lookup(-187971926))
                            {
                                return BorderStyle4.LightGray;
                            }
                            break;

                        case 'w':
                            if (a == StringPool.Lookup(-187967208))
                            {
                                return BorderStyle4.LightDown;
                            }
                            break;

                        case 'i':
                            if (a == StringPool.Lookup(-187966978))
                            {
                                return BorderStyle4.LightGrid;
                            }
                            break;
                    }
                    break;

                case 10:
                    if (a == StringPool.Lookup(-187971877))
                    {
                        return BorderStyle4.MediumGray;
                    }
                    break;

                case 11:
                    if (a == StringPool.Lookup(-187967196))
                    {
                        return BorderStyle4.DarkTrellis;
                    }
                    break;

                case 12:
                {
                    char c = a[0];
                    // Two twelve-character names share this length. A first letter other than 'd'
                    // or 'l' skips both comparisons and reaches the default None.
                    if (c != 'd')
                    {
                        if (c == 'l' && a == StringPool.Lookup(-187967026))
                        {
                            return BorderStyle4.LightTrellis;
                        }
                    }
                    else if (a == StringPool.Lookup(-187967130))
                    {
                        return BorderStyle4.DarkVertical;
                    }
                    break;
                }
                case 13:
                    if (a == StringPool.Lookup(-187967220))
                    {
                        return BorderStyle4.LightVertical;
                    }
                    break;

                case 14:
                    if (a == StringPool.Lookup(-187971957))
                    {
                        return BorderStyle4.DarkHorizontal;
                    }
                    break;

                case 15:
                    if (a == StringPool.Lookup(-187967178))
                    {
                        return BorderStyle4.LightHorizontal;
                    }
                    break;
            }
        }
        // Reached for null, for unhandled lengths and for every failed comparison.
        return BorderStyle4.None;
    }

    /// <summary>
    /// Emits the pooled name for each of the fourteen BorderStyle2 values. ParseBorderStyle checks
    /// exactly these keys, so every value round-trips. Any other value leaves the switch and
    /// throws.
    /// </summary>
    internal static string BorderStyleName(BorderStyle2 a)
    {
        switch (a)
        {
            case BorderStyle2.None:
                return StringPool.Lookup(-187703450);

            case BorderStyle2.Thin:
                return StringPool.Lookup(-187867528);

            case BorderStyle2.Medium:
                return StringPool.Lookup(-187867351);

            case BorderStyle2.Dashed:
                return StringPool.Lookup(-187868017);

            case BorderStyle2.Dotted:
                return StringPool.Lookup(-187868014);

            case BorderStyle2.Thick:
                return StringPool.Lookup(-187867571);

            case BorderStyle2.Double:
                return StringPool.Lookup(-187816304);

            case BorderStyle2.Hair:
                return StringPool.Lookup(-187936089);

            case BorderStyle2.MediumDashed:
                return StringPool.Lookup(-187967073);

            case BorderStyle2.DashDot:
                return StringPool.Lookup(-187973077);

            case BorderStyle2.MediumDashDot:
                return StringPool.Lookup(-187967062);

            case BorderStyle2.DashDotDot:
                return StringPool.Lookup(-187967013);

            case BorderStyle2.MediumDashDotDot:
                return StringPool.Lookup(-187967098);

            case BorderStyle2.SlantedDashDot:
                return StringPool.Lookup(-187967384);
        }
        // Only values outside the listed cases, such as an integer cast to BorderStyle2, get here.
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187967419));
    }

    /// <summary>
    /// Reverse of BorderStyleName over the same fourteen keys. Unlike ParseFillPattern, it has no
    /// default: null, an unhandled length or a failed comparison all end in FormulaException with
    /// InvalidData.
    /// </summary>
    internal static BorderStyle2 ParseBorderStyle(string a)
    {
        if (a != null)
        {
            int LENGTH = a.Length;
            switch (LENGTH)
            {
                case 4:
                    // Three four-character names are separated by first letter ('t', 'n', 'h').
                    // Any other first letter breaks out and throws.
                    switch (a[0])
                    {
                        case 't':
                            if (a == StringPool.Lookup(-187867528))
                            {
                                return BorderStyle2.Thin;
                            }
                            break;

                        case 'n':
                            if (a == StringPool.Lookup(-187703450))
                            {
                                return BorderStyle2.None;
                            }
                            break;

                        case 'h':
                            if (a == StringPool.Lookup(-187936089))
                            {
                                return BorderStyle2.Hair;
                            }
                            break;
                    }
                    break;

                case 5:
                    if (a == StringPool.Lookup(-187867571))
                    {
                        return BorderStyle2.Thick;
                    }
                    break;

                case 6:
                    // Six-character names are separated by index 2. For example, an input of
                    // length 6 with 's' at index 2 is compared only with key -187868017. A match
                    // returns Dashed; otherwise control falls through to the throw.
                    switch (a[2])
                    {
                        case 'd':
                            if (a == StringPool.Lookup(-187867351))
                            {
                                return BorderStyle2.Medium;
                            }
                            break;

                        case 's':
                            if (a == StringPool.Lookup(-187868017))
                            {
                                return BorderStyle2.Dashed;
                            }
                            break;

                        case 't':
                            if (a == StringPool.Lookup(-187868014))
                            {
                                return BorderStyle2.Dotted;
                            }
                            break;

                        case 'u':
                            if (a == StringPool.Lookup(-187816304))
                            {
                                return BorderStyle2.Double;
                            }
                            break;
                    }
                    break;

                case 7:
                    if (a == StringPool.Lookup(-187973077))
                    {
                        return BorderStyle2.DashDot;
                    }
                    break;

                case 10:
                    if (a == StringPool.Lookup(-187967013))
                    {
                        return BorderStyle2.DashDotDot;
                    }
                    break;

                case 12:
                {
                    // A first letter of 'm' tests the MediumDashed key and 's' tests the
                    // SlantedDashDot key. Other letters skip both and throw.
                    char c = a[0];
                    if (c != 'm')
                    {
                        if (c == 's' && a == StringPool.Lookup(-187967384))
                        {
                            return BorderStyle2.SlantedDashDot;
                        }
                    }
                    else if (a == StringPool.Lookup(-187967073))
                    {
                        return BorderStyle2.MediumDashed;
                    }
                    break;
                }
                case 13:
                    if (a == StringPool.Lookup(-187967062))
                    {
                        return BorderStyle2.MediumDashDot;
                    }
                    break;

                case 16:
                    if (a == StringPool.Lookup(-187967098))
                    {
                        return BorderStyle2.MediumDashDotDot;
                    }
                    break;
            }
        }
        // Null input also lands here, because the null check only guards the length switch.
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187967450));
    }

    /// <summary>
    /// Emits horizontal alignment names for eight Alignment8 values. Center, Justify and
    /// Distributed use the same keys as VerticalAlignmentName, so the same text serves both axes.
    /// Values such as Top or Bottom are not listed and throw.
    /// </summary>
    internal static string HorizontalAlignmentName(Alignment8 a)
    {
        switch (a)
        {
            case Alignment8.General:
                return StringPool.Lookup(-187867398);

            case Alignment8.Left:
                return StringPool.Lookup(-187748166);

            case Alignment8.Center:
                return StringPool.Lookup(-187710533);

            case Alignment8.Right:
                return StringPool.Lookup(-187748207);

            case Alignment8.Fill:
                return StringPool.Lookup(-187748302);

            case Alignment8.Justify:
                return StringPool.Lookup(-187773972);

            case Alignment8.CenterAcross:
                return StringPool.Lookup(-187967480);

            case Alignment8.Distributed:
                return StringPool.Lookup(-187867416);
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187967263));
    }

    /// <summary>
    /// Reverse of HorizontalAlignmentName using the same keys, so all eight values round-trip.
    /// Unlike the border parser, it never throws: null, unknown lengths and mismatches all yield
    /// General.
    /// </summary>
    internal static Alignment8 ParseHorizontalAlignment(string a)
    {
        if (a != null)
        {
            int LENGTH = a.Length;
            switch (LENGTH)
            {
                case 4:
                {
                    // Four-character inputs are routed by first letter: 'f' tests the Fill key and
                    // 'l' tests the Left key. Any other letter falls to the General default.
                    char c = a[0];
                    if (c != 'f')
                    {
                        if (c == 'l' && a == StringPool.Lookup(-187748166))
                        {
                            return Alignment8.Left;
                        }
                    }
                    else if (a == StringPool.Lookup(-187748302))
                    {
                        return Alignment8.Fill;
                    }
                    break;
                }
                case 5:
                    if (a == StringPool.Lookup(-187748207))
                    {
                        return Alignment8.Right;
                    }
                    break;

                case 6:
                    if (a == StringPool.Lookup(-187710533))
                    {
                        return Alignment8.Center;
                    }
                    break;

                case 7:
                {
                    // Seven-character inputs starting with 'g' test the General key and those
                    // starting with 'j' test the Justify key. A failed match still returns General
                    // through the default at the end.
                    char c = a[0];
                    if (c != 'g')
                    {
                        if (c == 'j' && a == StringPool.Lookup(-187773972))
                        {
                            return Alignment8.Justify;
                        }
                    }
                    else if (a == StringPool.Lookup(-187867398))
                    {
                        return Alignment8.General;
                    }
                    break;
                }
                case 11:
                    if (a == StringPool.Lookup(-187867416))
                    {
                        return Alignment8.Distributed;
                    }
                    break;

                case 16:
                    if (a == StringPool.Lookup(-187967480))
                    {
                        return Alignment8.CenterAcross;
                    }
                    break;
            }
        }
        // Shares its result with a successful General match, so an unrecognised name cannot be
        // told apart from General.
        return Alignment8.General;
    }

    /// <summary>
    /// Emits vertical alignment names for five Alignment8 values. Horizontal-only values such as
    /// Left, Fill or General leave the switch and throw.
    /// </summary>
    internal static string VerticalAlignmentName(Alignment8 a)
    {
        switch (a)
        {
            case Alignment8.Top:
                return StringPool.Lookup(-187748209);

            case Alignment8.Center:
                return StringPool.Lookup(-187710533);

            case Alignment8.Bottom:
                return StringPool.Lookup(-187747483);

            case Alignment8.Justify:
                return StringPool.Lookup(-187773972);

            case Alignment8.Distributed:
                return StringPool.Lookup(-187867416);
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187967276));
    }

    /// <summary>
    /// Applies a vertical alignment name to a format instead of returning a value. It tests the
    /// same five keys VerticalAlignmentName emits, so those names round-trip. When b is null or
    /// matches none of them, a is left unchanged and nothing is thrown. Note that a is only
    /// dereferenced once b matches.
    /// </summary>
    internal static void ApplyVerticalAlignment(CellFormat7 a, string b)
    {
        if (b == StringPool.Lookup(-187748209))
        {
            a.SetVerticalAlignment(Alignment8.Top);
        }
        else if (b == StringPool.Lookup(-187710533))
        {
            a.SetVerticalAlignment(Alignment8.Center);
        }
        else if (b == StringPool.Lookup(-187747483))
        {
            a.SetVerticalAlignment(Alignment8.Bottom);
        }
        else if (b == StringPool.Lookup(-187773972))
        {
            a.SetVerticalAlignment(Alignment8.Justify);
        }
        else if (b == StringPool.Lookup(-187867416))
        {
            a.SetVerticalAlignment(Alignment8.Distributed);
        }
    }

    /// <summary>
    /// Parses one of three reading-order names with an if chain and no length pre-filter. Null
    /// compares unequal to all three, so it throws like any other unknown text.
    /// </summary>
    internal static ReadingOrder ParseReadingOrder(string a)
    {
        if (a == StringPool.Lookup(-187956796))
        {
            return ReadingOrder.Context;
        }
        if (a == StringPool.Lookup(-187829966))
        {
            return ReadingOrder.LeftToRight;
        }
        if (a == StringPool.Lookup(-187956746))
        {
            return ReadingOrder.RightToLeft;
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187967303));
    }

    /// <summary>
    /// Parses the eleven underline names into UnderlineStyle2 and throws on null, an unhandled
    /// length or a mismatch. The keys match UnderlineStyleName exactly, so every value round-trips.
    /// </summary>
    internal static UnderlineStyle2 ParseUnderlineStyle(string a)
    {
        if (a != null)
        {
            int LENGTH = a.Length;
            switch (LENGTH)
            {
                case 2:
                    if (a == StringPool.Lookup(-187710546))
                    {
                        return UnderlineStyle2.On;
                    }
                    break;

                case 3:
                    if (a == StringPool.Lookup(-187710543))
                    {
                        return UnderlineStyle2.Off;
                    }
                    break;

                case 8:
                {
                    // Eight-character names are split on first letter: 'd' tests the Disabled key
                    // and 'h' tests the Hiragana key. Other letters skip both and throw.
                    char c = a[0];
                    if (c != 'd')
                    {
                        if (c == 'h' && a == StringPool.Lookup(-187966627))
                        {
                            return UnderlineStyle2.Hiragana;
                        }
                    }
                    else if (a == StringPool.Lookup(-187966644))
                    {
                        return UnderlineStyle2.Disabled;
                    }
                    break;
                }
                case 9:
                {
                    char c = a[0];
                    // Three nine-character names are distinguished by first letter ('f', 'h',
                    // 'n'). The letter only selects which key to compare against.
                    switch (c)
                    {
                        case 'f':
                            if (a == StringPool.Lookup(-187966612))
                            {
                                return UnderlineStyle2.FullAlpha;
                            }
                            break;

                        case 'h':
                            if (a == StringPool.Lookup(-187966596))
                            {
                                return UnderlineStyle2.HalfAlpha;
                            }
                            break;

                        case 'n':
                            if (a == StringPool.Lookup(-187998599))
                            {
                                return UnderlineStyle2.NoControl;
                            }
                            break;
                    }
                    break;
                }
                case 10:
                {
                    // Ten-character names come in a full/half pair told apart by first letter. 'f'
                    // tests the FullHangul key and 'h' tests the HalfHangul key.
                    char c = a[0];
                    if (c != 'f')
                    {
                        if (c == 'h' && a == StringPool.Lookup(-187966712))
                        {
                            return UnderlineStyle2.HalfHangul;
                        }
                    }
                    else if (a == StringPool.Lookup(-187966693))
                    {
                        return UnderlineStyle2.FullHangul;
                    }
                    break;
                }
                case 12:
                {
                    char c = a[0];
                    // Uses the same 'f'/'h' split as the ten-character case, here choosing between
                    // FullKatakana and HalfKatakana.
                    if (c != 'f')
                    {
                        if (c == 'h' && a == StringPool.Lookup(-187966657))
                        {
                            return UnderlineStyle2.HalfKatakana;
                        }
                    }
                    else if (a == StringPool.Lookup(-187966686))
                    {
                        return UnderlineStyle2.FullKatakana;
                    }
                    break;
                }
            }
        }
        // Reached for null input as well as for any unmatched name.
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187966486));
    }

    /// <summary>
    /// Inverse of ParseUnderlineStyle for all eleven values. An out-of-range value throws with its
    /// own error key, which is separate from the one the parser uses.
    /// </summary>
    internal static string UnderlineStyleName(UnderlineStyle2 a)
    {
        switch (a)
        {
            case UnderlineStyle2.Off:
                return StringPool.Lookup(-187710543);

            case UnderlineStyle2.On:
                return StringPool.Lookup(-187710546);

            case UnderlineStyle2.NoControl:
                return StringPool.Lookup(-187998599);

            case UnderlineStyle2.Disabled:
                return StringPool.Lookup(-187966644);

            case UnderlineStyle2.FullKatakana:
                return StringPool.Lookup(-187966686);

            case UnderlineStyle2.HalfKatakana:
                return StringPool.Lookup(-187966657);

            case UnderlineStyle2.FullAlpha:
                return StringPool.Lookup(-187966612);

            case UnderlineStyle2.HalfAlpha:
                return StringPool.Lookup(-187966596);

            case UnderlineStyle2.Hiragana:
                return StringPool.Lookup(-187966627);

            case UnderlineStyle2.HalfHangul:
                return StringPool.Lookup(-187966712);

            case UnderlineStyle2.FullHangul:
                return StringPool.Lookup(-187966693);
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187966511));
    }

    /// <summary>
    /// Emits one of three script-position names. Its error key differs from the one
    /// ParseScriptPosition throws with, so the exception text shows which direction failed.
    /// </summary>
    internal static string ScriptPositionName(Anchor a)
    {
        switch (a)
        {
            case Anchor.Baseline:
                return StringPool.Lookup(-187848668);

            case Anchor.Superscript:
                return StringPool.Lookup(-187958509);

            case Anchor.Subscript:
                return StringPool.Lookup(-187966549);
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187966535));
    }

    /// <summary>
    /// If-chain parser over the same three keys ScriptPositionName emits. Null and unknown text
    /// both throw.
    /// </summary>
    internal static Anchor ParseScriptPosition(string a)
    {
        if (a == StringPool.Lookup(-187848668))
        {
            return Anchor.Baseline;
        }
        if (a == StringPool.Lookup(-187958509))
        {
            return Anchor.Superscript;
        }
        if (a == StringPool.Lookup(-187966549))
        {
            return Anchor.Subscript;
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187966567));
    }

    /// <summary>
    /// Primary naming of the five CompoundBorder values; unlisted values throw. Only the ThickThin
    /// and ThinThick keys are shared with CompoundBorderFallbackName and checked by
    /// ParseCompoundBorder. The keys for Single, ThinThin and ThickBetweenThin appear only in this
    /// method.
    /// </summary>
    internal static string CompoundBorderName(CompoundBorder a)
    {
        switch (a)
        {
            case CompoundBorder.Single:
                return StringPool.Lookup(-187972710);

            case CompoundBorder.ThinThin:
                return StringPool.Lookup(-187972720);

            case CompoundBorder.ThickThin:
                return StringPool.Lookup(-187973012);

            case CompoundBorder.ThinThick:
                return StringPool.Lookup(-187972996);

            case CompoundBorder.ThickBetweenThin:
                return StringPool.Lookup(-187973044);
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187966906));
    }

    /// <summary>
    /// Alternative naming that never throws: any unlisted value returns the same key as Single. Its
    /// ThinThin and ThickBetweenThin keys are the ones ParseCompoundBorder checks, and Single's key
    /// falls to that parser's default, so every name emitted here reads back to the value that
    /// produced it.
    /// </summary>
    internal static string CompoundBorderFallbackName(CompoundBorder a)
    {
        switch (a)
        {
            case CompoundBorder.Single:
                return StringPool.Lookup(-187867513);

            case CompoundBorder.ThinThin:
                return StringPool.Lookup(-187966937);

            case CompoundBorder.ThickThin:
                return StringPool.Lookup(-187973012);

            case CompoundBorder.ThinThick:
                return StringPool.Lookup(-187972996);

            case CompoundBorder.ThickBetweenThin:
                return StringPool.Lookup(-187966924);
        }
        return StringPool.Lookup(-187867513);
    }

    /// <summary>
    /// Tests four keys in turn. Anything else, including null, the Single fallback key and the
    /// primary keys CompoundBorderName uses for Single, ThinThin and ThickBetweenThin, returns
    /// Single rather than throwing.
    /// </summary>
    internal static CompoundBorder ParseCompoundBorder(string a)
    {
        if (a == StringPool.Lookup(-187966937))
        {
            return CompoundBorder.ThinThin;
        }
        if (a == StringPool.Lookup(-187973012))
        {
            return CompoundBorder.ThickThin;
        }
        if (a == StringPool.Lookup(-187972996))
        {
            return CompoundBorder.ThinThick;
        }
        if (a == StringPool.Lookup(-187966924))
        {
            return CompoundBorder.ThickBetweenThin;
        }
        return CompoundBorder.Single;
    }

    /// <summary>
    /// Emits names for the eight DashStyle2 values. ParseLineDashStyle checks the same keys, so
    /// these names round-trip when the pooled text is lower case. Unlisted values throw.
    /// </summary>
    internal static string LineDashStyleName(DashStyle2 a)
    {
        switch (a)
        {
            case DashStyle2.Solid:
                return StringPool.Lookup(-187748145);

            case DashStyle2.RoundDot:
                return StringPool.Lookup(-187892799);

            case DashStyle2.SquareDot:
                return StringPool.Lookup(-187966963);

            case DashStyle2.Dash:
                return StringPool.Lookup(-187931092);

            case DashStyle2.DashDot:
                return StringPool.Lookup(-187966947);

            case DashStyle2.DashLongDash:
                return StringPool.Lookup(-187966749);

            case DashStyle2.DashLongDashDot:
                return StringPool.Lookup(-187966736);

            case DashStyle2.DashDotDot:
                return StringPool.Lookup(-187966782);
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187972887));
    }

    /// <summary>
    /// Parses a dash-style name case-insensitively by lowercasing the input first. It never throws:
    /// null, unhandled lengths and mismatches all fall back to Solid.
    /// </summary>
    internal static DashStyle2 ParseLineDashStyle(string a)
    {
        if (a == null)
        {
            return DashStyle2.Solid;
        }
        // ToLower uses the current culture. Because matching happens after lowercasing, a pooled
        // key can only match if its own text is already lower case.
        string str = a.ToLower();
        if (str != null)
        {
            int LENGTH = str.Length;
            // Each length maps to exactly one candidate key. For example, a lowercased input of
            // length 14 is compared only with key -187966782, giving DashDotDot on equality and
            // Solid otherwise.
            switch (LENGTH)
            {
                case 3:
                    if (str == StringPool.Lookup(-187892799))
                    {
                        return DashStyle2.RoundDot;
                    }
                    break;

                case 4:
                    if (str == StringPool.Lookup(-187931092))
                    {
                        return DashStyle2.Dash;
                    }
                    break;

                case 5:
                    if (str == StringPool.Lookup(-187748145))
                    {
                        return DashStyle2.Solid;
                    }
                    break;

                case 7:
                    if (str == StringPool.Lookup(-187966947))
                    {
                        return DashStyle2.DashDot;
                    }
                    break;

                case 8:
                    if (str == StringPool.Lookup(-187966749))
                    {
                        return DashStyle2.DashLongDash;
                    }
                    break;

                case 9:
                    if (str == StringPool.Lookup(-187966963))
                    {
                        return DashStyle2.SquareDot;
                    }
                    break;

                case 11:
                    if (str == StringPool.Lookup(-187966736))
                    {
                        return DashStyle2.DashLongDashDot;
                    }
                    break;

                case 14:
                    if (str == StringPool.Lookup(-187966782))
                    {
                        return DashStyle2.DashDotDot;
                    }
                    break;
            }
        }
        // Also the result for an explicit Solid match, so unknown text is indistinguishable from
        // Solid.
        return DashStyle2.Solid;
    }

    /// <summary>
    /// Names DiagonalDirection values with pooled keys. Plus emits the same key as None
    /// (-187705481), and ParseObjectPlacement maps that key to None, so Plus is read back as None.
    /// </summary>
    internal static string ObjectPlacementName(DiagonalDirection a)
    {
        switch (a)
        {
            case DiagonalDirection.Arrow:
                return StringPool.Lookup(-187720321);

            case DiagonalDirection.Diamond:
                return StringPool.Lookup(-187720377);

            case DiagonalDirection.None:
                return StringPool.Lookup(-187705481);

            case DiagonalDirection.Over:
                return StringPool.Lookup(-187821361);

            case DiagonalDirection.Plus:
                return StringPool.Lookup(-187705481);

            case DiagonalDirection.Square:
                return StringPool.Lookup(-187705489);

            // Under and X have no name here and throw the same exception as unlisted values.
            case DiagonalDirection.Under:
            case DiagonalDirection.X:
                throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187966759));
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187966759));
    }

    /// <summary>
    /// Accepts the five keys ObjectPlacementName can emit and throws for null or any other text.
    /// </summary>
    internal static DiagonalDirection ParseObjectPlacement(string a)
    {
        if (a == StringPool.Lookup(-187705481))
        {
            return DiagonalDirection.None;
        }
        if (a == StringPool.Lookup(-187720321))
        {
            return DiagonalDirection.Arrow;
        }
        if (a == StringPool.Lookup(-187705489))
        {
            return DiagonalDirection.Square;
        }
        if (a == StringPool.Lookup(-187720377))
        {
            return DiagonalDirection.Diamond;
        }
        if (a == StringPool.Lookup(-187821361))
        {
            return DiagonalDirection.Over;
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187966844));
    }

    /// <summary>
    /// Emits a name for each of the four ProtectionMode values. None uses the shared key
    /// -187703450, the same pooled text BorderStyleName uses for its None.
    /// </summary>
    internal static string ProtectionModeName(ProtectionMode a)
    {
        switch (a)
        {
            case ProtectionMode.Accounting:
                return StringPool.Lookup(-187925586);

            case ProtectionMode.DoubleAccounting:
                return StringPool.Lookup(-187799993);

            case ProtectionMode.None:
                return StringPool.Lookup(-187703450);

            case ProtectionMode.Single:
                return StringPool.Lookup(-187966104);
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187966094));
    }

    /// <summary>
    /// Inverse of ProtectionModeName over the same four keys, so each value round-trips. Null and
    /// unknown text throw.
    /// </summary>
    internal static ProtectionMode ParseProtectionMode(string a)
    {
        if (a == StringPool.Lookup(-187925586))
        {
            return ProtectionMode.Accounting;
        }
        if (a == StringPool.Lookup(-187799993))
        {
            return ProtectionMode.DoubleAccounting;
        }
        if (a == StringPool.Lookup(-187703450))
        {
            return ProtectionMode.None;
        }
        if (a == StringPool.Lookup(-187966104))
        {
            return ProtectionMode.Single;
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187966125));
    }

    /// <summary>
    /// Emits a name for each of the four PrintOrientation values, reusing the shared None key for
    /// None. Unlisted values throw.
    /// </summary>
    internal static string PrintOrientationName(PrintOrientation a)
    {
        switch (a)
        {
            case PrintOrientation.Solid:
                return StringPool.Lookup(-187933935);

            case PrintOrientation.Latin:
                return StringPool.Lookup(-187933744);

            case PrintOrientation.East:
                return StringPool.Lookup(-187966151);

            case PrintOrientation.None:
                return StringPool.Lookup(-187703450);
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187966196));
    }

    /// <summary>
    /// If-chain inverse of PrintOrientationName. Since the None key is shared across enums, the
    /// same text parses to PrintOrientation.None here and to ProtectionMode.None in
    /// ParseProtectionMode.
    /// </summary>
    internal static PrintOrientation ParsePrintOrientation(string a)
    {
        if (a == StringPool.Lookup(-187933935))
        {
            return PrintOrientation.Solid;
        }
        if (a == StringPool.Lookup(-187933744))
        {
            return PrintOrientation.Latin;
        }
        if (a == StringPool.Lookup(-187966151))
        {
            return PrintOrientation.East;
        }
        if (a == StringPool.Lookup(-187703450))
        {
            return PrintOrientation.None;
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187965964));
    }

    /// <summary>
    /// Emits names for three ValueKind5 values; any other value throws FormulaException with
    /// InvalidData.
    /// </summary>
    internal static string ValueKindName(ValueKind5 a)
    {
        switch (a)
        {
            case ValueKind5.Automatic:
                return StringPool.Lookup(-187966043);

            case ValueKind5.Manual:
                return StringPool.Lookup(-187711328);

            case ValueKind5.Custom:
                return StringPool.Lookup(-187711318);
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187966038));
    }
}
