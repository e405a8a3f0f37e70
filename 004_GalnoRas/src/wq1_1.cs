/*
 * Parses CSS color values from component values produced by a CSS value parser into ARGB colors or
 * declaration-level wrapper values, and also holds three unrelated helpers: a WAV format-chunk
 * reader, a validated custom identifier and a WOFF byte encoding. ColorParser's entry points take
 * one component value from the parser, check it for keywords, and hand the rest to
 * ParseColorValue, which dispatches to rgb()/rgba() function parsing or to hash and named-color
 * token parsing. Most failures are reported through the ErrorReporter3 and signalled by a null
 * result, while internal inconsistencies and hsl()/hsla() throw. The declaration-level methods
 * rewind the parser by one after their keyword check so the color routines re-read the same
 * component. WavFormatReader reads format fields in a fixed order after a RIFF header check, and
 * CustomIdent pairs a checked name with an optional number, using int.MinValue to mean "no
 * number".
 */
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Formats.Audio;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;

/// <summary>
/// Stateless color parsing helpers; every method takes its parser or component value and reporter
/// as arguments, so calls share no state beyond the read-only hex table.
/// </summary>
internal static class ColorParser
{
    /// <summary>
    /// Maps one hex digit to the byte you get by writing that digit twice, as CSS short hex
    /// notation requires: each value is the digit times 17, so 'a' gives 0xAA = 170 and '8' gives
    /// 0x88 = 136. Upper and lower case letters are both listed, so lookups need no case folding,
    /// and ContainsKey doubles as the hex-digit test in AreShortHexDigits.
    /// </summary>
    private static readonly Dictionary<char, byte> ShortHexValues = new Dictionary<char, byte>(16)
    {
        { '0', 0 },
        { '1', 17 },
        { '2', 34 },
        { '3', 51 },
        { '4', 68 },
        { '5', 85 },
        { '6', 102 },
        { '7', 119 },
        { '8', 136 },
        { '9', 153 },
        { 'a', 170 },
        { 'A', 170 },
        { 'b', 187 },
        { 'B', 187 },
        { 'c', 204 },
        { 'C', 204 },
        { 'd', 221 },
        { 'D', 221 },
        { 'e', 238 },
        { 'E', 238 },
        { 'f', 255 },
        { 'F', 255 }
    };

    /// <summary>
    /// Consumes one component value and returns either a concrete color or CssColorValue.Empty for
    /// the currentColor keyword; returns null after reporting when input is exhausted or the value
    /// cannot be parsed as a color.
    /// </summary>
    internal static CssColorValue? ConsumeColorOrCurrentColor(CssValueParser3 parser, ErrorReporter3 reporter)
    {
        ComponentValue2 componentValue = parser.Next();
        // A null from Next means the input is exhausted; the error is then tied to the source of
        // the previously consumed component, because there is no current one.
        if (componentValue == null)
        {
            reporter.Report(new ErrorDetails(parser.Previous().Source, "Cannot consume a color wrapper, because input source is depleted"));
            return new CssColorValue?();
        }
        // The keyword check runs before ParseColorValue because currentColor is not a named color
        // there and would otherwise be reported as an unknown keyword.
        if (componentValue.Type == ComponentValue2.ContentType2.PreservedToken && componentValue.Token.ValueKind == CssTokenKind.IdentToken)
        {
            string text = ((IdentifierToken)componentValue.Token).GetLabel();
            if (string.Equals("currentColor", text, StringComparison.OrdinalIgnoreCase))
            {
                // currentColor is carried as the Empty color value, so callers must tell it apart
                // from a parsed color by that value alone.
                return new CssColorValue?(CssColorValue.Empty);
            }
        }
        ArgbColor? argbColor = ColorParser.ParseColorValue(componentValue, reporter);
        if (argbColor == null)
        {
            return null;
        }
        // Converts through the explicit ArgbColor-to-CssColorValue operator; the null check above
        // guarantees GetValueOrDefault holds a parsed color here.
        return new CssColorValue?((CssColorValue)argbColor.GetValueOrDefault());
    }

    /// <summary>
    /// Like ConsumeColorOrCurrentColor but with no keyword handling, so currentColor reaches
    /// ParseColorToken and is looked up as a named color.
    /// </summary>
    internal static ArgbColor? ConsumeColorValue(CssValueParser3 parser, ErrorReporter3 reporter)
    {
        ComponentValue2 componentValue = parser.Next();
        if (componentValue == null)
        {
            reporter.Report(new ErrorDetails(parser.Previous().Source, "Cannot consume a color value, because input source is depleted"));
            return new ArgbColor?();
        }
        return ColorParser.ParseColorValue(componentValue, reporter);
    }

    /// <summary>
    /// Dispatches on the component kind: function blocks go to rgb/rgba parsing, preserved tokens
    /// to hash or keyword parsing, and simple blocks such as parentheses or brackets are rejected
    /// with a report.
    /// </summary>
    internal static ArgbColor? ParseColorValue(ComponentValue2 value, ErrorReporter3 reporter)
    {
        switch (value.Type)
        {
            case ComponentValue2.ContentType2.SimpleBlock:
                reporter.Report(new ErrorDetails(value.Source, string.Format("Cannot parse a color value, that is represented by a Simple block '{0}', but not as a function block or Preserved token", value.SimpleBlock.ToString())));
                return new ArgbColor?();
            case ComponentValue2.ContentType2.FunctionBlock:
                return ColorParser.ParseColorFunction(value.FunctionBlock, reporter);
            case ComponentValue2.ContentType2.PreservedToken:
                return ColorParser.ParseColorToken(value.Token, reporter);
        }
        // Reached only if ContentType2 gains a member not handled above; the message carries both
        // the name and the numeric value of the unexpected kind.
        throw new InvalidOperationException(string.Format("Internal error - Unknown value '{0}' ('{1}') of the '{2}' enumeration in the '{3}'", new object[]
        {
            value.Type,
            (int)value.Type,
            "ComponentValue.ContentType",
            "ColorRecognizer.TryParseColorValue"
        }));
    }

    /// <summary>
    /// Parses rgb()/rgba() arguments into a color. The three channels must all be integer
    /// percentages or all integer numbers, as fixed by the first one; a fourth value sets alpha.
    /// Whitespace, commas and '/' delimiters are skipped wherever they occur, so "rgb(1 2 3)",
    /// "rgb(1,2,3)" and "rgba(1 2 3 / 50%)" are all accepted, while a fifth numeric value yields
    /// null.
    /// </summary>
    private static ArgbColor? ParseColorFunction(FunctionExpression funcBlock, ErrorReporter3 reporter)
    {
        // A null block is both reported and thrown, so callers see an exception rather than a null
        // result in this case.
        if (funcBlock == null)
        {
            reporter.Report(new ErrorDetails(null, "Error - Input function block is NULL"));
            throw new ArgumentNullException("funcBlock");
        }
        string text = funcBlock.GetName().GetLabel();
        // rgb and rgba are handled identically; alpha is optional for both names and neither
        // requires it.
        if (text.Equals("rgb", StringComparison.OrdinalIgnoreCase) || text.Equals("rgba", StringComparison.OrdinalIgnoreCase))
        {
            // Holds the channels in reading order (red pushed first), so they are popped back in
            // reverse at the end.
            Stack<byte> stack = new Stack<byte>(3);
            // Alpha defaults to fully opaque when no fourth value is given.
            byte alpha = byte.MaxValue;
            // Set by the first channel and used to reject later channels of the other kind, so
            // "rgb(50%, 10, 20)" fails.
            bool isPercent = false;
            // Stays false until a fourth numeric value arrives, so a fifth one falls through to
            // the final null return.
            bool hasAlpha = false;
            for (int i = 0; i < funcBlock.GetArguments().Count; i++)
            {
                ComponentValue2 componentValue = funcBlock.GetArguments()[i];
                // Any nested block or function among the arguments makes the whole call fail
                // without a report.
                if (componentValue.Type != ComponentValue2.ContentType2.PreservedToken)
                {
                    return new ArgbColor?();
                }
                ITokenProvider token = componentValue.Token;
                NumericToken numericToken = token as NumericToken;
                if (numericToken == null)
                {
                    // Non-numeric tokens other than whitespace, comma and a '/' delimiter end
                    // parsing with null; these separators are skipped at any position and count,
                    // so "rgb(1,,2,3)" also parses.
                    if (token.ValueKind != CssTokenKind.WhitespaceToken && token.ValueKind != CssTokenKind.CommaToken && (token.ValueKind != CssTokenKind.DelimToken || ((DelimiterOrigin)token).GetOriginChar() != '/'))
                    {
                        return new ArgbColor?();
                    }
                    continue;
                }
                // The first channel decides whether the channels are percentages or plain numbers
                // and is the only one whose errors are reported; failures on later values return
                // null silently.
                if (stack.Count == 0)
                {
                    PercentageValue percentage = token as PercentageValue;
                    if (percentage != null)
                    {
                        isPercent = true;
                        NumericValue value = percentage.GetNumericValue();
                        if (value.ValueType == NumericValue.NumberKind.Float)
                        {
                            reporter.Report(new ErrorDetails(percentage.Source, string.Format("First percent value is R component '{0}' and is float, but should be integer", value.ToString())));
                            return new ArgbColor?();
                        }
                        // Integer percentages from 0 to 100 are accepted.
                        if (value.AsInteger < 0 || value.AsInteger > 100)
                        {
                            reporter.Report(new ErrorDetails(percentage.Source, string.Format("Percent value of R component '{0}' is integer, but is out of range, it should be [1..100]", value.AsInteger)));
                            return new ArgbColor?();
                        }
                        // Percent is scaled to 0..255 by multiplying by 2.55 and rounding half
                        // away from zero: 50% gives 127.5, rounded to 128; 100% gives 255.
                        stack.Push((byte)Math.Round(value.AsInteger * 2.55, 0, MidpointRounding.AwayFromZero));
                        continue;
                    }
                    // Dimension tokens such as "10px" are checked before plain numbers and
                    // rejected outright.
                    LabeledNode dimensionToken = token as LabeledNode;
                    if (dimensionToken != null)
                    {
                        reporter.Report(new ErrorDetails(dimensionToken.Source, string.Format("DimensionToken '{0}' is not allowed in the rgb[a]() function", dimensionToken.ToString())));
                        return new ArgbColor?();
                    }
                    NumberLiteral numberToken = token as NumberLiteral;
                    if (numberToken != null)
                    {
                        isPercent = false;
                        NumericValue value = numberToken.GetNumericValue();
                        if (value.ValueType == NumericValue.NumberKind.Float)
                        {
                            reporter.Report(new ErrorDetails(numberToken.Source, string.Format("First number is R component '{0}' and is float, but should be integer", value.ToString())));
                            return new ArgbColor?();
                        }
                        // Plain numbers must be integers from 0 to 255 and are pushed as bytes
                        // without scaling.
                        if (value.AsInteger < 0 || value.AsInteger > 255)
                        {
                            reporter.Report(new ErrorDetails(numberToken.Source, string.Format("Percent value '{0}' is integer, but is out of range, it should be [1..100]", value.AsInteger)));
                            return new ArgbColor?();
                        }
                        stack.Push((byte)value.AsInteger);
                        continue;
                    }
                    // Reached only for a NumericToken subtype that is neither a percentage, a
                    // dimension nor a plain number; it is reported and then thrown.
                    string text2 = string.Format("Internal error - Unexpected unknown inheritor '{0}' of the NumericTokenBase abstract class with number '{1}'", numericToken.GetType().FullName, numericToken.GetNumericValue());
                    reporter.Report(new ErrorDetails(numericToken.Source, text2));
                    throw new InvalidOperationException(text2);
                }
                else if (stack.Count < 3)
                {
                    PercentageValue percentage = token as PercentageValue;
                    if (percentage != null)
                    {
                        if (!isPercent)
                        {
                            return new ArgbColor?();
                        }
                        NumericValue value = percentage.GetNumericValue();
                        if (value.ValueType == NumericValue.NumberKind.Float)
                        {
                            return new ArgbColor?();
                        }
                        if (value.AsInteger < 0 || value.AsInteger > 100)
                        {
                            return new ArgbColor?();
                        }
                        stack.Push((byte)Math.Round(value.AsInteger * 2.55, 0, MidpointRounding.AwayFromZero));
                        continue;
                    }
                    if (token is LabeledNode)
                    {
                        return new ArgbColor?();
                    }
                    NumberLiteral numberToken = token as NumberLiteral;
                    if (numberToken != null)
                    {
                        if (isPercent)
                        {
                            return new ArgbColor?();
                        }
                        NumericValue value = numberToken.GetNumericValue();
                        if (value.ValueType == NumericValue.NumberKind.Float)
                        {
                            return new ArgbColor?();
                        }
                        if (value.AsInteger < 0 || value.AsInteger > 255)
                        {
                            return new ArgbColor?();
                        }
                        stack.Push((byte)value.AsInteger);
                        continue;
                    }
                    throw new InvalidOperationException("Internal error - Unknown inheritor of the NumericTokenBase abstract class");
                }
                else if (stack.Count == 3 && !hasAlpha)
                {
                    hasAlpha = true;
                    PercentageValue percentage = token as PercentageValue;
                    if (percentage != null)
                    {
                        NumericValue value = percentage.GetNumericValue();
                        if (value.ValueType == NumericValue.NumberKind.Float)
                        {
                            return new ArgbColor?();
                        }
                        if (value.AsInteger < 0 || value.AsInteger > 100)
                        {
                            return new ArgbColor?();
                        }
                        // A percent alpha uses the same 2.55 scaling, so 40% gives 102.
                        alpha = (byte)Math.Round(value.AsInteger * 2.55, 0, MidpointRounding.AwayFromZero);
                        continue;
                    }
                    if (token is LabeledNode)
                    {
                        return new ArgbColor?();
                    }
                    NumberLiteral numberToken = token as NumberLiteral;
                    if (numberToken != null)
                    {
                        NumericValue value = numberToken.GetNumericValue();
                        // Integer alpha numbers are only 0 (transparent) or 1 (opaque); any other
                        // integer such as 2 or 255 is rejected.
                        if (value.ValueType == NumericValue.NumberKind.Integer)
                        {
                            if (value.AsInteger == 0)
                            {
                                alpha = 0;
                                continue;
                            }
                            if (value.AsInteger == 1)
                            {
                                alpha = byte.MaxValue;
                                continue;
                            }
                            return new ArgbColor?();
                        }
                        // Fractional alpha must lie in 0..1 and is scaled by 255 with truncation,
                        // not rounding: 0.5 gives 127.5, truncated to 127.
                        if (value.AsFloat < 0f || value.AsFloat > 1f)
                        {
                            return new ArgbColor?();
                        }
                        alpha = (byte)(value.AsFloat * 255f);
                        continue;
                    }
                    throw new InvalidOperationException("Internal error - Unknown inheritor of the NumericTokenBase abstract class");
                }
                // Reached for a numeric token after the three channels and alpha have been taken.
                return new ArgbColor?();
            }
            // Fewer than three channels, as in "rgb(10, 20)", yields null without a report.
            if (stack.Count < 3)
            {
                return new ArgbColor?();
            }
            // Pushes happen only while the count is below three, so this guard should not fire in
            // practice.
            if (stack.Count > 3)
            {
                throw new InvalidOperationException(string.Format("Internal error - Stack with RGB values contains '{0}' items instead of 3", stack.Count));
            }
            // Blue was pushed last, so it is popped first, then green, leaving red as the final
            // pop passed into FromRgba.
            byte blue = stack.Pop();
            byte green = stack.Pop();
            return new ArgbColor?(ArgbColor.FromRgba(stack.Pop(), green, blue, alpha));
        }
        // hsl()/hsla() are recognised by name but not parsed; they throw instead of returning
        // null, so callers must expect NotSupportedException.
        if (text.Equals("hsl", StringComparison.OrdinalIgnoreCase) || text.Equals("hsla", StringComparison.OrdinalIgnoreCase))
        {
            throw new NotSupportedException("HSL[A] specification and representation currently is not supported");
        }
        // Any other function name, such as "lab", is reported and yields null.
        reporter.Report(new ErrorDetails(funcBlock.Source, string.Format("Cannot process function with unknown name '{0}'", funcBlock.GetName().GetLabel())));
        return new ArgbColor?();
    }

    /// <summary>
    /// Parses a single token as a color: a hash token is read as 3, 4, 6 or 8 hex digits, and an
    /// identifier as a named color; any other token kind is reported and yields null.
    /// </summary>
    private static ArgbColor? ParseColorToken(ITokenProvider token, ErrorReporter3 reporter)
    {
        if (token == null)
        {
            reporter.Report(new ErrorDetails(null, "Input token is NULL"));
            return new ArgbColor?();
        }
        HashTokenNode hashToken = token as HashTokenNode;
        if (hashToken != null)
        {
            string text = hashToken.GetLabel();
            // Short forms are checked against the hex table first because the dictionary lookups
            // below would throw on a non-hex character; the long forms are checked by
            // byte.TryParse instead.
            if ((text.Length == 3 || text.Length == 4) && !ColorParser.AreShortHexDigits(text))
            {
                reporter.Report(new ErrorDetails(hashToken.Source, string.Format("Cannot parse value '{0}' of hash-token as color, because it contains non-hexadecimal characters", text)));
                return new ArgbColor?();
            }
            // Three digits expand each digit by doubling: "#f80" gives red 255, green 136, blue 0,
            // with FromRgb supplying the alpha.
            if (text.Length == 3)
            {
                char c = text[0];
                char c2 = text[1];
                char c3 = text[2];
                return new ArgbColor?(ArgbColor.FromRgb(ColorParser.ShortHexValues[c], ColorParser.ShortHexValues[c2], ColorParser.ShortHexValues[c3]));
            }
            // Four digits add an alpha digit, doubled the same way: "#f808" gives alpha 136.
            if (text.Length == 4)
            {
                char c4 = text[0];
                char c5 = text[1];
                char c6 = text[2];
                char c7 = text[3];
                return new ArgbColor?(ArgbColor.FromRgba(ColorParser.ShortHexValues[c4], ColorParser.ShortHexValues[c5], ColorParser.ShortHexValues[c6], ColorParser.ShortHexValues[c7]));
            }
            // Six digits are read as pairs: "#1a2b3c" gives red 0x1A = 26, green 0x2B = 43, blue
            // 0x3C = 60; each failing pair is reported with its position and channel letter.
            if (text.Length == 6)
            {
                string text2 = text.Substring(0, 2);
                byte r;
                // AllowHexSpecifier parses the pair as bare hex without a prefix, and
                // InvariantCulture keeps the result independent of the current culture.
                if (!byte.TryParse(text2, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out r))
                {
                    reporter.Report(new ErrorDetails(hashToken.Source, string.Format("Cannot parse {0} component {1} ('{2}') of color in #{3} format", new object[]
                    {
                        "1st",
                        "R",
                        text2,
                        "RRGGBB"
                    })));
                    return new ArgbColor?();
                }
                string text3 = text.Substring(2, 2);
                byte g;
                if (!byte.TryParse(text3, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out g))
                {
                    reporter.Report(new ErrorDetails(hashToken.Source, string.Format("Cannot parse {0} component {1} ('{2}') of color in #{3} format", new object[]
                    {
                        "2nd",
                        "G",
                        text3,
                        "RRGGBB"
                    })));
                    return new ArgbColor?();
                }
                string text4 = text.Substring(4, 2);
                byte blue;
                if (!byte.TryParse(text4, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out blue))
                {
                    reporter.Report(new ErrorDetails(hashToken.Source, string.Format("Cannot parse {0} component {1} ('{2}') of color in #{3} format", new object[]
                    {
                        "3rd",
                        "B",
                        text4,
                        "RRGGBB"
                    })));
                    return new ArgbColor?();
                }
                return new ArgbColor?(ArgbColor.FromRgb(r, g, blue));
            }
            else
            {
                // Eight digits add a fourth pair for alpha: "#ff000080" gives opaque red channels
                // with alpha 0x80 = 128.
                if (text.Length == 8)
                {
                    string text6 = text.Substring(0, 2);
                    byte r2;
                    if (!byte.TryParse(text6, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out r2))
                    {
                        reporter.Report(new ErrorDetails(hashToken.Source, string.Format("Cannot parse {0} component {1} ('{2}') of color in #{3} format", new object[]
                        {
                            "1st",
                            "R",
                            text6,
                            "RRGGBBAA"
                        })));
                        return new ArgbColor?();
                    }
                    string text7 = text.Substring(2, 2);
                    byte g2;
                    if (!byte.TryParse(text7, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out g2))
                    {
                        reporter.Report(new ErrorDetails(hashToken.Source, string.Format("Cannot parse {0} component {1} ('{2}') of color in #{3} format", new object[]
                        {
                            "2nd",
                            "G",
                            text7,
                            "RRGGBBAA"
                        })));
                        return new ArgbColor?();
                    }
                    string text8 = text.Substring(4, 2);
                    byte blue2;
                    if (!byte.TryParse(text8, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out blue2))
                    {
                        reporter.Report(new ErrorDetails(hashToken.Source, string.Format("Cannot parse {0} component {1} ('{2}') of color in #{3} format", new object[]
                        {
                            "3rd",
                            "B",
                            text8,
                            "RRGGBBAA"
                        })));
                        return new ArgbColor?();
                    }
                    string text9 = text.Substring(6, 2);
                    byte alpha;
                    if (!byte.TryParse(text9, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out alpha))
                    {
                        reporter.Report(new ErrorDetails(hashToken.Source, string.Format("Cannot parse {0} component {1} ('{2}') of color in #{3} format", new object[]
                        {
                            "4th",
                            "A",
                            text9,
                            "RRGGBBAA"
                        })));
                        return new ArgbColor?();
                    }
                    return new ArgbColor?(ArgbColor.FromRgba(r2, g2, blue2, alpha));
                }
                // Lengths other than 3, 4, 6 and 8, such as 5, reach this report and then the null
                // return below.
                reporter.Report(new ErrorDetails(hashToken.Source, string.Format("Cannot process invalid value '{0}' of hash-token, that has length of {1} chars, while only 3, 4, 6, and8 are permitted", text, text.Length)));
            }
            return new ArgbColor?();
        }
        IdentifierToken identToken = token as IdentifierToken;
        if (identToken != null)
        {
            // The result of TryFind is not checked; a failed lookup is instead detected below by
            // the color being empty.
            ArgbColor someStringColor;
            ArgbColor.KnownColors.TryFind(identToken.GetLabel(), out someStringColor);
            // An empty color counts as "not found" unless the keyword is literally "empty" or
            // "transparent", in which case the looked-up color is returned even if it is empty.
            if (someStringColor.IsEmpty && !identToken.GetLabel().Equals("empty", StringComparison.OrdinalIgnoreCase) && !identToken.GetLabel().Equals("transparent", StringComparison.OrdinalIgnoreCase))
            {
                reporter.Report(new ErrorDetails(identToken.Source, string.Format("Cannot find a color, associated with keyword '{0}' of ident-token", identToken.GetLabel())));
                return new ArgbColor?();
            }
            return new ArgbColor?(someStringColor);
        }
        else
        {
            // Tokens that are neither hash nor identifier, such as a number or string, are
            // reported with their kind and yield null.
            reporter.Report(new ErrorDetails(token.Source, string.Format("Cannot parse unexpected token '{0}' of type '{1}' as valid color", token.ToString(), token.ValueKind)));
        }
        return new ArgbColor?();
    }

    /// <summary>
    /// Returns true only if every character is a key in ShortHexValues, that is a digit or a letter
    /// a-f in either case; an empty string passes.
    /// </summary>
    private static bool AreShortHexDigits(string text)
    {
        foreach (char c in text)
        {
            if (!ColorParser.ShortHexValues.ContainsKey(c))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Parses the value of a color declaration: the CSS-wide keywords inherit, initial and unset
    /// and the currentColor keyword map to dedicated values, and anything else is parsed as a
    /// concrete color.
    /// </summary>
    internal static CssColorValue2? ConsumeColorDeclaration(CssValueParser3 parser, ErrorReporter3 reporter)
    {
        // An !important flag at the start means the declaration has no value before it; the report
        // uses the source of the token at PeekAt(1) when there is one.
        if (parser.IsImportantAhead())
        {
            reporter.Report(new ErrorDetails((parser.PeekAt(1) == null) ? null : parser.PeekAt(1).Source, "Value of color CSS declaration is truncated, empty or invalid !important flag is present without a value"));
            return new CssColorValue2?();
        }
        ComponentValue2 componentValue = parser.Next();
        if (componentValue.Type == ComponentValue2.ContentType2.PreservedToken && componentValue.Token.ValueKind == CssTokenKind.IdentToken)
        {
            string text = ((IdentifierToken)componentValue.Token).GetLabel();
            if ("inherit".Equals(text, StringComparison.OrdinalIgnoreCase))
            {
                return new CssColorValue2?(CssColorValue2.Inherit);
            }
            if ("initial".Equals(text, StringComparison.OrdinalIgnoreCase))
            {
                return new CssColorValue2?(CssColorValue2.Initial);
            }
            if ("unset".Equals(text, StringComparison.OrdinalIgnoreCase))
            {
                return new CssColorValue2?(CssColorValue2.Unset);
            }
            if ("currentColor".Equals(text, StringComparison.OrdinalIgnoreCase))
            {
                return new CssColorValue2?(CssColorValue2.CurrentColor);
            }
        }
        // The component was consumed only to test for keywords; rewinding one step lets
        // ConsumeColorValue read it again from the start.
        parser.Rewind(1);
        ArgbColor? argbColor = ColorParser.ConsumeColorValue(parser, reporter);
        if (argbColor == null)
        {
            return new CssColorValue2?();
        }
        return new CssColorValue2?(new CssColorValue2(argbColor.Value));
    }

    /// <summary>
    /// Same keyword handling as ConsumeColorDeclaration, but currentColor maps to
    /// BackgroundColorValue.Color and, after a parsed color, the declaration must end.
    /// </summary>
    internal static BackgroundColorValue? ConsumeBackgroundColorDeclaration(CssValueParser3 parser, ErrorReporter3 reporter)
    {
        if (parser.IsImportantAhead())
        {
            reporter.Report(new ErrorDetails((parser.PeekAt(1) == null) ? null : parser.PeekAt(1).Source, "Value of 'background-color' CSS declaration is truncated, empty or invalid !important flag is present without a value"));
            return new BackgroundColorValue?();
        }
        ComponentValue2 componentValue = parser.Next();
        if (componentValue.Type == ComponentValue2.ContentType2.PreservedToken && componentValue.Token.ValueKind == CssTokenKind.IdentToken)
        {
            string text = ((IdentifierToken)componentValue.Token).GetLabel();
            if ("inherit".Equals(text, StringComparison.OrdinalIgnoreCase))
            {
                return new BackgroundColorValue?(BackgroundColorValue.Inherit);
            }
            if ("initial".Equals(text, StringComparison.OrdinalIgnoreCase))
            {
                return new BackgroundColorValue?(BackgroundColorValue.Initial);
            }
            if ("unset".Equals(text, StringComparison.OrdinalIgnoreCase))
            {
                return new BackgroundColorValue?(BackgroundColorValue.Unset);
            }
            if ("currentColor".Equals(text, StringComparison.OrdinalIgnoreCase))
            {
                return new BackgroundColorValue?(BackgroundColorValue.Color);
            }
        }
        // Rewinds so ConsumeColorOrCurrentColor re-reads the component that failed the keyword
        // tests.
        parser.Rewind(1);
        CssColorValue? colorValue = ColorParser.ConsumeColorOrCurrentColor(parser, reporter);
        if (colorValue == null)
        {
            return new BackgroundColorValue?();
        }
        // Whitespace after the color is skipped so the end-of-value check looks at the next
        // meaningful token.
        parser.CountWhitespace();
        // A parsed color is accepted only when IsImportantAhead reports true at this point;
        // otherwise the following token's kind is reported and the whole declaration yields null.
        if (parser.IsImportantAhead())
        {
            return new BackgroundColorValue?(BackgroundColorValue.FromCssValue(colorValue.Value));
        }
        reporter.Report(new ErrorDetails(parser.PeekToken().Source, string.Format("'background-color' CSS declaration contains a valid value '{0}', but it should be followed only with EOF, semicolon or !important flag, while actually is followed by the '{1}' entity", colorValue.Value.Serialize(), parser.PeekToken().Type)));
        return new BackgroundColorValue?();
    }
}

/// <summary>
/// Reads the format fields of a WAV file through the RIFF reader's active stream and converter.
/// </summary>
internal sealed class WavFormatReader : RiffReader
{
    /// <summary>
    /// Returns null, not an exception, when the RIFF header check fails or the stream is shorter
    /// than 44 bytes, the length of a canonical PCM WAV header; a bad format chunk marker throws
    /// from ReadFormatChunk.
    /// </summary>
    public WavPackage ReadWavPackage()
    {
        if (this.ValidateRiffHeader() && base.ActiveStream.Length >= 44L)
        {
            return this.ReadFormatChunk(base.ActiveStream);
        }
        return null;
    }

    /// <summary>
    /// Reads from the stream's current position, so the "fmt " marker must come directly after
    /// wherever the RIFF header check left the stream. The fields are read in their on-disk order,
    /// and each read advances the stream, so the order of these calls must not change.
    /// </summary>
    private WavPackage ReadFormatChunk(Stream stream)
    {
        if (this.GetConverter().ReadString(stream, 4) != "fmt ")
        {
            throw new InvalidFormatException("WAV format: invalid format chunk marker");
        }
        // The chunk size is read only to advance past it; extra bytes in a larger format chunk are
        // not skipped.
        this.GetConverter().ReadInt32(stream, 4);
        int audioFormat = this.GetConverter().ReadUInt16(stream, 2);
        int channelCount = this.GetConverter().ReadUInt16(stream, 2);
        int sampleRate = this.GetConverter().ReadInt32(stream, 4);
        int byteRate = this.GetConverter().ReadInt32(stream, 4);
        int blockAlign = this.GetConverter().ReadUInt16(stream, 2);
        int bitsPerSample = this.GetConverter().ReadUInt16(stream, 2);
        WavPackage wavPackage = new WavPackage();
        wavPackage.SetAudioFormat(audioFormat);
        wavPackage.SetNumberOfChannels(channelCount);
        wavPackage.SetSampleRate(sampleRate);
        wavPackage.SetByteRate(byteRate);
        wavPackage.SetBlockAlign(blockAlign);
        wavPackage.SetBitsPerSample(bitsPerSample);
        return wavPackage;
    }
}

/// <summary>
/// A custom identifier with an optional integer. The number uses int.MinValue to mean "not
/// specified", and equality compares both the name (ordinal, case-sensitive) and the number.
/// </summary>
internal sealed class CustomIdent : IEquatable<CustomIdent>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string customIdent;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int orderNumber;

    public CustomIdent(string customIdent)
    {
        if (!CustomIdent.IsValid(customIdent))
        {
            throw new ArgumentException(string.Format("Specified custom ident '{0}' is invalid", customIdent), "customIdent");
        }
        this.customIdent = customIdent;
        this.orderNumber = int.MinValue;
    }

    /// <summary>
    /// Unlike the single-argument constructor, this one checks for null explicitly before
    /// validating. Passing int.MinValue here is not refused and leaves the identifier with no
    /// number.
    /// </summary>
    public CustomIdent(string customIdent, int orderNumber)
    {
        if (customIdent == null)
        {
            throw new ArgumentNullException("customIdent");
        }
        if (!CustomIdent.IsValid(customIdent))
        {
            throw new ArgumentException(string.Format("Specified custom ident '{0}' is invalid", customIdent), "customIdent");
        }
        this.customIdent = customIdent;
        this.orderNumber = orderNumber;
    }

    public string GetCustomIdent()
    {
        return this.customIdent;
    }

    public void SetCustomIdent(string value)
    {
        if (!CustomIdent.IsValid(value))
        {
            throw new ArgumentException(string.Format("Specified custom ident '{0}' is invalid", value), "value");
        }
        this.customIdent = value;
    }

    public bool HasNoValue()
    {
        return this.orderNumber == int.MinValue;
    }

    /// <summary>
    /// Throws rather than returning a default when no number was set; call HasNoValue first.
    /// </summary>
    public int GetNumericValue()
    {
        if (this.HasNoValue())
        {
            throw new InvalidOperationException("Value is not specified and thus cannot be obtained; each agent determines the default value on its own");
        }
        return this.orderNumber;
    }

    /// <summary>
    /// int.MinValue is refused because it would read back as "no number".
    /// </summary>
    public void SetNumericValue(int value)
    {
        if (value == int.MinValue)
        {
            throw new ArgumentOutOfRangeException("value");
        }
        this.orderNumber = value;
    }

    /// <summary>
    /// Formats as the name alone, or as name and number separated by one space, for example
    /// "counter 3".
    /// </summary>
    public override string ToString()
    {
        if (this.HasNoValue())
        {
            return this.customIdent;
        }
        return this.customIdent + " " + this.orderNumber.ToString();
    }

    public bool Equals(CustomIdent other)
    {
        // Reference equality short-circuits; otherwise names must match exactly by ordinal
        // comparison and numbers must be equal, so "A" and "a" differ, as do an identifier with no
        // number and one with number 0.
        return this == other || (other != null && (this.customIdent.Equals(other.customIdent, StringComparison.Ordinal) && this.orderNumber == other.orderNumber));
    }

    /// <summary>
    /// Rejects whitespace-only input, the keywords inherit, initial, unset and none in any case,
    /// quote characters, single non-letter characters such as "-" or "_", and the position rules
    /// checked in the loop.
    /// </summary>
    private static bool IsValid(string value)
    {
        if (!TextDirectionHelper.IsWhiteSpaceOnly(value))
        {
            if (value.Equals("inherit", System.StringComparison.OrdinalIgnoreCase) || value.Equals("initial", System.StringComparison.OrdinalIgnoreCase) || value.Equals("unset", System.StringComparison.OrdinalIgnoreCase) || value.Equals("none", System.StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            if (value.IndexOf('\'') >= 0 || value.IndexOf('"') >= 0)
            {
                return false;
            }
            // A one-character identifier must be a letter.
            if (value.Length == 1 && !char.IsLetter(value[0]))
            {
                return false;
            }
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                // Three position rules apply inside this loop. A digit in the first position, or in
                // the second after a leading '-', is rejected, so "1a" and "-1a" fail while "a1"
                // passes. A '-' in the third position is
                // rejected when the first character is also '-'. Whitespace is rejected anywhere.
                if ((i == 0 && char.IsDigit(c)) || (i == 1 && char.IsDigit(c) && value[0] == '-') || (i == 2 && c == '-' && value[0] == '-') || char.IsWhiteSpace(c))
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }
}

internal sealed class WoffFontFormat : ByteEncodingBase
{
    /// <summary>
    /// Writes the font cache into a memory stream and returns its full contents; the stream is
    /// disposed once the array has been copied out.
    /// </summary>
    internal override byte[] Encode(FontCacheBase fontCache)
    {
        byte[] result;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            fontCache.SaveToStream(memoryStream);
            byte[] array = memoryStream.ToArray();
            result = array;
        }
        return result;
    }

    /// <summary>
    /// Returns the fixed string "x-font-woff".
    /// </summary>
    internal override string Text
    {
        get
        {
            return "x-font-woff";
        }
    }

    /// <summary>
    /// Returns the fixed string "woff", the same value as Name.
    /// </summary>
    internal override string Charset
    {
        get
        {
            return "woff";
        }
    }

    /// <summary>
    /// Returns the fixed string "woff".
    /// </summary>
    internal override string Name
    {
        get
        {
            return "woff";
        }
    }
}
