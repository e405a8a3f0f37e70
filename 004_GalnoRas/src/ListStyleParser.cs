/*
 * Parses one CSS component value into a ListStyleType and returns null for anything it does not
 * recognise. Quoted strings become custom list styles. Identifiers are first looked up as keywords
 * and otherwise matched against none, inherit, initial and unset.
 */
using System;

internal static class ListStyleParser
{
    internal static ListStyleType ParseListStyleType(CssTokenReader bdiy)
    {
        ComponentValue value = bdiy.azuf();
        if (value == null)
        {
            return null;
        }
        switch (value.ReadContentType())
        {
            // Simple blocks and function blocks are not accepted as list style values and give
            // null.
            case GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.SimpleBlock:
                return null;
            case GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.FunctionBlock:
                return null;
            case GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken:
                string strValue;
                IShapeProvider preservedToken = value.GetPreservedToken();
                if (preservedToken.Shape() == CssTokenType.StringToken)
                {
                    return ListStyleType.FromCustomString(((QuotedStringToken)preservedToken).GetName());
                }
                if (preservedToken.Shape() == CssTokenType.Ident)
                {
                    strValue = ((IdentifierToken2)preservedToken).GetName();
                    ListStyleType.ListStyleKeyword listStyleType = ListStyleType.ListStyleKeyword.autw(strValue);
                    // Any lookup result other than autg is returned as a keyword style; autg falls
                    // through to the names checked below.
                    if (listStyleType != ListStyleType.ListStyleKeyword.autg)
                    {
                        return ListStyleType.FromKeyword(listStyleType);
                    }
                    // The comparisons ignore case, so NONE and None match as well.
                    if (string.Equals(strValue, "none", StringComparison.OrdinalIgnoreCase))
                    {
                        return ListStyleType.ausw;
                    }
                    if (string.Equals(strValue, "inherit", StringComparison.OrdinalIgnoreCase))
                    {
                        return ListStyleType.ausy;
                    }
                    if (string.Equals(strValue, "initial", StringComparison.OrdinalIgnoreCase))
                    {
                        return ListStyleType.Initial;
                    }
                    if (string.Equals(strValue, "unset", StringComparison.OrdinalIgnoreCase))
                    {
                        return ListStyleType.auta;
                    }
                }
                // Other token types and unmatched identifiers give null.
                return null;
        }
        // Reached only for a content type that is not listed above. The message carries its name
        // and its numeric value cast through byte.
        throw new InvalidOperationException(string.Format("Internal error - Unknown value '{0}' ('{1}') of the '{2}' enumeration in the '{3}'", new object[]
        {
            value.ReadContentType(),
            (int)((byte)value.ReadContentType()),
            "ComponentValue.ContentType",
            "ListRecognizer.TryParseListStyleType"
        }));
    }
}
