using System;
using System.ComponentModel;
using GalnoRas.Editor.HtmlCss.Serialization;

/// <summary>
/// Document types.
/// </summary>
internal struct HtmlDocType : IEquatable<HtmlDocType>
{
    /// <summary>
    /// One byte holds the type, 0 to 8 in the fields below. A default HtmlDocType holds 0, so it
    /// equals Undefined.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte value;

    private HtmlDocType(byte value)
    {
        this.value = value;
    }

    /// <summary>
    /// No document type specified.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly HtmlDocType Undefined = new HtmlDocType(0);
    /// <summary>
    /// Html 5 document type.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly HtmlDocType Html5 = new HtmlDocType(1);
    /// <summary>
    /// Html 4.01 Strict document type.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly HtmlDocType Html401Strict = new HtmlDocType(2);
    /// <summary>
    /// Html 4.01 Transitional  document type.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly HtmlDocType Html401Transitional = new HtmlDocType(3);
    /// <summary>
    /// Html 4.01 Frameset document type.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly HtmlDocType Html401Frameset = new HtmlDocType(4);
    /// <summary>
    /// XHtml 1.0 Strict document type.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly HtmlDocType Xhtml10Strict = new HtmlDocType(5);
    /// <summary>
    /// XHtml 1.0 Transitional document type.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly HtmlDocType Xhtml10Transitional = new HtmlDocType(6);
    /// <summary>
    /// XHtml 1.0 Frameset document type.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly HtmlDocType Xhtml10Frameset = new HtmlDocType(7);
    /// <summary>
    /// XHtml 1.1 document type.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly HtmlDocType Xhtml11 = new HtmlDocType(8);

    /// <summary>
    /// Returns the document type name.
    /// </summary>
    /// <returns>The document type name.</returns>
    public string GetName()
    {
        switch (this.value)
        {
            case 0: return "Undefined";
            case 1: return "HTML 5";
            case 2: return "HTML 4.01 Strict";
            case 3: return "HTML 4.01 Transitional";
            case 4: return "HTML 4.01 Frameset";
            case 5: return "XHTML 1.0 Strict";
            case 6: return "XHTML 1.0 Transitional";
            case 7: return "XHTML 1.0 Frameset";
            case 8: return "XHTML 1.1";
        }
        // Reached only for a value outside 0 to 8, which none of the fields here creates.
        throw new InvalidEnumArgumentException();
    }

    /// <summary>
    /// Returns the public identifiers.
    /// </summary>
    /// <returns>The public identifiers.</returns>
    public string GetPublicId()
    {
        switch (this.value)
        {
            // Undefined returns the word itself, not an empty string, and Html5 has no identifier.
            // The other identifiers keep their surrounding double quotes, so ToString and
            // FromIdentifiers use them as is.
            case 0: return "Undefined";
            case 1: return "";
            case 2: return "\"-//W3C//DTD HTML 4.01//EN\"";
            case 3: return "\"-//W3C//DTD HTML 4.01 Transitional//EN\"";
            case 4: return "\"-//W3C//DTD HTML 4.01 Frameset//EN\"";
            case 5: return "\"-//W3C//DTD XHTML 1.0 Strict//EN\"";
            case 6: return "\"-//W3C//DTD XHTML 1.0 Transitional//EN\"";
            case 7: return "\"-//W3C//DTD XHTML 1.0 Frameset//EN\"";
            case 8: return "\"-//W3C//DTD XHTML 1.1//EN\"";
        }
        throw new InvalidEnumArgumentException();
    }

    /// <summary>
    /// Returns the system identifiers.
    /// </summary>
    /// <returns>The system identifiers.</returns>
    public string GetSystemId()
    {
        switch (this.value)
        {
            // Same rules as GetPublicId: Undefined gives its name, Html5 nothing, the rest a
            // double-quoted identifier.
            case 0: return "Undefined";
            case 1: return "";
            case 2: return "\"http://www.w3.org/TR/html4/strict.dtd\"";
            case 3: return "\"http://www.w3.org/TR/html4/loose.dtd\"";
            case 4: return "\"http://www.w3.org/TR/html4/frameset.dtd\"";
            case 5: return "\"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\"";
            case 6: return "\"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\"";
            case 7: return "\"http://www.w3.org/TR/xhtml1/DTD/xhtml1-frameset.dtd\"";
            case 8: return "\"http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd\"";
        }
        throw new InvalidEnumArgumentException();
    }

    /// <summary>
    /// Returns the string representation of the document type.
    /// </summary>
    /// <returns>The string representation of the document type.</returns>
    public override string ToString()
    {
        switch (this.value)
        {
            // Undefined renders as the plain word, not as a declaration.
            case 0: return "Undefined";
            case 1: return "<!DOCTYPE html>";
            case 2: 
            case 3:
            case 4:
            case 5: 
            case 6:
            case 7:
            case 8:
                // Single spaces join the parts: "<!DOCTYPE HTML PUBLIC", the quoted public id, the
                // quoted system id, then ">". Html5 uses the short form instead.
                return string.Format("{0} {1} {2} {3} {4}>", "<!DOCTYPE", "HTML", "PUBLIC", this.GetPublicId(), this.GetSystemId());
        }
        throw new InvalidEnumArgumentException();
    }

    /// <summary>
    /// Determines whether the instances are equal.
    /// </summary>
    /// <param name="other">The other instance to compare with.</param>
    /// <returns>True if the instances are equal, otherwise false.</returns>
    public bool Equals(HtmlDocType other)
    {
        // Equality, hashing and both operators look only at the byte, so they always agree.
        return this.value == other.value;
    }

    /// <summary>
    /// Determines whether the instances are equal.
    /// </summary>
    /// <param name="obj">The other instance to compare with.</param>
    /// <returns>True if the instances are equal, otherwise false.</returns>
    public override bool Equals(object obj)
    {
        if (obj is null)
        {
            return false;
        }
        // Null and boxed values of any other type are unequal.
        return obj is HtmlDocType documentType && this.Equals(documentType);
    }

    /// <summary>
    /// Returns the hash code.
    /// </summary>
    /// <returns>The hash code.</returns>
    public override int GetHashCode()
    {
        return this.value.GetHashCode();
    }

    /// <summary>
    /// Determines whether the instances are equal.
    /// </summary>
    /// <param name="first">The first instance to compare.</param>
    /// <param name="second">The second instance to compare.</param>
    /// <returns>True if the instances are equal, otherwise false.</returns>
    public static bool operator ==(HtmlDocType first, HtmlDocType second)
    {
        return first.value == second.value;
    }

    /// <summary>
    /// Determines whether the instances are different.
    /// </summary>
    /// <param name="first">The first instance to compare.</param>
    /// <param name="second">The second instance to compare.</param>
    /// <returns>True if the instances are different, otherwise false.</returns>
    public static bool operator !=(HtmlDocType first, HtmlDocType second)
    {
        return first.value != second.value;
    }

    /// <summary>
    /// Parses the document type from its declaration.
    /// </summary>
    /// <param name="value">The declaration to parse.</param>
    /// <returns>The parsed document type.</returns>
    internal static HtmlDocType Parse(string value)
    {
        // Parses a full declaration such as "<!DOCTYPE html>". Whitespace may sit before, between
        // and after tokens, and keywords match in any case. Any mismatch, early end or trailing
        // text gives Undefined.
        if (TextDirectionAlt.IsNullOrEmpty(value))
        {
            return Undefined;
        }
        StringComparison comparison = StringComparison.OrdinalIgnoreCase;
        // Split with the CSS tokenizer, so "<", "!" and ">" come as delimiter tokens and DOCTYPE,
        // HTML and PUBLIC come as identifiers.
        TokenCursor cursor = CssTokenizer.Tokenize(CharStream.FromString(value));
        cursor.SkipWhitespace();
        ITokenProvider token = cursor.Next();
        if (token.ValueKind() != CssTokenKind.DelimToken || ((DelimiterOrigin)token).GetOriginChar() != '<')
        {
            return Undefined;
        }
        cursor.SkipWhitespace();
        if (cursor.IsAtEnd())
        {
            return Undefined;
        }
        token = cursor.Next();
        if (token.ValueKind() != CssTokenKind.DelimToken || ((DelimiterOrigin)token).GetOriginChar() != '!')
        {
            return Undefined;
        }
        cursor.SkipWhitespace();
        if (cursor.IsAtEnd())
        {
            return Undefined;
        }
        token = cursor.Next();
        if (token.ValueKind() != CssTokenKind.IdentToken || ((IdentifierToken)token).GetLabel().Equals("DOCTYPE", StringComparison.OrdinalIgnoreCase) == false)
        {
            return Undefined;
        }
        cursor.SkipWhitespace();
        if (cursor.IsAtEnd())
        {
            return Undefined;
        }
        token = cursor.Next();
        if (token.ValueKind() != CssTokenKind.IdentToken || ((IdentifierToken)token).GetLabel().Equals("HTML", comparison) == false)
        {
            return Undefined;
        }
        cursor.SkipWhitespace();
        if (cursor.IsAtEnd())
        {
            return Undefined;
        }
        // Right after HTML, a ">" means HTML 5. Anything else must start the PUBLIC form, which
        // needs both a public and a system identifier.
        token = cursor.Next();
        if (token.ValueKind() == CssTokenKind.DelimToken && ((DelimiterOrigin)token).GetOriginChar() == '>')
        {
            cursor.SkipWhitespace();
            if (cursor.IsAtEnd() == false)
            {
                return Undefined;
            }
            return Html5;
        }
        if (token.ValueKind() != CssTokenKind.IdentToken || ((IdentifierToken)token).GetLabel().Equals("PUBLIC", comparison) == false)
        {
            return Undefined;
        }
        cursor.SkipWhitespace();
        if (cursor.IsAtEnd())
        {
            return Undefined;
        }
        ITokenProvider publicIdentifier = cursor.Next();
        if (publicIdentifier.ValueKind() != CssTokenKind.StringToken)
        {
            return Undefined;
        }
        cursor.SkipWhitespace();
        if (cursor.IsAtEnd())
        {
            return Undefined;
        }
        ITokenProvider systemIdentifier = cursor.Next();
        if (systemIdentifier.ValueKind() != CssTokenKind.StringToken)
        {
            return Undefined;
        }
        cursor.SkipWhitespace();
        if (cursor.IsAtEnd())
        {
            return Undefined;
        }
        token = cursor.Next();
        if (token.ValueKind() != CssTokenKind.DelimToken || ((DelimiterOrigin)token).GetOriginChar() != '>')
        {
            return Undefined;
        }
        // Only whitespace may follow the closing ">".
        cursor.SkipWhitespace();
        if (cursor.IsAtEnd() == false)
        {
            return Undefined;
        }
        return FromIdentifiers(publicIdentifier, systemIdentifier);
    }

    internal static HtmlDocType ParseDocument(DoctypeDelimiters element)
    {
        // Parses the text inside a DOCTYPE node, which must start at HTML and carry neither
        // "<!DOCTYPE" nor a closing ">". A null node gives Undefined.
        if (element == null)
        {
            return Undefined;
        }
        StringComparison comparison = StringComparison.OrdinalIgnoreCase;
        // Trimming first lets the first token be read without skipping whitespace.
        TokenCursor input = CssTokenizer.Tokenize(CharStream.FromString(element.GetLabel().Trim()));
        ITokenProvider token = input.Next();
        if (token.ValueKind() != CssTokenKind.IdentToken || ((IdentifierToken)token).GetLabel().Equals("HTML", comparison) == false)
        {
            return Undefined;
        }
        input.SkipWhitespace();
        // A bare HTML label is HTML 5.
        if (input.IsAtEnd())
        {
            return Html5;
        }
        token = input.Next();
        if (token.ValueKind() != CssTokenKind.IdentToken || ((IdentifierToken)token).GetLabel().Equals("PUBLIC", comparison) == false)
        {
            return Undefined;
        }
        input.SkipWhitespace();
        if (input.IsAtEnd())
        {
            return Undefined;
        }
        ITokenProvider token2 = input.Next();
        if (token2.ValueKind() != CssTokenKind.StringToken)
        {
            return Undefined;
        }
        input.SkipWhitespace();
        if (input.IsAtEnd())
        {
            return Undefined;
        }
        token = input.Next();
        if (token.ValueKind() != CssTokenKind.StringToken)
        {
            return Undefined;
        }
        input.SkipWhitespace();
        if (input.IsAtEnd() == false)
        {
            return Undefined;
        }
        return FromIdentifiers(token2, token);
    }

    private static HtmlDocType FromIdentifiers(ITokenProvider publicIdentifier, ITokenProvider systemIdentifier)
    {
        // Both identifiers are compared in double-quoted form, ignoring case, which is the form
        // the constants below and GetPublicId use.
        string pid = ((QuotedString)publicIdentifier).Quote(QuoteType.DoubleQuote);
        string sid = ((QuotedString)systemIdentifier).Quote(QuoteType.DoubleQuote);
        StringComparison comparison = StringComparison.OrdinalIgnoreCase;
        // A pair is recognised only when the public and the system identifier both match one known
        // type; a known public id with another system id gives Undefined.
        if (string.Equals(pid, "\"-//W3C//DTD HTML 4.01//EN\"", comparison) && string.Equals(sid, "\"http://www.w3.org/TR/html4/strict.dtd\"", comparison))
        {
            return Html401Strict;
        }
        if (string.Equals(pid, "\"-//W3C//DTD HTML 4.01 Transitional//EN\"", comparison) && string.Equals(sid, "\"http://www.w3.org/TR/html4/loose.dtd\"", comparison))
        {
            return Html401Transitional;
        }
        if (string.Equals(pid, "\"-//W3C//DTD HTML 4.01 Frameset//EN\"", comparison) && string.Equals(sid, "\"http://www.w3.org/TR/html4/frameset.dtd\"", comparison))
        {
            return Html401Frameset;
        }
        if (string.Equals(pid, "\"-//W3C//DTD XHTML 1.0 Strict//EN\"", comparison) && string.Equals(sid, "\"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\"", comparison))
        {
            return Xhtml10Strict;
        }
        if (string.Equals(pid, "\"-//W3C//DTD XHTML 1.0 Transitional//EN\"", comparison) && string.Equals(sid, "\"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\"", comparison))
        {
            return Xhtml10Transitional;
        }
        if (string.Equals(pid, "\"-//W3C//DTD XHTML 1.0 Frameset//EN\"", comparison) && string.Equals(sid, "\"http://www.w3.org/TR/xhtml1/DTD/xhtml1-frameset.dtd\"", comparison))
        {
            return Xhtml10Frameset;
        }
        if (string.Equals(pid, "\"-//W3C//DTD XHTML 1.1//EN\"", comparison) && string.Equals(sid, "\"http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd\"", comparison))
        {
            return Xhtml11;
        }
        return Undefined;
    }
}

/// <summary>
/// Helper methods for offset arithmetic.
/// </summary>
internal static class OffsetMath2
{
    /// <summary>
    /// Returns the offset moved by the given amount.
    /// </summary>
    /// <param name="id">The offset to build upon.</param>
    /// <param name="incrementBy">The increment value.</param>
    /// <returns>The moved offset.</returns>
    public static uint AddToOffset(uint id, int incrementBy)
    {
        // Adding an int to a uint is done in long and then cut to 32 bits, so a negative result
        // wraps: 5 with -7 gives 4294967294.
        return unchecked((uint)(id + incrementBy));
    }

    /// <summary>
    /// Returns the next even number.
    /// </summary>
    /// <param name="id">The value to build upon.</param>
    /// <returns>next even number.</returns>
    public static uint AlignToEven(uint id)
    {
        // Rounds odd values up to the next even value: 7 gives 8, while 8 stays 8.
        uint rest = id % 2;
        if (rest > 0)
        {
            return id + (2 - rest);
        }

        return id;
    }
}
/// <summary>
/// The opening block of a downlevel-revealed conditional comment.
/// </summary>
/// <remarks>
/// The syntax is: "&lt;![if expression]&gt;"
/// </remarks>
internal sealed class ConditionalCommentIfBlock : NamedElement
{
    /// <summary>
    /// The block start.
    /// </summary>
    internal override string GetPrefix() => "<![if ";

    /// <summary>
    /// The block end.
    /// </summary>
    internal override string GetSuffix() => "]>";
}
