/*
 * Models the nine known document type declarations as one struct holding a byte code. The code
 * selects the display name, the public and system identifiers, and the declaration text. Two Parse
 * overloads read a declaration with SelectorTokenizer and check one token at a time, returning
 * Undefined as soon as a token does not fit. After the keywords, a public and a system string are
 * matched as a pair against the known identifiers in FromIdentifiers. Kind 0 is Undefined, so
 * default(HtmlDoctype) equals Undefined.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

internal struct HtmlDoctype : IEquatable<HtmlDoctype>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HtmlDoctype Undefined = new HtmlDoctype(0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HtmlDoctype Html5 = new HtmlDoctype(1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HtmlDoctype Html401Strict = new HtmlDoctype(2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HtmlDoctype Html401Transitional = new HtmlDoctype(3);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HtmlDoctype Html401Frameset = new HtmlDoctype(4);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HtmlDoctype Xhtml10Strict = new HtmlDoctype(5);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HtmlDoctype Xhtml10Transitional = new HtmlDoctype(6);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HtmlDoctype Xhtml10Frameset = new HtmlDoctype(7);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HtmlDoctype Xhtml11 = new HtmlDoctype(8);

    /// <summary>
    /// Holds a code from 0 to 8, and the static fields above are the only values the private
    /// constructor is given here. Every text method throws InvalidEnumArgumentException for any
    /// other code.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte kind;

    private HtmlDoctype(byte kind)
    {
        this.kind = kind;
    }

    public string DisplayName()
    {
        if (kind == 0)
        {
            return "Undefined";
        }

        if (kind == 1)
        {
            return "HTML 5";
        }

        if (kind == 2)
        {
            return "HTML 4.01 Strict";
        }

        if (kind == 3)
        {
            return "HTML 4.01 Transitional";
        }

        if (kind == 4)
        {
            return "HTML 4.01 Frameset";
        }

        if (kind == 5)
        {
            return "XHTML 1.0 Strict";
        }

        if (kind == 6)
        {
            return "XHTML 1.0 Transitional";
        }

        if (kind == 7)
        {
            return "XHTML 1.0 Frameset";
        }

        if (kind == 8)
        {
            return "XHTML 1.1";
        }

        throw new InvalidEnumArgumentException();
    }

    /// <summary>
    /// The identifier text includes its double quotes, so ToString can insert it directly. HTML 5
    /// has no identifiers and returns an empty string.
    /// </summary>
    public string PublicIdentifier()
    {
        if (kind == 0)
        {
            return "Undefined";
        }

        if (kind == 1)
        {
            return string.Empty;
        }

        if (kind == 2)
        {
            return "\"-//W3C//DTD HTML 4.01//EN\"";
        }

        if (kind == 3)
        {
            return "\"-//W3C//DTD HTML 4.01 Transitional//EN\"";
        }

        if (kind == 4)
        {
            return "\"-//W3C//DTD HTML 4.01 Frameset//EN\"";
        }

        if (kind == 5)
        {
            return "\"-//W3C//DTD XHTML 1.0 Strict//EN\"";
        }

        if (kind == 6)
        {
            return "\"-//W3C//DTD XHTML 1.0 Transitional//EN\"";
        }

        if (kind == 7)
        {
            return "\"-//W3C//DTD XHTML 1.0 Frameset//EN\"";
        }

        if (kind == 8)
        {
            return "\"-//W3C//DTD XHTML 1.1//EN\"";
        }

        throw new InvalidEnumArgumentException();
    }

    public string SystemIdentifier()
    {
        if (kind == 0)
        {
            return "Undefined";
        }

        if (kind == 1)
        {
            return string.Empty;
        }

        if (kind == 2)
        {
            return "\"http://www.w3.org/TR/html4/strict.dtd\"";
        }

        if (kind == 3)
        {
            return "\"http://www.w3.org/TR/html4/loose.dtd\"";
        }

        if (kind == 4)
        {
            return "\"http://www.w3.org/TR/html4/frameset.dtd\"";
        }

        if (kind == 5)
        {
            return "\"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\"";
        }

        if (kind == 6)
        {
            return "\"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\"";
        }

        if (kind == 7)
        {
            return "\"http://www.w3.org/TR/xhtml1/DTD/xhtml1-frameset.dtd\"";
        }

        if (kind == 8)
        {
            return "\"http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd\"";
        }

        throw new InvalidEnumArgumentException();
    }

    public override string ToString()
    {
        if (kind == 0)
        {
            return "Undefined";
        }

        if (kind == 1)
        {
            return "<!DOCTYPE html>";
        }

        // Kinds 2 to 8 all use the same layout: "<!DOCTYPE HTML PUBLIC", then the quoted public
        // identifier, then the quoted system identifier, then ">".
        if (kind == 2 || kind == 3 || kind == 4 || kind == 5 || kind == 6 || kind == 7 || kind == 8)
        {
            return string.Format("{0} {1} {2} {3} {4}>", "<!DOCTYPE", "HTML", "PUBLIC", PublicIdentifier(), SystemIdentifier());
        }

        throw new InvalidEnumArgumentException();
    }

    /// <summary>
    /// Only the kind code is compared, so equality, hashing and both operators agree.
    /// </summary>
    public bool Equals(HtmlDoctype other)
    {
        return kind == other.kind;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (obj is HtmlDoctype)
        {
            return Equals((HtmlDoctype) obj);
        }

        return false;
    }

    public override int GetHashCode()
    {
        return kind.GetHashCode();
    }

    public static bool operator ==(HtmlDoctype left, HtmlDoctype right)
    {
        return left.kind == right.kind;
    }

    public static bool operator !=(HtmlDoctype left, HtmlDoctype right)
    {
        return left.kind != right.kind;
    }

    /// <summary>
    /// Blank or whitespace-only text gives Undefined. Otherwise the tokens must be "&lt;", "!",
    /// DOCTYPE and HTML in that order, with the keywords matched case-insensitively.
    /// </summary>
    internal static HtmlDoctype Parse(string text)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(text))
        {
            return Undefined;
        }

        TokenStream tokens = SelectorTokenizer.Tokenize(TextNormalizer.NormalizeText(text));
        // The first token is read without an end check.
        tokens.MoveNext();
        IShapeProvider token = tokens.Current();
        if (token.Shape() != CssTokenType.DelimToken || ((DelimToken) token).GetDelimiter() != '<')
        {
            return Undefined;
        }

        tokens.MoveNext();
        if (tokens.IsAtEnd())
        {
            return Undefined;
        }

        IShapeProvider token2 = tokens.Current();
        if (token2.Shape() != CssTokenType.DelimToken || ((DelimToken) token2).GetDelimiter() != '!')
        {
            return Undefined;
        }

        tokens.MoveNext();
        if (tokens.IsAtEnd())
        {
            return Undefined;
        }

        IShapeProvider token3 = tokens.Current();
        if (token3.Shape() != CssTokenType.IdentifierToken ||
            !((IdentifierToken2) token3).GetName().Equals("DOCTYPE", StringComparison.OrdinalIgnoreCase))
        {
            return Undefined;
        }

        tokens.MoveNext();
        if (tokens.IsAtEnd())
        {
            return Undefined;
        }

        IShapeProvider token4 = tokens.Current();
        if (token4.Shape() != CssTokenType.IdentifierToken)
        {
            return Undefined;
        }

        if (!((IdentifierToken2) token4).GetName().Equals("HTML", StringComparison.OrdinalIgnoreCase))
        {
            return Undefined;
        }

        tokens.MoveNext();
        if (tokens.IsAtEnd())
        {
            return Undefined;
        }

        IShapeProvider token5 = tokens.Current();
        // A ">" right after HTML means the short form, for example "<!DOCTYPE html>", which gives
        // Html5. This holds only when no tokens follow it.
        if (token5.Shape() == CssTokenType.DelimToken && ((DelimToken) token5).GetDelimiter() == '>')
        {
            tokens.MoveNext();
            if (!tokens.IsAtEnd())
            {
                return Undefined;
            }

            return Html5;
        }

        // The long form is PUBLIC, then two string tokens, then ">" as the final token. Any extra
        // or missing token gives Undefined.
        if (token5.Shape() != CssTokenType.IdentifierToken ||
            !((IdentifierToken2) token5).GetName().Equals("PUBLIC", StringComparison.OrdinalIgnoreCase))
        {
            return Undefined;
        }

        tokens.MoveNext();
        if (tokens.IsAtEnd())
        {
            return Undefined;
        }

        IShapeProvider token6 = tokens.Current();
        if (token6.Shape() != CssTokenType.StringToken)
        {
            return Undefined;
        }

        tokens.MoveNext();
        if (tokens.IsAtEnd())
        {
            return Undefined;
        }

        IShapeProvider token7 = tokens.Current();
        if (token7.Shape() != CssTokenType.StringToken)
        {
            return Undefined;
        }

        tokens.MoveNext();
        if (tokens.IsAtEnd())
        {
            return Undefined;
        }

        IShapeProvider token8 = tokens.Current();
        if (token8.Shape() != CssTokenType.DelimToken || ((DelimToken) token8).GetDelimiter() != '>')
        {
            return Undefined;
        }

        tokens.MoveNext();
        if (!tokens.IsAtEnd())
        {
            return Undefined;
        }

        return FromIdentifiers(token6, token7);
    }

    /// <summary>
    /// Reads only the trimmed label of the markup, which starts at the HTML keyword with no
    /// "&lt;!DOCTYPE" before it. A null markup gives Undefined.
    /// </summary>
    internal static HtmlDoctype Parse(DoctypeMarkup markup)
    {
        if (markup == null)
        {
            return Undefined;
        }

        StringComparison comparison = StringComparison.OrdinalIgnoreCase;
        TokenStream tokens = SelectorTokenizer.Tokenize(TextNormalizer.NormalizeText(markup.GetLabel().Trim()));
        tokens.MoveNext();
        IShapeProvider token = tokens.Current();
        if (token.Shape() != CssTokenType.IdentifierToken)
        {
            return Undefined;
        }

        if (!((IdentifierToken2) token).GetName().Equals("HTML", comparison))
        {
            return Undefined;
        }

        tokens.MoveNext();
        // A label that is only "HTML", in any case, gives Html5.
        if (tokens.IsAtEnd())
        {
            return Html5;
        }

        IShapeProvider token2 = tokens.Current();
        if (token2.Shape() != CssTokenType.IdentifierToken ||
            !((IdentifierToken2) token2).GetName().Equals("PUBLIC", comparison))
        {
            return Undefined;
        }

        tokens.MoveNext();
        if (tokens.IsAtEnd())
        {
            return Undefined;
        }

        IShapeProvider token3 = tokens.Current();
        if (token3.Shape() != CssTokenType.StringToken)
        {
            return Undefined;
        }

        tokens.MoveNext();
        if (tokens.IsAtEnd())
        {
            return Undefined;
        }

        IShapeProvider token4 = tokens.Current();
        if (token4.Shape() != CssTokenType.StringToken)
        {
            return Undefined;
        }

        // Exactly two strings must follow PUBLIC, and nothing may come after them.
        tokens.MoveNext();
        if (!tokens.IsAtEnd())
        {
            return Undefined;
        }

        return FromIdentifiers(token3, token4);
    }

    /// <summary>
    /// Both strings are formatted with double quotes so they can be compared, ignoring case, with
    /// the same quoted text that PublicIdentifier and SystemIdentifier return. A public identifier
    /// is accepted only together with its own system identifier. For example, the HTML 4.01 strict
    /// public identifier paired with the loose system identifier matches none of the pairs and
    /// gives Undefined.
    /// </summary>
    private static HtmlDoctype FromIdentifiers(IShapeProvider publicToken, IShapeProvider systemToken)
    {
        string publicId = ((QuotedStringToken) publicToken).FormatValue(QuoteType2.DoubleQuote);
        string systemId = ((QuotedStringToken) systemToken).FormatValue(QuoteType2.DoubleQuote);
        StringComparison comparisonType = StringComparison.OrdinalIgnoreCase;
        if (string.Equals(publicId, "\"-//W3C//DTD HTML 4.01//EN\"", comparisonType))
        {
            if (string.Equals(systemId, "\"http://www.w3.org/TR/html4/strict.dtd\"", comparisonType))
            {
                return Html401Strict;
            }
        }
        else if (string.Equals(publicId, "\"-//W3C//DTD HTML 4.01 Transitional//EN\"", comparisonType) &&
                 string.Equals(systemId, "\"http://www.w3.org/TR/html4/loose.dtd\"", comparisonType))
        {
            return Html401Transitional;
        }

        if (string.Equals(publicId, "\"-//W3C//DTD HTML 4.01 Frameset//EN\"", comparisonType) &&
            string.Equals(systemId, "\"http://www.w3.org/TR/html4/frameset.dtd\"", comparisonType))
        {
            return Html401Frameset;
        }

        if (string.Equals(publicId, "\"-//W3C//DTD XHTML 1.0 Strict//EN\"", comparisonType) &&
            string.Equals(systemId, "\"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\"", comparisonType))
        {
            return Xhtml10Strict;
        }

        if (string.Equals(publicId, "\"-//W3C//DTD XHTML 1.0 Transitional//EN\"", comparisonType) &&
            string.Equals(systemId, "\"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\"", comparisonType))
        {
            return Xhtml10Transitional;
        }

        if (string.Equals(publicId, "\"-//W3C//DTD XHTML 1.0 Frameset//EN\"", comparisonType) &&
            string.Equals(systemId, "\"http://www.w3.org/TR/xhtml1/DTD/xhtml1-frameset.dtd\"", comparisonType))
        {
            return Xhtml10Frameset;
        }

        if (string.Equals(publicId, "\"-//W3C//DTD XHTML 1.1//EN\"", comparisonType) &&
            string.Equals(systemId, "\"http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd\"", comparisonType))
        {
            return Xhtml11;
        }

        return Undefined;
    }
}
