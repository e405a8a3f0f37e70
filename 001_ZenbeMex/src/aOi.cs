/// <summary>
/// Writes a color table through a writer and converts ue color values to and from text. Write gets
/// the writer from the context and emits a header string. It then writes three keyed components for
/// each table entry. ColorText.Parse runs one combined regular expression and takes the branch for
/// the first capture group that MN.t accepts. Depending on the group, it builds a ue from kind,
/// shade, state and level codes, from a name lookup, or from a hex string given to IUb.U. ToText
/// turns those same codes back into words, and otherwise produces a name from cCo.c or a #rgb or
/// #rrggbb string.
/// </summary>
internal static class ColorTableWriter
{
    internal static void Write(SCi context)
    {
        ZCQ writer = context.q();
        writer.g();
        writer.s(YFP.O(-746116230));
        writer.Y();
        // The loop starts at 1, so table entry 0 is never written, and the bound is read again
        // from b() on every pass.
        for (int index = 1; index < context.x().b(); index++)
        {
            ue color = context.x()[index];
            // Each entry is written as the three components JK, GK and ZK, which ToText also
            // formats as hex digit pairs.
            writer.f(YFP.O(-746117846), color.JK());
            writer.f(YFP.O(-746117859), color.GK());
            writer.f(YFP.O(-746117886), color.ZK());
            // Y() also follows the header, so one Y() closes the header and each entry.
            writer.Y();
        }

        // I() and the final g() balance the g() that opened the table.
        writer.I();
        writer.g();
    }
}

internal static class ColorText
{
    /// <summary>
    /// All three patterns are compiled once and ignore case. ComponentPattern matches up to three
    /// two-digit hex groups, and OffsetPattern matches an optional sign, one or two digits and a
    /// percent sign.
    /// </summary>
    private static readonly System.Text.RegularExpressions.Regex
        ColorPattern = new System.Text.RegularExpressions.Regex(
            "(A-|Automatic$)|^(System(Text|Background)|(Window|Control|GrayText|3DShadow|Menu|MenuBar|InfoBack|MenuHighlight)(?>Text|Frame)|Hotlight|Active(?>Caption|Border)|(ButtonHighlight|ButtonShadow)$)|^(Auto\\d|(?<c>(Dark|Light)|Transparent|(Inactive|Active)(?>Caption(Text)?|Border))(?>Red|Green|Blue)?)\\.([A-Z]\\w*)$|^(Shadow|ButtonFace|AppWorkspace|ButtonTrack)",
            System.Text.RegularExpressions.RegexOptions.Compiled |
            System.Text.RegularExpressions.RegexOptions.IgnoreCase),
        ComponentPattern = new System.Text.RegularExpressions.Regex(
            @"(?>(?<d>[0-9A-F]{2})?)(?>(?<v>[0-9A-F]{2})?)(?>(?<c>[0-9A-F]{2}))",
            System.Text.RegularExpressions.RegexOptions.Compiled |
            System.Text.RegularExpressions.RegexOptions.IgnoreCase),
        OffsetPattern = new System.Text.RegularExpressions.Regex(@"(?>(?<d>[+|-]))?(?>(?<v>[0-9]{1,2}))\%",
            System.Text.RegularExpressions.RegexOptions.Compiled |
            System.Text.RegularExpressions.RegexOptions.IgnoreCase);

    internal static ue Parse(string text)
    {
        // The match is not checked for success, and a failed match leaves every group empty. The
        // branches below are tested in a fixed order, and the first group that MN.t accepts wins.
        System.Text.RegularExpressions.Match match = ColorText.ColorPattern.Match(text);
        string systemColor = match.Groups[2].Value;
        string namedColor = match.Groups[8].Value;
        string hexColor = match.Groups[6].Value;
        string otherHexColor = match.Groups[10].Value;
        string shortHex = match.Groups[12].Value;
        string singleDigit = match.Groups[13].Value;
        if (MN.t(systemColor))
        {
            // 239 is the kind that ToText checks through oK(). Shade codes 240 to 243 and state
            // codes 1 to 3 are the same codes ToText maps back to words.
            int kind = 239;
            string token = match.Groups[3].Value;
            int shade;
            if (token == "3D")
            {
                shade = 240;
            }
            else if (token == "Dark")
            {
                shade = 241;
            }
            else if (token == "Light")
            {
                shade = 242;
            }
            else if (token == "Transparent")
            {
                shade = 243;
            }
            else
            {
                // An unknown shade word throws, and the message includes the whole input.
                throw new System.InvalidOperationException(FormatParseError(text));
            }

            token = match.Groups[4].Value;
            int state;
            if (token == "Active")
            {
                state = 1;
            }
            else if (token == "Inactive")
            {
                state = 2;
            }
            else if (token == "Auto")
            {
                state = 3;
            }
            else
            {
                throw new System.InvalidOperationException(FormatParseError(text));
            }

            // The level is read by bu.W, and ToText writes it back as ZK() followed by " %".
            int level = bu.W(match.Groups[5].Value);
            return new ue(kind, shade, state, level);
        }
        else if (MN.t(namedColor))
        {
            // Three fixed names map to ue constants, and any other name is resolved by cCo.v.
            if (namedColor == "Window")
                return ue.lK;
            if (namedColor == "ButtonFace")
                return ue.m;
            if (namedColor == "ButtonShadow")
                return ue.kK;
            return cCo.v(namedColor);
        }
        else if (MN.t(hexColor))
        {
            return IUb.U(hexColor);
        }
        else if (MN.t(otherHexColor))
        {
            return IUb.U(otherHexColor);
        }
        else if (MN.t(shortHex))
        {
            // Each character is doubled, so "f0a" becomes "ff00aa" before conversion.
            System.Text.StringBuilder builder = new System.Text.StringBuilder(6);
            int index = 0;
            for (index = 0; index < shortHex.Length; index++)
            {
                char ch = shortHex[index];
                builder.Append(ch);
                builder.Append(ch);
            }

            return IUb.U(builder.ToString());
        }
        else if (MN.t(singleDigit))
        {
            // Only the character at index 1 is used, doubled after "0x": "x7" gives "0x77". The
            // text needs at least two characters.
            System.Text.StringBuilder digitBuilder = new System.Text.StringBuilder(6);
            digitBuilder.Append("0x");
            digitBuilder.Append(singleDigit[1]);
            digitBuilder.Append(singleDigit[1]);
            return IUb.U(digitBuilder.ToString());
        }
        else
        {
            throw new System.InvalidOperationException(FormatParseError(text));
        }
    }

    internal static string ToText(ue color)
    {
        // By default the short hex form is allowed and no upper-casing is applied.
        return ToText(color, true, false);
    }

    internal static string ToText(ue color, bool allowShortHex, bool upperCase)
    {
        // A color for which vr() is true gives "ButtonShadow" before any other form is tried.
        if (color.vr())
        {
            return "ButtonShadow";
        }

        System.Text.StringBuilder builder;
        int value;
        if (color.oK() == 239)
        {
            builder = new System.Text.StringBuilder();
            // JK values of 240 or more take the word form. Below that, only 17 is recognised, as
            // "Window", and anything else returns null.
            if (color.JK() >= 240)
            {
                value = color.JK();
                switch (value)
                {
                    case 240:
                        builder.Append("3D");
                        break;
                    case 241:
                        builder.Append("Dark");
                        break;
                    case 242:
                        builder.Append("Light");
                        break;
                    case 243:
                        builder.Append("Transparent");
                        break;
                    default:
                        return null;
                }

                value = color.GK();
                switch (value)
                {
                    case 1:
                        builder.Append("Active");
                        break;
                    case 2:
                        builder.Append("Inactive");
                        break;
                    case 3:
                        builder.Append("Auto");
                        break;
                    default:
                        return null;
                }

                // For example, shade 241, state 1 and ZK 20 give "DarkActive20 %".
                builder.AppendFormat("{0} %", color.ZK());
            }
            else
            {
                value = color.JK();
                if (value == 17)
                {
                    builder.Append("Window");
                }
                else
                {
                    return null;
                }
            }

            return builder.ToString();
        }

        // A name from cCo.c is preferred over hex, and an empty string means no name exists.
        string name = cCo.c(color);
        if (name != string.Empty)
        {
            return name;
        }

        // The short form needs kind 255 and every component with equal high and low nibbles. For
        // example, 0x33, 0xCC and 0x00 each pass, giving one digit each. upperCase is not applied
        // to this form.
        if (allowShortHex && color.oK() == 255 && IsDoubledDigit(color.JK()) && IsDoubledDigit(color.GK()) && IsDoubledDigit(color.ZK()))
        {
            return string.Format("#{0}{1}{2}", ToShortHexDigit(color.JK()), ToShortHexDigit(color.GK()), ToShortHexDigit(color.ZK()));
        }
        else
        {
            // Only this six-digit form is upper-cased when requested.
            string hex = string.Format("#{0}{1}{2}", ToHex(color.JK()), ToHex(color.GK()), ToHex(color.ZK()));
            if (upperCase)
            {
                return hex.ToUpper();
            }
            else
            {
                return hex;
            }
        }
    }

    internal static ue ParseComponents(string text)
    {
        System.Text.RegularExpressions.MatchCollection matches = ComponentPattern.Matches(text);
        // Null is returned unless there are exactly three matches and the first match's group 1
        // contains "#".
        if (matches.Count != 3 || !matches[0].Groups[1].Value.Contains("#"))
        {
            return null;
        }

        // int.Parse reads each value as decimal and throws FormatException on non-digit
        // characters.
        int red = int.Parse(matches[0].Groups[2].Value);
        int green = int.Parse(matches[1].Groups[2].Value);
        int blue = int.Parse(matches[2].Groups[2].Value);
        return ue.DK(red, green, blue);
    }

    internal static int ParseOffset(string text)
    {
        System.Text.RegularExpressions.Match match = OffsetPattern.Match(text);
        // A group starting with "Inactive" gives a positive offset and one starting with "Active"
        // a negative one. Any other value, including that of a failed match, gives 0.
        if (match.Groups[1].Value.StartsWith("Inactive", System.StringComparison.InvariantCulture))
        {
            return int.Parse(match.Groups[2].Value);
        }
        else if (match.Groups[1].Value.StartsWith("Active", System.StringComparison.InvariantCulture))
        {
            return -int.Parse(match.Groups[2].Value);
        }
        else
            return 0;
    }

    private static string FormatParseError(string text)
    {
        return string.Format("GBaColor: Cannot parse ShdColor '{0}'", text);
    }

    private static string ToHex(int value)
    {
        return bu.f(value);
    }

    private static string ToShortHexDigit(int value)
    {
        // value % 16 keeps the low nibble, which IsDoubledDigit has already checked equals the
        // high one.
        return bu.L(value % 16);
    }

    private static bool IsDoubledDigit(int value)
    {
        // For example, 0x77 is 119, and 119 / 16 = 7 = 119 % 16, so it is true. 0x78 is 120, which
        // gives 7 against 8, so it is false.
        return value / 16 == value % 16;
    }
}
