/*
 * Represents a CSS @charset rule with a non-null text encoding, writes it back as text, and builds
 * it from a parsed at-rule. Equality and the hash code both rest on the encoding's code page, so
 * two Encoding instances for the same code page compare equal. Parse returns null instead of
 * throwing for any prelude it cannot use, and for some of those cases it adds a ParseError to
 * problems.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

internal struct CharsetRule : IAtRule, ComparisonBase2, CssRule2, ITextSerializer, IEquatable<ComparisonBase2>, IEquatable<CharsetRule>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly System.Text.Encoding encoding;

    public CharsetRule(System.Text.Encoding encoding)
    {
        if (encoding == null)
            throw new ArgumentNullException("encoding");
        this.encoding = encoding;
    }

    public System.Text.Encoding Encoding() => this.encoding;

    [SpecialName]
    public string AtRuleName() => "@charset";

    [SpecialName]
    public string EncodingName() => this.encoding.WebName;

    [SpecialName]
    public CssRuleKind2 RuleKind() => CssRuleKind2.Charset;

    public string Serialize(
      FormatOptions options)
    {
        // The rented builder receives the output through a StringWriter, and the string that
        // Return gives back is the result. For UTF-8 this is @charset "utf-8"; with the encoding's
        // WebName between double quotes.
        StringBuilder sb = StringBuilderPool2.Rent();
        using (StringWriter textWriter = new StringWriter(sb))
            this.Serialize(options, textWriter);
        return StringBuilderPool2.Return(sb);
    }

    public void Serialize(
      FormatOptions options,
      TextWriter writer)
    {
        writer.Write('@');
        writer.Write("charset");
        writer.Write(' ');
        writer.Write(QuoteType2.DoubleQuote.ToChar());
        writer.Write(this.encoding.WebName);
        writer.Write(QuoteType2.DoubleQuote.ToChar());
        writer.Write(';');
    }

    public bool Equals(CharsetRule other) => this.encoding.CodePage == other.encoding.CodePage;

    public override bool Equals(object obj)
    {
        if (obj is CharsetRule other)
            return this.Equals(other);
        return false;
    }

    /// <summary>
    /// Goes through Equals(object), so it is true only when other is a boxed CharsetRule with the
    /// same code page.
    /// </summary>
    bool IEquatable<ComparisonBase2>.Equals(ComparisonBase2 other) => this.Equals((object)other);

    /// <summary>
    /// A default-constructed struct has a null encoding, which hashes to 0 here.
    /// </summary>
    public override int GetHashCode() => this.encoding != null ? this.encoding.CodePage : 0;

    public static CharsetRule? Parse(
      CssAtRule readRule,
      ItemCollection3 problems)
    {
        if (readRule == null)
            return new CharsetRule?();
        if (!string.Equals(readRule.GetAtKeywordToken().amer(), "charset", StringComparison.OrdinalIgnoreCase))
        {
            problems.Add((IDisplayNamed)new ParseError(readRule.GetAtKeywordToken().Range(), "For the @charset at-rule the value of the at-keyword must be a 'charset', while actually is '" + readRule.GetAtKeywordToken().amer() + "'"));
            return new CharsetRule?();
        }

        // A rule with a header yields null without recording a problem.
        if (readRule.Header() != null)
            return new CharsetRule?();
        foreach (ComponentValue preludeValue in readRule.Sections())
        {
            if (preludeValue.ReadContentType() != ComponentValueType.PreservedToken)
            {
                problems.Add((IDisplayNamed)new ParseError(preludeValue.Range(), "All component values inside the prelude of @charset at-rule must be the Preserved tokens, while a Component value of '" + EnumExtensions.GetDescription(preludeValue.ReadContentType()) + "' type has occured"));
                return new CharsetRule?();
            }

            // Whitespace tokens are skipped. The first other token decides the result, so nothing
            // after it is examined.
            if (preludeValue.GetPreservedToken().Shape() != CssTokenType.WhitespaceToken)
            {
                // A non-whitespace token that is not a quoted string gives null, with no problem
                // recorded.
                if (!(preludeValue.GetPreservedToken() is QuotedStringToken stringToken))
                    return new CharsetRule?();
                string name = stringToken.amer();
                try
                {
                    // Encoding.GetEncoding throws ArgumentException for a name it does not know,
                    // and the catch turns that into a ParseError.
                    System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(name);
                    return new CharsetRule(encoding);
                }
                catch (ArgumentException e)
                {
                    problems.Add((IDisplayNamed)new ParseError(preludeValue.Range(), string.Format("Prelude of @charset at-rule contains a valid Preserved String token with non-null string '{0}', but value of this string cannot be parsed as valid text encoding: {1} - {2}.", stringToken.amer(), e.GetType().Name, e.Message)));
                    return new CharsetRule?();
                }
            }
        }
        // Reached when the prelude is empty or holds only whitespace.
        return new CharsetRule?();
    }
}
