/*
 * Reads one component value from a CSS token stream and turns it into a ListStyleType. A null
 * read, a function block or a simple block gives null. A quoted string token becomes a custom list
 * style from its text. An identifier goes through ListStyleKeyword.Parse and may come back as a
 * keyword or as one of the CSS-wide values. Any other preserved token also gives null, and a value
 * type outside the three handled cases reaches the final throw.
 */
using GalnoRas.HtmlCss.Css.Parsing;
using System;

internal static class CssKeywordParser
{
    internal static ListStyleType ParseFontSizeKeyword(CssTokenStream parser)
    {
        ComponentValueItem cv = parser.Read();
        if (cv == null)
        {
            return null;
        }

        switch (cv.GetValueType())
        {
            case ComponentValueType.FunctionBlock:
            case ComponentValueType.SimpleBlock:
                return null;
            case ComponentValueType.PreservedToken:
                IStyleToken token = cv.GetPreservedToken();
                if (token.GetTokenType() == CssTokenType.StringToken)
                {
                    // The string token's value is used as the custom style text as it stands.
                    return ListStyleType.FromCustomString(((QuotedStringToken)token).GetValue());
                }
                else if (token.GetTokenType() == CssTokenType.Identifier)
                {
                    string val1 = ((IdentifierNode)token).GetValue();
                    // If, for example, an identifier such as "NONE" parses to Disc, it is not the
                    // word disc, so it falls through to the case-insensitive checks below and
                    // returns ListStyleType.Inherit.
                    ListStyleType.ListStyleKeyword val = ListStyleType.ListStyleKeyword.Parse(val1);
                    // An identifier is returned as its keyword unless it parses to Disc without
                    // being the word "disc" itself. Only then are the four words below checked,
                    // each mapping to a CSS-wide value; anything else yields null.
                    if (val != ListStyleType.ListStyleKeyword.Disc || string.Equals(val1, "disc", StringComparison.OrdinalIgnoreCase))
                    {
                        return ListStyleType.FromKeyword(val);
                    }
                    else if (string.Equals(val1, "normal", StringComparison.OrdinalIgnoreCase))
                    {
                        return ListStyleType.Initial;
                    }
                    else if (string.Equals(val1, "none", StringComparison.OrdinalIgnoreCase))
                    {
                        return ListStyleType.Inherit;
                    }
                    else if (string.Equals(val1, "always", StringComparison.OrdinalIgnoreCase))
                    {
                        return ListStyleType.Unset;
                    }
                    else if (string.Equals(val1, "auto", StringComparison.OrdinalIgnoreCase))
                    {
                        return ListStyleType.Revert;
                    }
                }

                return null;
        }

        // The message carries the enum name, its numeric value through a byte cast, and the full
        // name of the class with the method name.
        throw new InvalidOperationException(string.Format("Unknown ComponentValueType value: {0}, type: {1}, context: {2}.{3}", cv.GetValueType(), (int)(byte)cv.GetValueType(), typeof(CssKeywordParser).FullName, nameof(ParseFontSizeKeyword)));
    }
}
