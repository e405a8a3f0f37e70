/*
 * Parses CSS color values from a token stream into nullable CssColor results, recording each
 * problem in the supplied RuleCollection. It accepts hash notation (3, 4, 6 or 8 hex digits),
 * identifiers (keywords and named colors) and two accepted function names with three channel
 * values and an optional alpha. The public entry points read one component value and route it by
 * value type. Each value type has its own private overload, and each overload either returns a
 * color or adds an error and returns null. Two wrapper methods first check a fixed set of keywords
 * and then rewind the stream so the color parser can re-read the same value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GalnoRas.HtmlCss.Css.Parsing;

internal static class ColorParser
{
    /// <summary>
    /// Maps each hex digit, in either case, to that digit repeated as a byte (digit times 0x11),
    /// which is how one-digit-per-channel hash colors expand: 'A' gives 0xAA = 170 and '3' gives
    /// 0x33 = 51. Only the 3- and 4-digit hash forms use it, and a missing key marks a character
    /// that is not a hex digit.
    /// </summary>
    private static readonly Dictionary<char, byte> hexToByte = new Dictionary<char, byte>(0x10)
    {
        {'0', 0 * 0x11},
        {'1', 1 * 0x11},
        {'2', 2 * 0x11},
        {'3', 3 * 0x11},
        {'4', 4 * 0x11},
        {'5', 5 * 0x11},
        {'6', 6 * 0x11},
        {'7', 7 * 0x11},
        {'8', 8 * 0x11},
        {'9', 9 * 0x11},
        {'a', 0xA * 0x11},
        {'A', 0xA * 0x11},
        {'b', 0xB * 0x11},
        {'B', 0xB * 0x11},
        {'c', 0xC * 0x11},
        {'C', 0xC * 0x11},
        {'d', 0xD * 0x11},
        {'D', 0xD * 0x11},
        {'e', 0xE * 0x11},
        {'E', 0xE * 0x11},
        {'f', 0xF * 0x11},
        {'F', 0xF * 0x11},
    };

    /// <summary>
    /// A null read means the stream has no value left, so the error is placed at the current
    /// token's target instead of at a value.
    /// </summary>
    internal static CssColor? ParseColor(CssTokenStream stream, RuleCollection errors)
    {
        ComponentValueItem value = stream.Read();
        if (value == null)
        {
            errors.Add(new FileLocation(stream.Current().GetTarget(), StringTable.Lookup(678524386)));
            return null;
        }
        // Hands the value to the overload that switches on its value type.
        return ParseColor(value, errors);
    }

    internal static CssColor? ParseColor(ComponentValueItem value, RuleCollection errors)
    {
        // Parenthesized blocks are never colors and are rejected. Function blocks and preserved
        // tokens each go to their own overload. Any other value type throws instead of recording
        // an error, so callers only get null results for the cases listed here.
        switch (value.GetValueType())
        {
            case ComponentValueType.SimpleBlock:
                errors.Add(new FileLocation(value.GetTarget(), string.Format(StringTable.Lookup(678524197), value.GetSimpleBlock().ToString())));
                return null;
            case ComponentValueType.FunctionBlock:
                return ParseColor(value.GetFunctionBlock(), errors);
            case ComponentValueType.PreservedToken:
                return ParseColor(value.GetPreservedToken(), errors);
            default:
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678500274), value.GetValueType(), (int)value.GetValueType(), StringTable.Lookup(678524071), StringTable.Lookup(678524038)));
        }
    }

    /// <summary>
    /// A null function records an error and then still throws, so the caller sees an exception
    /// rather than a null result.
    /// </summary>
    private static CssColor? ParseColor(ParenthesizedArguments function, RuleCollection errors)
    {
        if (function == null)
        {
            errors.Add(new FileLocation(null, StringTable.Lookup(678524157)));
            throw new ArgumentNullException(StringTable.Lookup(678523946));
        }

        string functionName = function.GetOwner().GetName();
        // Only the two function names looked up here are accepted, compared without regard to
        // case. Any other name falls through to the error just before the method ends.
        if (functionName.Equals(StringTable.Lookup(678523943), StringComparison.OrdinalIgnoreCase) || functionName.Equals(StringTable.Lookup(678523965), StringComparison.OrdinalIgnoreCase))
        {
            // Up to three channel bytes collect here. alpha is a short so that -1 can mean no
            // alpha value has been seen yet, while 0 to 255 hold a real alpha.
            var bytes = new List<byte>(3);
            short alpha = -1;
            for (int index = 0; index < function.GetArguments().Count; index++)
            {
                // Every argument must be a plain token. A nested block or function rejects the
                // whole color.
                if (function.GetArguments()[index].GetValueType() != ComponentValueType.PreservedToken)
                {
                    errors.Add(new FileLocation(function.GetTarget(), string.Format(StringTable.Lookup(678523914), functionName, function.GetArguments()[index].GetValueType().ToString(), index)));
                    return null;
                }
                IStyleToken token = function.GetArguments()[index].GetPreservedToken();
                // Whitespace, commas and '/' are skipped wherever they appear, so "10 20 30",
                // "10,20,30" and "10 20 30 / 50%" all reach the same values. Because of this, the
                // index in error messages counts separators too.
                if (token.GetTokenType() == CssTokenType.WhitespaceToken || token.GetTokenType() == CssTokenType.CommaToken)
                    continue;
                if (token.GetTokenType() == CssTokenType.DelimToken && ((DelimiterToken)token).GetCharacter() == '/')
                    continue;

                // Phase one fills the three channels in order. The state of bytes and alpha
                // decides which phase a token belongs to.
                if (bytes.Count < 3 && alpha == -1)
                {
                    if (token is IdentifierNode identifier)
                    {
                        string text = identifier.GetName();
                        // The keyword looked up here stands for a zero channel. Any other
                        // identifier in a channel position is an error.
                        if (string.Equals(StringTable.Lookup(678501645), text, StringComparison.OrdinalIgnoreCase))
                            bytes.Add(0);
                        else
                        {
                            errors.Add(new FileLocation(function.GetTarget(), string.Format(StringTable.Lookup(678513590), functionName, index, text)));
                            return null;
                        }
                    }
                    else if (token is ComponentBase component)
                    {
                        if (component is PercentageTokenNode percentage)
                        {
                            NumericValue2 number = percentage.GetOwner();
                            // A percentage must lie between 0 and 100 and must not have a minus
                            // sign.
                            if (number.GetSign() == NumericValue2.SignMode.Minus || number.ToSingle() > 100f)
                            {
                                errors.Add(new FileLocation(percentage.GetTarget(), string.Format(StringTable.Lookup(678513417), functionName, index, number.ToString())));
                                return null;
                            }
                            // Scales the percentage to 0..255, rounding halves away from zero:
                            // 100% gives 255 and 20% gives 51.
                            bytes.Add((byte)Math.Round((double)(number.ToSingle() * 2.55f), 0, MidpointRounding.AwayFromZero));
                        }
                        else if (component is NamedDimensionToken dimension)
                        {
                            // Numbers with units are never valid channel values.
                            errors.Add(new FileLocation(dimension.GetTarget(), string.Format(StringTable.Lookup(678513306), dimension.ToString(), index, functionName)));
                            return null;
                        }
                        else if (component is NumberToken numberToken)
                        {
                            NumericValue2 number = numberToken.GetOwner();
                            // Plain numbers are taken as whole channel values and must fall in
                            // 0..255. For example, 300 is rejected rather than clamped.
                            int whole = number.ToInt32();
                            if (whole < 0 || whole > 255)
                            {
                                errors.Add(new FileLocation(numberToken.GetTarget(), string.Format(StringTable.Lookup(678513161), functionName, index, whole)));
                                return null;
                            }
                            bytes.Add((byte)whole);
                        }
                        else
                        {
                            // Any other component subtype records an error and also throws, unlike
                            // the other rejections here, which only return null.
                            string message = string.Format(StringTable.Lookup(678513031), component.GetType().FullName, component.GetOwner());
                            errors.Add(new FileLocation(component.GetTarget(), message));
                            throw new InvalidOperationException(message);
                        }
                    }
                    else
                    {
                        errors.Add(new FileLocation(function.GetTarget(), string.Format(StringTable.Lookup(678512948), functionName, token.GetTokenType(), index)));
                        return null;
                    }
                }
                else if (bytes.Count == 3 && alpha == -1)
                {
                    if (token is IdentifierNode alphaIdentifier)
                    {
                        string text = alphaIdentifier.GetName();
                        // The same keyword that gives a zero channel gives a fully opaque alpha of
                        // 255 here.
                        if (string.Equals(StringTable.Lookup(678501645), text, StringComparison.OrdinalIgnoreCase))
                            alpha = 255;
                        else
                        {
                            errors.Add(new FileLocation(function.GetTarget(), string.Format(StringTable.Lookup(678512832), functionName, text)));
                            return null;
                        }
                    }
                    else if (token is ComponentBase alphaComponent)
                    {
                        if (alphaComponent is PercentageTokenNode alphaPercentage)
                        {
                            NumericValue2 number = alphaPercentage.GetOwner();
                            if (number.GetSign() == NumericValue2.SignMode.Minus || number.ToSingle() > 100f)
                            {
                                errors.Add(new FileLocation(alphaPercentage.GetTarget(), string.Format(StringTable.Lookup(678512728), functionName, number.ToString())));
                                return null;
                            }
                            // Percentage alpha uses the same 2.55 scaling and rounding as the
                            // channels, so 100% gives 255.
                            alpha = (byte)Math.Round((double)(number.ToSingle() * 2.55f), 0, MidpointRounding.AwayFromZero);
                        }
                        else if (alphaComponent is NamedDimensionToken alphaDimension)
                        {
                            errors.Add(new FileLocation(alphaDimension.GetTarget(), string.Format(StringTable.Lookup(678514479), alphaDimension.ToString(), functionName)));
                            return null;
                        }
                        else if (alphaComponent is NumberToken alphaNumber)
                        {
                            NumericValue2 number = alphaNumber.GetOwner();
                            // An integer alpha may only be 0 or 1, giving 0 or 255. Any other
                            // integer, such as 2, is an error.
                            if (number.GetNumberKind() == NumberKind.Integer)
                            {
                                number = alphaNumber.GetOwner();
                                if (number.ToWholeNumber() == 0)
                                {
                                    alpha = 0;
                                }
                                else
                                {
                                    number = alphaNumber.GetOwner();
                                    if (number.ToWholeNumber() == 1)
                                        alpha = 255;
                                    else
                                    {
                                        number = alphaNumber.GetOwner();
                                        errors.Add(new FileLocation(alphaNumber.GetTarget(), string.Format(StringTable.Lookup(678514524), functionName, number.ToString())));
                                        return null;
                                    }
                                }
                            }
                            else
                            {
                                number = alphaNumber.GetOwner();
                                // A decimal alpha must lie in 0..1.
                                if (number.ToDecimalNumber() < 0f || number.ToDecimalNumber() > 1f)
                                {
                                    number = alphaNumber.GetOwner();
                                    errors.Add(new FileLocation(alphaNumber.GetTarget(), string.Format(StringTable.Lookup(678514209), functionName, number.ToString())));
                                    return null;
                                }
                                number = alphaNumber.GetOwner();
                                // The scaled value is truncated by the byte cast, not rounded: 0.5
                                // gives 127.5, which becomes 127.
                                alpha = (byte)(number.ToDecimalNumber() * 255f);
                            }
                        }
                        else
                        {
                            string message = string.Format(StringTable.Lookup(678513031), alphaComponent.GetType().FullName, alphaComponent.GetOwner());
                            errors.Add(new FileLocation(alphaComponent.GetTarget(), message));
                            throw new InvalidOperationException(message);
                        }
                    }
                    else
                    {
                        errors.Add(new FileLocation(function.GetTarget(), string.Format(StringTable.Lookup(678514097), functionName, token.GetTokenType())));
                        return null;
                    }
                }
                else
                {
                    // Any value after the alpha is an error, so a color has at most four values.
                    errors.Add(new FileLocation(function.GetTarget(), string.Format(StringTable.Lookup(678513987), functionName, token.GetTokenType(), token.ToString(), index)));
                    return null;
                }
            }
            // Too few channels, including an empty argument list, is an error that reports how
            // many channels were found.
            if (bytes.Count < 3)
            {
                errors.Add(new FileLocation(function.GetTarget(), string.Format(StringTable.Lookup(678513727), functionName, bytes.Count)));
                return null;
            }
            // Without an alpha the result is a plain RGB color. Otherwise the three channels and
            // the alpha, as its final argument, are packed together.
            if (alpha == -1)
                return CssColor.FromRgb(RgbColor.FromRgb(bytes[0], bytes[1], bytes[2]));
            return CssColor.FromColor(PackedColor.FromArgb(bytes[0], bytes[1], bytes[2], (byte)alpha));
        }
        errors.Add(new FileLocation(function.GetTarget(), string.Format(StringTable.Lookup(678511542), function.GetOwner().GetName())));
        return null;
    }

    /// <summary>
    /// Handles a single token: hash colors, identifiers, or an error for any other token type.
    /// </summary>
    private static CssColor? ParseColor(IStyleToken token, RuleCollection errors)
    {
        if (token == null)
        {
            errors.Add(new FileLocation(null, StringTable.Lookup(678511608)));
            return null;
        }
        if (token is HashValueToken hash)
        {
            string text = hash.GetName();
            switch (text.Length)
            {
                // Each of the three digits is doubled through the table: "f80" gives 255, 136, 0.
                // A character that is not a hex digit jumps to the default length error.
                case 3:
                    {
                        var c0 = text[0];
                        var c1 = text[1];
                        var c2 = text[2];
                        if (!hexToByte.ContainsKey(c0) || !hexToByte.ContainsKey(c1) || !hexToByte.ContainsKey(c2))
                            goto default;
                        return CssColor.FromColor(RgbColor.FromRgb(hexToByte[c0], hexToByte[c1], hexToByte[c2]));
                    }
                // Four digits expand the same way. The fourth digit goes in as the last argument
                // of the packed color.
                case 4:
                    {
                        var c0 = text[0];
                        var c1 = text[1];
                        var c2 = text[2];
                        var c3 = text[3];
                        if (!hexToByte.ContainsKey(c0) || !hexToByte.ContainsKey(c1) || !hexToByte.ContainsKey(c2) || !hexToByte.ContainsKey(c3))
                            goto default;
                        return CssColor.FromValue(PackedColor.FromArgb(hexToByte[c0], hexToByte[c1], hexToByte[c2], hexToByte[c3]));
                    }
                // Six digits are read as three two-digit hex pairs: "ff8000" gives 255, 128, 0.
                // AllowHexSpecifier accepts only bare hex digits, so signs, spaces and a "0x"
                // prefix fail. The error names the pair that failed.
                case 6:
                    {
                        var hex0 = text.Substring(0, 2);
                        if (!byte.TryParse(hex0, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out byte b0))
                        {
                            errors.Add(new FileLocation(hash.GetTarget(), string.Format(StringTable.Lookup(678511558), StringTable.Lookup(678511385), StringTable.Lookup(678511383), hex0, StringTable.Lookup(678511471))));
                            return null;
                        }
                        var hex1 = text.Substring(2, 2);
                        if (!byte.TryParse(hex1, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out byte b1))
                        {
                            errors.Add(new FileLocation(hash.GetTarget(), string.Format(StringTable.Lookup(678511558), StringTable.Lookup(678511482), StringTable.Lookup(678511472), hex1, StringTable.Lookup(678511471))));
                            return null;
                        }
                        var hex2 = text.Substring(4, 2);
                        if (!byte.TryParse(hex2, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out byte b2))
                        {
                            errors.Add(new FileLocation(hash.GetTarget(), string.Format(StringTable.Lookup(678511558), StringTable.Lookup(678511432), StringTable.Lookup(678511430), hex2, StringTable.Lookup(678511471))));
                            return null;
                        }
                        return CssColor.FromColor(RgbColor.FromRgb(b0, b1, b2));
                    }
                // Eight digits give four hex pairs, parsed and reported the same way as the
                // six-digit form, with the fourth pair as the last argument of the packed color.
                case 8:
                    {
                        var byte0 = text.Substring(0, 2);
                        if (!byte.TryParse(byte0, NumberStyles.AllowHexSpecifier,
                                CultureInfo.InvariantCulture, out byte b0))
                        {
                            errors.Add(new FileLocation(hash.GetTarget(),
                                string.Format(StringTable.Lookup(678511558),
                                    StringTable.Lookup(678511385), StringTable.Lookup(678511383), byte0, StringTable.Lookup(678511454))));
                            return null;
                        }

                        var byte1 = text.Substring(2, 2);
                        if (!byte.TryParse(byte1, NumberStyles.AllowHexSpecifier,
                                CultureInfo.InvariantCulture, out byte b1))
                        {
                            errors.Add(new FileLocation(hash.GetTarget(),
                                string.Format(StringTable.Lookup(678511558),
                                    StringTable.Lookup(678511482), StringTable.Lookup(678511472), byte1, StringTable.Lookup(678511454))));
                            return null;
                        }

                        var byte2 = text.Substring(4, 2);
                        if (!byte.TryParse(byte2, NumberStyles.AllowHexSpecifier,
                                CultureInfo.InvariantCulture, out byte b2))
                        {
                            errors.Add(new FileLocation(hash.GetTarget(),
                                string.Format(StringTable.Lookup(678511558),
                                    StringTable.Lookup(678511432), StringTable.Lookup(678511430), byte2, StringTable.Lookup(678511454))));
                            return null;
                        }

                        var byte3 = text.Substring(6, 2);
                        if (!byte.TryParse(byte3, NumberStyles.AllowHexSpecifier,
                                CultureInfo.InvariantCulture, out byte b3))
                        {
                            errors.Add(new FileLocation(hash.GetTarget(),
                                string.Format(StringTable.Lookup(678511558),
                                    StringTable.Lookup(678511279), StringTable.Lookup(678511269), byte3, StringTable.Lookup(678511454))));
                            return null;
                        }

                        return CssColor.FromValue(PackedColor.FromArgb(b0, b1, b2, b3));
                    }
                // Other lengths, such as 5 or 7 digits, end here, and so do the short forms with
                // invalid digits. The message includes the text and its length.
                default:
                    errors.Add(new FileLocation(hash.GetTarget(), string.Format(StringTable.Lookup(678511293), text, text.Length)));
                    return null;
            }
        }
        // Identifiers are tested in a fixed order: the current-color keyword, then two transparent
        // keywords, then ValueKind names, then named colors. An earlier match hides a later one
        // with the same name.
        if (token is IdentifierNode identifier)
        {
            if (string.Equals(identifier.GetName(), StringTable.Lookup(678488375), StringComparison.OrdinalIgnoreCase))
                return CssColor.CurrentColor2;
            if (string.Equals(identifier.GetName(), StringTable.Lookup(678511134), StringComparison.OrdinalIgnoreCase) ||
                string.Equals(identifier.GetName(), StringTable.Lookup(678488324), StringComparison.OrdinalIgnoreCase))
                return CssColor.Transparent2;
            if (ValueKind.TryParse(identifier.GetName(), out ValueKind kind))
                return CssColor.FromValue(kind);
            if (RgbColor.NamedColors.TryGetColor(identifier.GetName(), out RgbColor named))
                return CssColor.FromValue(named);
            errors.Add(new FileLocation(identifier.GetTarget(), string.Format(StringTable.Lookup(678511210), identifier.GetName())));
            return null;
        }
        // Any token that is neither a hash nor an identifier is reported together with its type.
        errors.Add(new FileLocation(token.GetTarget(), string.Format(StringTable.Lookup(678511010), token.ToString(), token.GetTokenType())));
        return null;
    }

    /// <summary>
    /// Reads either one of five keywords, which map to the preset FlaggedValue levels, or a color
    /// wrapped as an OptionalValue with a false flag.
    /// </summary>
    internal static FlaggedValue<OptionalValue> ParseColorLiteral(CssTokenStream stream, RuleCollection errors)
    {
        if (stream.IsAtStopper())
        {
            // The error is placed at the next value's target when one exists, and has no location
            // otherwise.
            errors.Add(new FileLocation(stream.PeekRelative(1) == null ? null : stream.PeekRelative(1).GetTarget(), StringTable.Lookup(678511099)));
            return null;
        }
        ComponentValueItem value = stream.Read();
        if (value.GetValueType() == ComponentValueType.PreservedToken && value.GetPreservedToken().GetTokenType() == CssTokenType.IdentToken)
        {
            string keyword = ((IdentifierNode)value.GetPreservedToken()).GetName();
            if (StringTable.Lookup(678468093).Equals(keyword, StringComparison.OrdinalIgnoreCase))
                return FlaggedValue<OptionalValue>.Level1;
            if (StringTable.Lookup(678468047).Equals(keyword, StringComparison.OrdinalIgnoreCase))
                return FlaggedValue<OptionalValue>.Level2;
            if (StringTable.Lookup(678467897).Equals(keyword, StringComparison.OrdinalIgnoreCase))
                return FlaggedValue<OptionalValue>.Level5;
            if (StringTable.Lookup(678468057).Equals(keyword, StringComparison.OrdinalIgnoreCase))
                return FlaggedValue<OptionalValue>.Level3;
            if (StringTable.Lookup(678468052).Equals(keyword, StringComparison.OrdinalIgnoreCase))
                return FlaggedValue<OptionalValue>.Level4;
        }
        // Read consumed the value, so stepping back one lets ParseColor read the same value again.
        // Without this step the value after it would be parsed instead.
        stream.Rewind(1);
        CssColor? color = ParseColor(stream, errors);
        if (!color.HasValue)
        {
            // This general error is added on top of whatever ParseColor already recorded.
            errors.Add(new FileLocation(stream.Current().GetTarget(), StringTable.Lookup(678510868)));
            return null;
        }
        return new FlaggedValue<OptionalValue>(OptionalValue.FromValue(color.Value), false);
    }

    /// <summary>
    /// Works like ParseColorLiteral, but adds one keyword that maps to ColorSetting.Default and
    /// requires nothing except whitespace to follow the color.
    /// </summary>
    internal static FlaggedValue<ColorSetting> ParseColorOrFunction(CssTokenStream stream, RuleCollection errors)
    {
        if (stream.IsAtStopper())
        {
            errors.Add(new FileLocation(stream.PeekRelative(1) == null ? null : stream.PeekRelative(1).GetTarget(), StringTable.Lookup(678510938)));
            return null;
        }
        ComponentValueItem value = stream.Read();
        if (value.GetValueType() == ComponentValueType.PreservedToken && value.GetPreservedToken().GetTokenType() == CssTokenType.IdentToken)
        {
            string keyword = ((IdentifierNode)value.GetPreservedToken()).GetName();
            if (StringTable.Lookup(678468093).Equals(keyword, StringComparison.OrdinalIgnoreCase))
                return FlaggedValue<ColorSetting>.Level1;
            if (StringTable.Lookup(678468047).Equals(keyword, StringComparison.OrdinalIgnoreCase))
                return FlaggedValue<ColorSetting>.Level2;
            if (StringTable.Lookup(678467897).Equals(keyword, StringComparison.OrdinalIgnoreCase))
                return FlaggedValue<ColorSetting>.Level5;
            if (StringTable.Lookup(678468057).Equals(keyword, StringComparison.OrdinalIgnoreCase))
                return FlaggedValue<ColorSetting>.Level3;
            if (StringTable.Lookup(678468052).Equals(keyword, StringComparison.OrdinalIgnoreCase))
                return FlaggedValue<ColorSetting>.Level4;
            // This is the keyword that the token parser treats as current color, so in this entry
            // point it gives the default setting and never reaches ParseColor.
            if (StringTable.Lookup(678488375).Equals(keyword, StringComparison.OrdinalIgnoreCase))
                return new FlaggedValue<ColorSetting>(ColorSetting.Default, false);
        }
        stream.Rewind(1);
        CssColor? color = ParseColor(stream, errors);
        // Unlike ParseColorLiteral, a failed color adds no extra error here and relies on what
        // ParseColor recorded.
        if (!color.HasValue)
            return null;
        // After trailing whitespace the stream must be at a stopper. For example, "red blue" fails
        // at "blue", and the error reports the color and the type of the extra value.
        stream.ConsumeWhitespace();
        if (stream.IsAtStopper())
            return new FlaggedValue<ColorSetting>(new ColorSetting(color.Value), false);
        errors.Add(new FileLocation(stream.PeekNext().GetTarget(), string.Format(StringTable.Lookup(678510790), color.Value.ToString(), stream.PeekNext().GetValueType())));
        return null;
    }
}
