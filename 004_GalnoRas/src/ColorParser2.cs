/*
 * Parses CSS color values from component values read by a CssTokenReader into Argb32Color, and
 * wraps them for the 'color' and 'background-color' declarations. The entry points consume one
 * component value and route it by content type. Function blocks go to the rgb()/rgba() parser,
 * preserved tokens go to the hash and keyword parser, and simple blocks are rejected. Most
 * failures add a ParseError to the shared collection and return null. Some rgb() branches return
 * null without a report, and internal inconsistencies throw. The declaration methods first test
 * CSS-wide keywords, then step the reader back so the color parsers re-read the same value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GalnoRas.Viewer.Drawing;
using GalnoRas.Viewer.HtmlCss.Css.Parsing;

internal static class ColorParser2 {
    /// <summary>
    /// Maps a single hex digit to the byte it denotes when doubled; it is used only by the 3- and
    /// 4-digit hash forms.
    /// </summary>
    private static readonly Dictionary<char, byte> HexDigitValues;

    static ColorParser2() {
        const string digits = "0123456789abcdef";
        HexDigitValues = new Dictionary<char, byte>(16);
        for (int i = 0; i < digits.Length; i++) {
            char digit = digits[i];
            // i * 17 equals i * 16 + i, so 'a' (10) gives 170, which is 0xAA, the value of the
            // digit written twice.
            byte value = (byte)(i * 17);
            HexDigitValues.Add(digit, value);
            // Letters also get an uppercase key, so lookups work without case conversion; the
            // digits 0 to 9 need only one key.
            if (char.IsLetter(digit)) {
                HexDigitValues.Add(char.ToUpperInvariant(digit), value);
            }
        }
    }

    /// <summary>
    /// Consumes one value and returns either the currentColor marker or a parsed color converted to
    /// BorderColor. A depleted reader is reported against the range of the last consumed token.
    /// </summary>
    internal static BorderColor? ConsumeColorOrCurrent(CssTokenReader reader, ItemCollection3 errors) {
        ComponentValue value = reader.ConsumeNext();
        if (value == null) {
            errors.Add(new ParseError(reader.GetLast().Range(), "Cannot consume a color wrapper, because input source is depleted"));
            return null;
        }
        // currentColor is matched case-insensitively before parsing, so it never reaches the
        // named-color lookup.
        if (IsIdentifier(value)) {
            string keyword = ((IdentifierToken2)value.GetPreservedToken()).GetName();
            if (string.Equals("currentColor", keyword, StringComparison.OrdinalIgnoreCase)) {
                return BorderColor.CurrentColor;
            }
        }
        Argb32Color? color = ParseColorValue(value, errors);
        if (!color.HasValue) {
            return null;
        }
        return (BorderColor)color.GetValueOrDefault();
    }

    internal static Argb32Color? ConsumeArgb32Color(CssTokenReader reader, ItemCollection3 errors) {
        ComponentValue value = reader.ConsumeNext();
        if (value == null) {
            errors.Add(new ParseError(reader.GetLast().Range(), "Cannot consume a color value, because input source is depleted"));
            return null;
        }
        return ParseColorValue(value, errors);
    }

    /// <summary>
    /// Dispatches on content type; an enum value outside the three handled cases throws instead of
    /// returning null.
    /// </summary>
    internal static Argb32Color? ParseColorValue(ComponentValue value, ItemCollection3 errors) {
        switch (value.ReadContentType()) {
            case ComponentValueType.SimpleBlock:
                errors.Add(new ParseError(value.Range(), string.Format("Cannot parse a color value, that is represented by a Simple block '{0}', but not as a function block or Preserved token", value.GetSimpleBlock().ToString())));
                return null;
            case ComponentValueType.FunctionBlock:
                return ParseFunctionColor(value.GetFunctionBlock(), errors);
            case ComponentValueType.PreservedToken:
                return ParseTokenColor(value.GetPreservedToken(), errors);
        }
        throw new InvalidOperationException(string.Format("Internal error - Unknown value '{0}' ('{1}') of the '{2}' enumeration in the '{3}'", value.ReadContentType(), (int)value.ReadContentType(), "ComponentValue.ContentType", "ColorRecognizer.TryParseColorValue"));
    }

    /// <summary>
    /// Handles rgb() and rgba() by walking the function's items in order, skipping whitespace,
    /// commas and '/' delimiters and aborting on any other non-numeric item. The first channel
    /// fixes the unit: either integers 0..255 or integer percentages 0..100. The next two channels
    /// must use the same unit, and a later numeric item sets alpha. hsl and hsla throw
    /// NotSupportedException, and any other name is reported as an error.
    /// </summary>
    private static Argb32Color? ParseFunctionColor(CallExpression function, ItemCollection3 errors) {
        if (function == null) {
            errors.Add(new ParseError(null, "Error - Input function block is NULL"));
            throw new ArgumentNullException("funcBlock");
        }
        string name = function.GetRoot().GetName();
        if (name.Equals("rgb", StringComparison.OrdinalIgnoreCase) || name.Equals("rgba", StringComparison.OrdinalIgnoreCase)) {
            // Channels are pushed in order and popped in reverse at the end.
            Stack<byte> components = new Stack<byte>(3);
            // Alpha stays fully opaque when no fourth value is given.
            byte alpha = 255;
            bool percentages = false;
            for (int i = 0; i < function.GetItems().Count; i++) {
                ComponentValue item = function.GetItems()[i];
                if (item.ReadContentType() != ComponentValueType.PreservedToken) {
                    return null;
                }
                IShapeProvider token = item.GetPreservedToken();
                NumericTokenBase numeric = token as NumericTokenBase;
                if (numeric == null) {
                    if (IsSeparator(token)) {
                        continue;
                    }
                    return null;
                }

                // Only the first channel reports detailed errors; the later branches return null
                // without adding one.
                if (components.Count == 0) {
                    PercentageTokenKind firstPercent = numeric as PercentageTokenKind;
                    if (firstPercent != null) {
                        percentages = true;
                        NumericValue2 number = firstPercent.Value();
                        if (number.GetKind() == NumericValue2.NumericKind.Float) {
                            errors.Add(new ParseError(firstPercent.Range(), string.Format("First percent value is R component '{0}' and is float, but should be integer", number.ToString())));
                            return null;
                        }
                        // The code accepts 0 through 100 inclusive.
                        if (number.GetIntValue() < 0 || number.GetIntValue() > 100) {
                            errors.Add(new ParseError(firstPercent.Range(), string.Format("Percent value of R component '{0}' is integer, but is out of range, it should be [1..100]", number.GetIntValue())));
                            return null;
                        }
                        components.Push(PercentToByte(number.GetIntValue()));
                        continue;
                    }
                    NamedToken dimension = numeric as NamedToken;
                    if (dimension != null) {
                        errors.Add(new ParseError(dimension.Range(), string.Format("DimensionToken '{0}' is not allowed in the rgb[a]() function", dimension.ToString())));
                        return null;
                    }
                    NumericTokenNode firstNumber = numeric as NumericTokenNode;
                    if (firstNumber != null) {
                        percentages = false;
                        NumericValue2 number = firstNumber.Value();
                        if (number.GetKind() == NumericValue2.NumericKind.Float) {
                            errors.Add(new ParseError(firstNumber.Range(), string.Format("First number is R component '{0}' and is float, but should be integer", number.ToString())));
                            return null;
                        }
                        if (number.GetIntValue() < 0 || number.GetIntValue() > 255) {
                            errors.Add(new ParseError(firstNumber.Range(), string.Format("Percent value '{0}' is integer, but is out of range, it should be [1..100]", number.GetIntValue())));
                            return null;
                        }
                        components.Push((byte)number.GetIntValue());
                        continue;
                    }
                    // A numeric token of an unrecognised subclass is both reported and thrown.
                    string message = string.Format("Internal error - Unexpected unknown inheritor '{0}' of the NumericTokenBase abstract class with number '{1}'", numeric.GetType().FullName, numeric.Value());
                    errors.Add(new ParseError(numeric.Range(), message));
                    throw new InvalidOperationException(message);
                }

                // The second and third channels must match the first channel's unit, so rgb(50%,
                // 10, 0) returns null.
                if (components.Count < 3) {
                    PercentageTokenKind percent = token as PercentageTokenKind;
                    if (percent != null) {
                        if (!percentages) {
                            return null;
                        }
                        NumericValue2 number = percent.Value();
                        if (number.GetKind() == NumericValue2.NumericKind.Float) {
                            return null;
                        }
                        if (number.GetIntValue() < 0 || number.GetIntValue() > 100) {
                            return null;
                        }
                        components.Push(PercentToByte(number.GetIntValue()));
                        continue;
                    }
                    if (token is NamedToken) {
                        return null;
                    }
                    NumericTokenNode plain = token as NumericTokenNode;
                    if (plain != null) {
                        if (percentages) {
                            return null;
                        }
                        NumericValue2 number = plain.Value();
                        if (number.GetKind() == NumericValue2.NumericKind.Float) {
                            return null;
                        }
                        if (number.GetIntValue() < 0 || number.GetIntValue() > 255) {
                            return null;
                        }
                        components.Push((byte)number.GetIntValue());
                        continue;
                    }
                    throw new InvalidOperationException("Internal error - Unknown inheritor of the NumericTokenBase abstract class");
                }

                // With three channels filled, the value sets alpha. Percentages are scaled like
                // channels, integers may only be 0 or 1, and floats must lie within 0..1.
                if (components.Count == 3) {
                    PercentageTokenKind alphaPercent = token as PercentageTokenKind;
                    if (alphaPercent != null) {
                        NumericValue2 number = alphaPercent.Value();
                        if (number.GetKind() == NumericValue2.NumericKind.Float) {
                            return null;
                        }
                        if (number.GetIntValue() < 0 || number.GetIntValue() > 100) {
                            return null;
                        }
                        alpha = PercentToByte(number.GetIntValue());
                        continue;
                    }
                    if (token is NamedToken) {
                        return null;
                    }
                    NumericTokenNode alphaNumber = token as NumericTokenNode;
                    if (alphaNumber != null) {
                        NumericValue2 number = alphaNumber.Value();
                        if (number.GetKind() == NumericValue2.NumericKind.Integer) {
                            if (number.GetIntValue() == 0) {
                                alpha = 0;
                                continue;
                            }
                            if (number.GetIntValue() == 1) {
                                alpha = 255;
                                continue;
                            }
                            return null;
                        }
                        if (number.GetFloatValue() < 0f || number.GetFloatValue() > 1f) {
                            return null;
                        }
                        // The cast truncates, so 0.5 gives 127.5 and then 127.
                        alpha = (byte)(number.GetFloatValue() * 255f);
                        continue;
                    }
                    throw new InvalidOperationException("Internal error - Unknown inheritor of the NumericTokenBase abstract class");
                }
                return null;
            }
            // Too few channels, as in rgb(10, 20), gives null without an error.
            if (components.Count < 3) {
                return null;
            }
            if (components.Count > 3) {
                throw new InvalidOperationException(string.Format("Internal error - Stack with RGB values contains '{0}' items instead of 3", components.Count));
            }
            // Pop order reverses the pushes, so blue comes off first and red last.
            byte blue = components.Pop();
            byte green = components.Pop();
            return Argb32Color.FromRgba(components.Pop(), green, blue, alpha);
        }
        if (name.Equals("hsl", StringComparison.OrdinalIgnoreCase) || name.Equals("hsla", StringComparison.OrdinalIgnoreCase)) {
            throw new NotSupportedException("HSL[A] specification and representation currently is not supported");
        }
        errors.Add(new ParseError(function.Range(), string.Format("Cannot process function with unknown name '{0}'", function.GetRoot().GetName())));
        return null;
    }

    /// <summary>
    /// Hash tokens are decoded by length. Identifiers are looked up in the named-color table, and
    /// 'empty' and 'transparent' fall back to Transparent. Any other token is reported.
    /// </summary>
    private static Argb32Color? ParseTokenColor(IShapeProvider token, ItemCollection3 errors) {
        if (token == null) {
            errors.Add(new ParseError(null, "Input token is NULL"));
            return null;
        }
        HashSelector hash = token as HashSelector;
        if (hash != null) {
            string hex = hash.GetName();
            byte red, green, blue, alpha;
            switch (hex.Length) {
                // Short forms use the repeated-nibble table, so "#f80" gives (255, 136, 0). A
                // non-hex character is reported by the default case.
                case 3:
                    if (!HexDigitValues.ContainsKey(hex[0]) || !HexDigitValues.ContainsKey(hex[1]) || !HexDigitValues.ContainsKey(hex[2]))
                        goto default;
                    return Argb32Color.FromRgb(HexDigitValues[hex[0]], HexDigitValues[hex[1]], HexDigitValues[hex[2]]);
                // The fourth digit is alpha, so "#f808" gives alpha 136.
                case 4:
                    if (!HexDigitValues.ContainsKey(hex[0]) || !HexDigitValues.ContainsKey(hex[1]) || !HexDigitValues.ContainsKey(hex[2]) || !HexDigitValues.ContainsKey(hex[3]))
                        goto default;
                    return Argb32Color.FromRgba(HexDigitValues[hex[0]], HexDigitValues[hex[1]], HexDigitValues[hex[2]], HexDigitValues[hex[3]]);
                // Each pair is parsed by TryParseHexComponent. The || chain stops at the first bad
                // pair, so at most one error is reported.
                case 6:
                    if (!TryParseHexComponent(hash, hex, 0, "1st", "R", "RRGGBB", errors, out red)
                        || !TryParseHexComponent(hash, hex, 1, "2nd", "G", "RRGGBB", errors, out green)
                        || !TryParseHexComponent(hash, hex, 2, "3rd", "B", "RRGGBB", errors, out blue)) {
                        return null;
                    }
                    return Argb32Color.FromRgb(red, green, blue);
                // Alpha comes last, so "#ff000080" gives red 255 with alpha 128.
                case 8:
                    if (!TryParseHexComponent(hash, hex, 0, "1st", "R", "RRGGBBAA", errors, out red)
                        || !TryParseHexComponent(hash, hex, 1, "2nd", "G", "RRGGBBAA", errors, out green)
                        || !TryParseHexComponent(hash, hex, 2, "3rd", "B", "RRGGBBAA", errors, out blue)
                        || !TryParseHexComponent(hash, hex, 3, "4th", "A", "RRGGBBAA", errors, out alpha)) {
                        return null;
                    }
                    return Argb32Color.FromRgba(red, green, blue, alpha);
                default:
                    errors.Add(new ParseError(hash.Range(), string.Format("Cannot process invalid value '{0}' of hash-token, that has length of {1} chars, while only 3, 4, 6, and8 are permitted", hex, hex.Length)));
                    return null;
            }
        }
        IdentifierToken2 identifier = token as IdentifierToken2;
        if (identifier != null) {
            Rgb24Color known;
            // Named colors are checked first; only on a miss are 'empty' and 'transparent'
            // considered.
            if (Rgb24Color.KnownColors.TryFindColor(identifier.GetName(), out known)) {
                return (Argb32Color)known;
            }
            if (!string.Equals(identifier.GetName(), "empty", StringComparison.OrdinalIgnoreCase) && !string.Equals(identifier.GetName(), "transparent", StringComparison.OrdinalIgnoreCase)) {
                errors.Add(new ParseError(identifier.Range(), string.Format("Cannot find a color, associated with keyword '{0}' of ident-token", identifier.GetName())));
                return null;
            }
            return Argb32Color.Transparent;
        }
        errors.Add(new ParseError(token.Range(), string.Format("Cannot parse unexpected token '{0}' of type '{1}' as valid color", token.ToString(), token.Shape())));
        return null;
    }

    /// <summary>
    /// Maps the CSS-wide keywords and currentColor to CssColor markers; otherwise parses a color. A
    /// HasImportant result before any value means the value is missing.
    /// </summary>
    internal static CssColor? ConsumeColorDeclaration(CssTokenReader reader, ItemCollection3 errors) {
        if (reader.HasImportant()) {
            // LookBehind(1) may be null, and then the error carries no range.
            errors.Add(new ParseError(reader.LookBehind(1) == null ? null : reader.LookBehind(1).Range(), "Value of color CSS declaration is truncated, empty or invalid !important flag is present without a value"));
            return null;
        }
        ComponentValue value = reader.ConsumeNext();
        if (IsIdentifier(value)) {
            string keyword = ((IdentifierToken2)value.GetPreservedToken()).GetName();
            if ("inherit".Equals(keyword, StringComparison.OrdinalIgnoreCase)) {
                return CssColor.Inherit;
            }
            if ("initial".Equals(keyword, StringComparison.OrdinalIgnoreCase)) {
                return CssColor.Initial;
            }
            if ("unset".Equals(keyword, StringComparison.OrdinalIgnoreCase)) {
                return CssColor.Unset;
            }
            if ("currentColor".Equals(keyword, StringComparison.OrdinalIgnoreCase)) {
                return CssColor.CurrentColor;
            }
        }
        // Stepping back one value lets ConsumeArgb32Color re-read the token just examined as an
        // identifier.
        reader.StepBack(1);
        Argb32Color? color = ConsumeArgb32Color(reader, errors);
        if (!color.HasValue) {
            return null;
        }
        return new CssColor(color.Value);
    }

    /// <summary>
    /// Like ConsumeColorDeclaration, but after the color and any whitespace HasImportant must hold.
    /// Otherwise the error names the kind of the next token.
    /// </summary>
    internal static BackgroundColor2? ConsumeBackgroundColorDeclaration(CssTokenReader reader, ItemCollection3 errors) {
        if (reader.HasImportant()) {
            errors.Add(new ParseError(reader.LookBehind(1) == null ? null : reader.LookBehind(1).Range(), "Value of 'background-color' CSS declaration is truncated, empty or invalid !important flag is present without a value"));
            return null;
        }
        ComponentValue value = reader.ConsumeNext();
        if (IsIdentifier(value)) {
            string keyword = ((IdentifierToken2)value.GetPreservedToken()).GetName();
            if ("inherit".Equals(keyword, StringComparison.OrdinalIgnoreCase)) {
                return BackgroundColor2.Inherit;
            }
            if ("initial".Equals(keyword, StringComparison.OrdinalIgnoreCase)) {
                return BackgroundColor2.Initial;
            }
            if ("unset".Equals(keyword, StringComparison.OrdinalIgnoreCase)) {
                return BackgroundColor2.Unset;
            }
            if ("currentColor".Equals(keyword, StringComparison.OrdinalIgnoreCase)) {
                // Here currentColor maps to BackgroundColor2.Color, not to a CurrentColor marker.
                return BackgroundColor2.Color;
            }
        }
        reader.StepBack(1);
        // After the step back, ConsumeColorOrCurrent re-reads the value, and its result is wrapped
        // by GetColor.
        BorderColor? color = ConsumeColorOrCurrent(reader, errors);
        if (!color.HasValue) {
            return null;
        }
        reader.ConsumeWhitespace();
        if (reader.HasImportant()) {
            return BackgroundColor2.GetColor(color.Value);
        }
        errors.Add(new ParseError(reader.NextToken().Range(), string.Format("'background-color' CSS declaration contains a valid value '{0}', but it should be followed only with EOF, semicolon or !important flag, while actually is followed by the '{1}' entity", color.Value.ToDisplayString(), reader.NextToken().ReadContentType())));
        return null;
    }

    /// <summary>
    /// True only for an ident preserved token; callers rely on it before casting to
    /// IdentifierToken2.
    /// </summary>
    private static bool IsIdentifier(ComponentValue value) {
        return value.ReadContentType() == ComponentValueType.PreservedToken
            && value.GetPreservedToken().Shape() == CssTokenType.IdentToken;
    }

    /// <summary>
    /// Whitespace, commas and '/' count as separators, so both comma and space syntax with a slash
    /// before alpha are accepted. The cast runs only after the DelimToken type check.
    /// </summary>
    private static bool IsSeparator(IShapeProvider token) {
        CssTokenType type = token.Shape();
        return type == CssTokenType.WhitespaceToken
            || type == CssTokenType.CommaToken
            || (type == CssTokenType.DelimToken && ((DelimToken)token).GetDelimiter() == '/');
    }

    /// <summary>
    /// Rounds away from zero: 50 gives 127.5, which becomes 128, and 100 gives 255.
    /// </summary>
    private static byte PercentToByte(int percent) {
        return (byte)Math.Round(percent * 2.55, 0, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// index counts pairs, so index 2 reads characters 4 and 5. On failure the ordinal, channel and
    /// format name go into the error message.
    /// </summary>
    private static bool TryParseHexComponent(HashSelector hash, string hex, int index, string ordinal, string component, string format, ItemCollection3 errors, out byte value) {
        string part = hex.Substring(index * 2, 2);
        if (byte.TryParse(part, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value)) {
            return true;
        }
        errors.Add(new ParseError(hash.Range(), string.Format("Cannot parse {0} component {1} ('{2}') of color in #{3} format", ordinal, component, part, format)));
        return false;
    }
}
