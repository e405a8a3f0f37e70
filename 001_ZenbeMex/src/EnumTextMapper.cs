/*
 * Converts text attribute values to and from the program's enums, a control char and a colour
 * value, with one static Parse and one Format method for each kind. Each pair reads its strings
 * from StringTable2.Lookup by integer key, and a Format method writes the same keys its Parse
 * partner tests. Parse methods run an if-chain of ordinal, case-sensitive comparisons and return a
 * fallback member when nothing matches, while Format methods switch on the value. Several kinds
 * accept two spellings on input, and an isStrict flag picks which one is written. No state is
 * shared, so the calls may come in any order.
 */
using ZenbeMex;

/// <summary>
/// Every member is static and holds no state, so callers never need an instance to convert a value.
/// </summary>
internal sealed class EnumTextMapper
{
    /// <summary>
    /// Sets nothing, so an instance adds no behaviour beyond the static methods.
    /// </summary>
    public EnumTextMapper()
    {
    }

    /// <summary>
    /// Tests the input against each key in turn and returns the first match, so if two keys ever
    /// looked up the same text, the earlier branch would win. Input that matches no key returns
    /// EmphasisMark.None.
    /// </summary>
    internal static EmphasisMark ParseEmphasisMark(string rawValue)
    {
        if (rawValue == StringTable2.Lookup(-2076799154))
            return EmphasisMark.OverWhiteCircle;
        if (rawValue == StringTable2.Lookup(-2076887633))
            return EmphasisMark.OverComma;
        if (rawValue == StringTable2.Lookup(-2076894723))
            return EmphasisMark.OverSolidCircle;
        // UnderSolidCircle is the only member here with two accepted spellings. FormatEmphasisMark
        // writes the first of them when isStrict is true and the second otherwise.
        if (rawValue == StringTable2.Lookup(-2077012266) || rawValue == StringTable2.Lookup(-2077012281))
            return EmphasisMark.UnderSolidCircle;
        return EmphasisMark.None;
    }

    /// <summary>
    /// Built on the same four keys as ParseEmphasisMark. None, and any value outside the switch,
    /// returns string.Empty instead of a looked-up key.
    /// </summary>
    internal static string FormatEmphasisMark(EmphasisMark value, bool isStrict)
    {
        switch (value)
        {
            case EmphasisMark.OverWhiteCircle:
                return StringTable2.Lookup(-2076799154);
            case EmphasisMark.OverComma:
                return StringTable2.Lookup(-2076887633);
            case EmphasisMark.OverSolidCircle:
                return StringTable2.Lookup(-2076894723);
            case EmphasisMark.UnderSolidCircle:
                // isStrict true writes key -2077012266 and false writes -2077012281. These are the
                // two keys ParseEmphasisMark accepts, so either output reads back as
                // UnderSolidCircle.
                return isStrict ? StringTable2.Lookup(-2077012266) : StringTable2.Lookup(-2077012281);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Uses the same first-match scheme with four single keys. Unmatched input returns
    /// SpacingKind.Unknown, which FormatSpacingKind turns into string.Empty.
    /// </summary>
    internal static SpacingKind ParseSpacingKind(string rawValue)
    {
        if (rawValue == StringTable2.Lookup(-2076720570))
            return SpacingKind.NoSpacingSame;
        if (rawValue == StringTable2.Lookup(-2076790293))
            return SpacingKind.Regular;
        if (rawValue == StringTable2.Lookup(-2076720526))
            return SpacingKind.NoSpacingExact;
        if (rawValue == StringTable2.Lookup(-2077012233))
            return SpacingKind.Uniform;
        return SpacingKind.Unknown;
    }

    /// <summary>
    /// Each member has exactly one key, so this method takes no isStrict flag. Unknown and unlisted
    /// values yield string.Empty.
    /// </summary>
    internal static string FormatSpacingKind(SpacingKind value)
    {
        switch (value)
        {
            case SpacingKind.NoSpacingSame:
                return StringTable2.Lookup(-2076720570);
            case SpacingKind.Regular:
                return StringTable2.Lookup(-2076790293);
            case SpacingKind.NoSpacingExact:
                return StringTable2.Lookup(-2076720526);
            case SpacingKind.Uniform:
                return StringTable2.Lookup(-2077012233);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Maps eight keys to the eight named FontSlot2 members, one key each, and anything else to
    /// FontSlot2.Unknown.
    /// </summary>
    internal static FontSlot2 ParseStyleFlags(string rawValue)
    {
        if (rawValue == StringTable2.Lookup(-2077012253))
            return FontSlot2.CjkAllTradChar;
        if (rawValue == StringTable2.Lookup(-2077015769))
            return FontSlot2.CjkFirstTradChar;
        if (rawValue == StringTable2.Lookup(-2077015737))
            return FontSlot2.CjkFirstTradLine;
        if (rawValue == StringTable2.Lookup(-2077015790))
            return FontSlot2.CjkAllTradLine;
        if (rawValue == StringTable2.Lookup(-2077015807))
            return FontSlot2.NeitherAllTradChar;
        if (rawValue == StringTable2.Lookup(-2077015721))
            return FontSlot2.NeitherFirstTradChar;
        if (rawValue == StringTable2.Lookup(-2077015701))
            return FontSlot2.NeitherFirstTradLine;
        if (rawValue == StringTable2.Lookup(-2077015760))
            return FontSlot2.NeitherAllTradLine;
        return FontSlot2.Unknown;
    }

    /// <summary>
    /// Each named case returns the key its branch in ParseStyleFlags tests. FontSlot2.Unknown, or
    /// any other value, yields string.Empty.
    /// </summary>
    internal static string FormatStyleFlags(FontSlot2 val)
    {
        switch (val)
        {
            case FontSlot2.CjkAllTradChar:
                return StringTable2.Lookup(-2077012253);
            case FontSlot2.CjkFirstTradChar:
                return StringTable2.Lookup(-2077015769);
            case FontSlot2.CjkFirstTradLine:
                return StringTable2.Lookup(-2077015737);
            case FontSlot2.CjkAllTradLine:
                return StringTable2.Lookup(-2077015790);
            case FontSlot2.NeitherAllTradChar:
                return StringTable2.Lookup(-2077015807);
            case FontSlot2.NeitherFirstTradChar:
                return StringTable2.Lookup(-2077015721);
            case FontSlot2.NeitherFirstTradLine:
                return StringTable2.Lookup(-2077015701);
            case FontSlot2.NeitherAllTradLine:
                return StringTable2.Lookup(-2077015760);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// FarEast accepts two keys and ComplexScript one. Key -2076997250, which FormatScriptType
    /// writes for Other, is not tested here, so ScriptKind.Other is reached only through the
    /// fallback.
    /// </summary>
    internal static ScriptKind ParseScriptType(string rawValue)
    {
        if (rawValue == StringTable2.Lookup(-2077015649) || rawValue == StringTable2.Lookup(-2077015672))
            return ScriptKind.FarEast;
        if (rawValue == StringTable2.Lookup(-2076874028))
            return ScriptKind.ComplexScript;
        return ScriptKind.Other;
    }

    /// <summary>
    /// Unlike most Format methods in this class, the default branch returns a looked-up key
    /// (-2076997250) instead of string.Empty. ScriptKind.Other and any unlisted value therefore
    /// still produce text.
    /// </summary>
    internal static string FormatScriptType(ScriptKind value, bool isStrict)
    {
        switch (value)
        {
            case ScriptKind.FarEast:
                {
                    // Strict output uses -2077015649, the first key ParseScriptType checks for
                    // FarEast, and non-strict output uses -2077015672.
                    return isStrict ? StringTable2.Lookup(-2077015649) : StringTable2.Lookup(-2077015672);
                }

            case ScriptKind.ComplexScript:
                {
                    return StringTable2.Lookup(-2076874028);
                }

            default:
                return StringTable2.Lookup(-2076997250);
        }
    }

    /// <summary>
    /// Key -2076936680 and the fallback both give BorderSides.None, so after parsing an explicit
    /// None cannot be told apart from unrecognised text. Keys -2076939395 and -2076799633 also
    /// serve ParseAlignmentKind as Outset and Inset, so the same text yields different members
    /// depending on which method the caller picks.
    /// </summary>
    internal static BorderSides ParseBorderSides(string rawValue)
    {
        if (rawValue == StringTable2.Lookup(-2076936680))
            return BorderSides.None;
        if (rawValue == StringTable2.Lookup(-2076939395))
            return BorderSides.Left;
        if (rawValue == StringTable2.Lookup(-2076799633))
            return BorderSides.Right;
        if (rawValue == StringTable2.Lookup(-2076936327))
            return BorderSides.All;
        return BorderSides.None;
    }

    /// <summary>
    /// Each of the four named members, None included, has a key. Only values outside them give
    /// string.Empty.
    /// </summary>
    internal static string FormatBorderSides(BorderSides value)
    {
        switch (value)
        {
            case BorderSides.None:
                return StringTable2.Lookup(-2076936680);
            case BorderSides.Left:
                return StringTable2.Lookup(-2076939395);
            case BorderSides.Right:
                return StringTable2.Lookup(-2076799633);
            case BorderSides.All:
                return StringTable2.Lookup(-2076936327);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Returns a control character, not an enum: form feed (\f), U+000E, or vertical tab (\v), and
    /// the vertical tab is reachable from two keys. Unmatched text returns a space, which
    /// FormatBreakChar does not list and so formats as string.Empty.
    /// </summary>
    internal static char ParseBreakChar(string rawValue)
    {
        if (rawValue == StringTable2.Lookup(-2076800281))
            return '\f';
        if (rawValue == StringTable2.Lookup(-2076799657))
            return '\u000E';
        if (rawValue == StringTable2.Lookup(-2077015622) || rawValue == StringTable2.Lookup(-2077015633))
            return '\v';
        return ' ';
    }

    /// <summary>
    /// Only the three characters ParseBreakChar can produce have output. Any other char, such as
    /// the space fallback, yields string.Empty.
    /// </summary>
    internal static string FormatBreakChar(char value, bool isStrict)
    {
        switch (value)
        {
            case '\f':
                return StringTable2.Lookup(-2076800281);
            case '\u000E':
                return StringTable2.Lookup(-2076799657);
            case '\v':
                // Strict output uses -2077015622 and non-strict output uses -2077015633, the same
                // order ParseBreakChar tests them in.
                return isStrict ? StringTable2.Lookup(-2077015622) : StringTable2.Lookup(-2077015633);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Three of the six effects (MarchingBlackAnts, MarchingRedAnts, BlinkingBackground) accept two
    /// keys each. Unmatched text returns TextEffect.None. Key -2076936680, which FormatTextEffect
    /// writes for None, is not tested here, so None comes back only through the fallback.
    /// </summary>
    internal static TextEffect ParseTextEffect(string rawValue)
    {
        if (rawValue == StringTable2.Lookup(-2077016055) || rawValue == StringTable2.Lookup(-2077016039))
            return TextEffect.MarchingBlackAnts;
        if (rawValue == StringTable2.Lookup(-2077016008) || rawValue == StringTable2.Lookup(-2077015978))
            return TextEffect.MarchingRedAnts;
        if (rawValue == StringTable2.Lookup(-2077015570))
            return TextEffect.LasVegasLights;
        if (rawValue == StringTable2.Lookup(-2077015611) || rawValue == StringTable2.Lookup(-2077015597))
            return TextEffect.BlinkingBackground;
        if (rawValue == StringTable2.Lookup(-2077016022))
            return TextEffect.Shimmer;
        if (rawValue == StringTable2.Lookup(-2077016028))
            return TextEffect.SparkleText;
        return TextEffect.None;
    }

    /// <summary>
    /// The strict choice does not follow the order of keys in ParseTextEffect. MarchingBlackAnts
    /// and BlinkingBackground write the second key tested there, while MarchingRedAnts writes the
    /// first. A new spelling must be added to both methods together.
    /// </summary>
    internal static string FormatTextEffect(TextEffect value, bool isStrict)
    {
        switch (value)
        {
            case TextEffect.MarchingBlackAnts:
                return isStrict ? StringTable2.Lookup(-2077016039) : StringTable2.Lookup(-2077016055);
            case TextEffect.SparkleText:
                return StringTable2.Lookup(-2077016028);
            case TextEffect.Shimmer:
                return StringTable2.Lookup(-2077016022);
            case TextEffect.MarchingRedAnts:
                return isStrict ? StringTable2.Lookup(-2077016008) : StringTable2.Lookup(-2077015978);
            case TextEffect.LasVegasLights:
                return StringTable2.Lookup(-2077015570);
            case TextEffect.BlinkingBackground:
                return isStrict ? StringTable2.Lookup(-2077015597) : StringTable2.Lookup(-2077015611);
            default:
                // None and unlisted effects write key -2076936680, the same key used for
                // BorderSides.None and for the None output of the underline, highlight and
                // revision formatters.
                return StringTable2.Lookup(-2076936680);
        }
    }

    /// <summary>
    /// Runs seventeen first-match tests, ten of them with two accepted keys. Key -2076936680, which
    /// FormatUnderline writes for Underline.None, is not tested, so None is reached only through
    /// the fallback.
    /// </summary>
    internal static Underline ParseUnderline(string rawValue)
    {
        if (rawValue == StringTable2.Lookup(-2076997559))
            return Underline.Single;
        if (rawValue == StringTable2.Lookup(-2076799446))
            return Underline.Words;
        if (rawValue == StringTable2.Lookup(-2076907319))
            return Underline.Double;
        if (rawValue == StringTable2.Lookup(-2076997564))
            return Underline.Thick;
        if (rawValue == StringTable2.Lookup(-2076799406))
            return Underline.Dotted;
        if (rawValue == StringTable2.Lookup(-2077015993) || rawValue == StringTable2.Lookup(-2076799411))
            return Underline.DottedHeavy;
        if (rawValue == StringTable2.Lookup(-2076799891))
            return Underline.Dash;
        if (rawValue == StringTable2.Lookup(-2077015948) || rawValue == StringTable2.Lookup(-2077015885))
            return Underline.DashHeavy;
        if (rawValue == StringTable2.Lookup(-2077015849) || rawValue == StringTable2.Lookup(-2076799389))
            return Underline.DashLong;
        if (rawValue == StringTable2.Lookup(-2076799332) || rawValue == StringTable2.Lookup(-2077015824))
            return Underline.DashLongHeavy;
        if (rawValue == StringTable2.Lookup(-2077015865) || rawValue == StringTable2.Lookup(-2076799360))
            return Underline.DotDash;
        if (rawValue == StringTable2.Lookup(-2077015284) || rawValue == StringTable2.Lookup(-2077015911))
            return Underline.DotDashHeavy;
        if (rawValue == StringTable2.Lookup(-2077015922) || rawValue == StringTable2.Lookup(-2076799321))
            return Underline.DotDotDash;
        if (rawValue == StringTable2.Lookup(-2077015211) || rawValue == StringTable2.Lookup(-2077015270))
            return Underline.DotDotDashHeavy;
        if (rawValue == StringTable2.Lookup(-2076795097))
            return Underline.Wavy;
        if (rawValue == StringTable2.Lookup(-2076799243) || rawValue == StringTable2.Lookup(-2077015241))
            return Underline.WavyHeavy;
        if (rawValue == StringTable2.Lookup(-2077015903) || rawValue == StringTable2.Lookup(-2077015258))
            return Underline.WavyDouble;
        return Underline.None;
    }

    /// <summary>
    /// For the ten two-spelling styles, the strict key is usually the second one ParseUnderline
    /// tests, but DashLongHeavy and WavyHeavy take the first. Check each pair rather than assume an
    /// order. For example, DottedHeavy writes -2076799411 when isStrict is true and -2077015993
    /// when it is false, and both parse back to DottedHeavy.
    /// </summary>
    internal static string FormatUnderline(Underline value, bool isStrict)
    {
        switch (value)
        {
            case Underline.None:
                return StringTable2.Lookup(-2076936680);
            case Underline.Single:
                return StringTable2.Lookup(-2076997559);
            case Underline.Words:
                return StringTable2.Lookup(-2076799446);
            case Underline.Double:
                return StringTable2.Lookup(-2076907319);
            case Underline.Thick:
                return StringTable2.Lookup(-2076997564);
            case Underline.Dotted:
                return StringTable2.Lookup(-2076799406);
            case Underline.DottedHeavy:
                return isStrict ? StringTable2.Lookup(-2076799411) : StringTable2.Lookup(-2077015993);
            case Underline.Dash:
                return StringTable2.Lookup(-2076799891);
            case Underline.DashHeavy:
                return isStrict ? StringTable2.Lookup(-2077015885) : StringTable2.Lookup(-2077015948);
            case Underline.DashLong:
                return isStrict ? StringTable2.Lookup(-2076799389) : StringTable2.Lookup(-2077015849);
            case Underline.DashLongHeavy:
                return isStrict ? StringTable2.Lookup(-2076799332) : StringTable2.Lookup(-2077015824);
            case Underline.DotDash:
                return isStrict ? StringTable2.Lookup(-2076799360) : StringTable2.Lookup(-2077015865);
            case Underline.DotDashHeavy:
                return isStrict ? StringTable2.Lookup(-2077015911) : StringTable2.Lookup(-2077015284);
            case Underline.DotDotDash:
                return isStrict ? StringTable2.Lookup(-2076799321) : StringTable2.Lookup(-2077015922);
            case Underline.DotDotDashHeavy:
                return isStrict ? StringTable2.Lookup(-2077015270) : StringTable2.Lookup(-2077015211);
            case Underline.Wavy:
                return StringTable2.Lookup(-2076795097);
            case Underline.WavyHeavy:
                return isStrict ? StringTable2.Lookup(-2076799243) : StringTable2.Lookup(-2077015241);
            case Underline.WavyDouble:
                return isStrict ? StringTable2.Lookup(-2077015258) : StringTable2.Lookup(-2077015903);
            default:
                // Unlisted values get the same text as Underline.None.
                return StringTable2.Lookup(-2076936680);
        }
    }

    /// <summary>
    /// First resolves the text to a HighlightColorCode, then ColorPalette.FromIndexedColor turns
    /// that code into the ColorValue2 the caller receives. The code starts as None, so unmatched
    /// input keeps None, and the explicit None test only repeats that starting value. Eight
    /// colours, from Blue to Gray, accept two keys each.
    /// </summary>
    internal static ColorValue2 ParseHighlightColor(string rawValue)
    {
        HighlightColorCode code = HighlightColorCode.None;
        if (rawValue == StringTable2.Lookup(-2076936680))
            code = HighlightColorCode.None;
        else if (rawValue == StringTable2.Lookup(-2076885174))
            code = HighlightColorCode.Black;
        else if (rawValue == StringTable2.Lookup(-2076885131))
            code = HighlightColorCode.DarkBlue;
        else if (rawValue == StringTable2.Lookup(-2076899806))
            code = HighlightColorCode.DarkCyan;
        else if (rawValue == StringTable2.Lookup(-2076900610))
            code = HighlightColorCode.DarkMagenta;
        else if (rawValue == StringTable2.Lookup(-2076886215))
            code = HighlightColorCode.DarkRed;
        else if (rawValue == StringTable2.Lookup(-2076900827))
            code = HighlightColorCode.DarkYellow;
        else if (rawValue == StringTable2.Lookup(-2076885536))
            code = HighlightColorCode.Default;
        else if (rawValue == StringTable2.Lookup(-2077015187) || rawValue == StringTable2.Lookup(-2076900629))
            code = HighlightColorCode.Blue;
        else if (rawValue == StringTable2.Lookup(-2077015139) || rawValue == StringTable2.Lookup(-2076900636))
            code = HighlightColorCode.Cyan;
        else if (rawValue == StringTable2.Lookup(-2077015107) || rawValue == StringTable2.Lookup(-2076900054))
            code = HighlightColorCode.Green;
        else if (rawValue == StringTable2.Lookup(-2077015056) || rawValue == StringTable2.Lookup(-2076899973))
            code = HighlightColorCode.Magenta;
        else if (rawValue == StringTable2.Lookup(-2077015172) || rawValue == StringTable2.Lookup(-2076899918))
            code = HighlightColorCode.Red;
        else if (rawValue == StringTable2.Lookup(-2077015124) || rawValue == StringTable2.Lookup(-2077015102))
            code = HighlightColorCode.White;
        else if (rawValue == StringTable2.Lookup(-2077015155) || rawValue == StringTable2.Lookup(-2076900039))
            code = HighlightColorCode.Yellow;
        else if (rawValue == StringTable2.Lookup(-2077015085) || rawValue == StringTable2.Lookup(-2076886691))
            code = HighlightColorCode.Gray;
        else if (rawValue == StringTable2.Lookup(-2076900858))
            code = HighlightColorCode.Auto;
        // Matched and unmatched text both reach this single conversion, so the palette mapping
        // applies to every result.
        return ColorPalette.FromIndexedColor(code);
    }

    /// <summary>
    /// Reduces the colour to a HighlightColorCode with ColorPalette.ToIndexedColor before switching
    /// on it. A colour that reduces to a code outside the switch writes the None key. A value
    /// survives a parse-then-format cycle only if ToIndexedColor returns the code FromIndexedColor
    /// was given.
    /// </summary>
    internal static string FormatHighlightColor(ColorValue2 value, bool isStrict)
    {
        switch (ColorPalette.ToIndexedColor(value))
        {
            case HighlightColorCode.None:
                return StringTable2.Lookup(-2076936680);
            case HighlightColorCode.Black:
                return StringTable2.Lookup(-2076885174);
            case HighlightColorCode.DarkBlue:
                return StringTable2.Lookup(-2076885131);
            case HighlightColorCode.DarkCyan:
                return StringTable2.Lookup(-2076899806);
            case HighlightColorCode.DarkMagenta:
                return StringTable2.Lookup(-2076900610);
            case HighlightColorCode.DarkRed:
                return StringTable2.Lookup(-2076886215);
            case HighlightColorCode.DarkYellow:
                return StringTable2.Lookup(-2076900827);
            case HighlightColorCode.Default:
                return StringTable2.Lookup(-2076885536);
            case HighlightColorCode.Blue:
                // For seven of the eight two-key colours, the strict text is the second key
                // ParseHighlightColor tests. White, below, is the exception.
                return isStrict ? StringTable2.Lookup(-2076900629) : StringTable2.Lookup(-2077015187);
            case HighlightColorCode.Cyan:
                return isStrict ? StringTable2.Lookup(-2076900636) : StringTable2.Lookup(-2077015139);
            case HighlightColorCode.Green:
                return isStrict ? StringTable2.Lookup(-2076900054) : StringTable2.Lookup(-2077015107);
            case HighlightColorCode.Magenta:
                return isStrict ? StringTable2.Lookup(-2076899973) : StringTable2.Lookup(-2077015056);
            case HighlightColorCode.Red:
                return isStrict ? StringTable2.Lookup(-2076899918) : StringTable2.Lookup(-2077015172);
            case HighlightColorCode.White:
                // White reverses the pattern: strict output writes -2077015124, the first key
                // tested for White, and non-strict output writes -2077015102.
                return isStrict ? StringTable2.Lookup(-2077015124) : StringTable2.Lookup(-2077015102);
            case HighlightColorCode.Yellow:
                return isStrict ? StringTable2.Lookup(-2076900039) : StringTable2.Lookup(-2077015155);
            case HighlightColorCode.Gray:
                return isStrict ? StringTable2.Lookup(-2076886691) : StringTable2.Lookup(-2077015085);
            case HighlightColorCode.Auto:
                return StringTable2.Lookup(-2076900858);
            default:
                return StringTable2.Lookup(-2076936680);
        }
    }

    /// <summary>
    /// Unmatched text defaults to FontEmphasis.Baseline, the same result as the Baseline key, so a
    /// caller cannot tell an unknown value from an explicit baseline.
    /// </summary>
    internal static FontEmphasis ParseScriptPosition(string rawValue)
    {
        if (rawValue == StringTable2.Lookup(-2077015067))
            return FontEmphasis.Baseline;
        if (rawValue == StringTable2.Lookup(-2077015530))
            return FontEmphasis.Superscript;
        if (rawValue == StringTable2.Lookup(-2077015548))
            return FontEmphasis.Subscript;
        return FontEmphasis.Baseline;
    }

    /// <summary>
    /// Baseline has its own case and is also the default, so unlisted values write the Baseline
    /// key, mirroring the fallback in ParseScriptPosition.
    /// </summary>
    internal static string FormatScriptPosition(FontEmphasis value)
    {
        switch (value)
        {
            case FontEmphasis.Superscript:
                return StringTable2.Lookup(-2077015530);
            case FontEmphasis.Baseline:
                return StringTable2.Lookup(-2077015067);
            case FontEmphasis.Subscript:
                return StringTable2.Lookup(-2077015548);
            default:
                return StringTable2.Lookup(-2077015067);
        }
    }

    /// <summary>
    /// Seven keys map to seven members. Both -2076936680 and unmatched text return
    /// RevisionKind2.None.
    /// </summary>
    internal static RevisionKind2 ParseRevisionType(string rawValue)
    {
        if (rawValue == StringTable2.Lookup(-2076936680))
            return RevisionKind2.None;
        if (rawValue == StringTable2.Lookup(-2076939930))
            return RevisionKind2.Normal;
        if (rawValue == StringTable2.Lookup(-2077015500))
            return RevisionKind2.AddBefore;
        if (rawValue == StringTable2.Lookup(-2077015461))
            return RevisionKind2.ChangeBefore;
        if (rawValue == StringTable2.Lookup(-2077015473))
            return RevisionKind2.DeleteBefore;
        if (rawValue == StringTable2.Lookup(-2077015437))
            return RevisionKind2.ChangeAfter;
        if (rawValue == StringTable2.Lookup(-2077015456))
            return RevisionKind2.DeleteAndChange;
        return RevisionKind2.None;
    }

    /// <summary>
    /// Each member writes its own key, and unlisted values write the None key, so this method
    /// returns a looked-up key for every value and never the literal string.Empty.
    /// </summary>
    internal static string FormatRevisionType(RevisionKind2 value)
    {
        switch (value)
        {
            case RevisionKind2.None:
                return StringTable2.Lookup(-2076936680);
            case RevisionKind2.Normal:
                return StringTable2.Lookup(-2076939930);
            case RevisionKind2.AddBefore:
                return StringTable2.Lookup(-2077015500);
            case RevisionKind2.ChangeBefore:
                return StringTable2.Lookup(-2077015461);
            case RevisionKind2.DeleteBefore:
                return StringTable2.Lookup(-2077015473);
            case RevisionKind2.ChangeAfter:
                return StringTable2.Lookup(-2077015437);
            case RevisionKind2.DeleteAndChange:
                return StringTable2.Lookup(-2077015456);
            default:
                return StringTable2.Lookup(-2076936680);
        }
    }

    /// <summary>
    /// Shares keys -2076939395 and -2076799633 with ParseBorderSides, where they mean Left and
    /// Right, and here mean Outset and Inset. Unmatched text returns AlignmentKind.Auto, the same
    /// result as the Auto key.
    /// </summary>
    internal static AlignmentKind ParseAlignmentKind(string rawValue)
    {
        if (rawValue == StringTable2.Lookup(-2076873741))
            return AlignmentKind.Auto;
        if (rawValue == StringTable2.Lookup(-2077015416))
            return AlignmentKind.Double;
        if (rawValue == StringTable2.Lookup(-2077015375))
            return AlignmentKind.Triple;
        if (rawValue == StringTable2.Lookup(-2076939395))
            return AlignmentKind.Outset;
        if (rawValue == StringTable2.Lookup(-2076799633))
            return AlignmentKind.Inset;
        if (rawValue == StringTable2.Lookup(-2077015333))
            return AlignmentKind.Distributed;
        return AlignmentKind.Auto;
    }

    /// <summary>
    /// Unlisted values write the Auto key, matching the parse fallback, so every value produces a
    /// looked-up key instead of string.Empty.
    /// </summary>
    internal static string FormatAlignmentKind(AlignmentKind value)
    {
        switch (value)
        {
            case AlignmentKind.Auto:
                return StringTable2.Lookup(-2076873741);
            case AlignmentKind.Double:
                return StringTable2.Lookup(-2077015416);
            case AlignmentKind.Triple:
                return StringTable2.Lookup(-2077015375);
            case AlignmentKind.Outset:
                return StringTable2.Lookup(-2076939395);
            case AlignmentKind.Inset:
                return StringTable2.Lookup(-2076799633);
            case AlignmentKind.Distributed:
                return StringTable2.Lookup(-2077015333);
            default:
                return StringTable2.Lookup(-2076873741);
        }
    }
}
