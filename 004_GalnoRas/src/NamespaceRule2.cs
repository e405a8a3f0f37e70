internal sealed class NamespaceRule2 : IAtRule, ComparisonBase2, CssRule2, ITextSerializer, System.IEquatable<ComparisonBase2>, System.IEquatable<NamespaceRule2>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string prefix;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string url;

    public NamespaceRule2(string url)
    {
        SetUrl(url);
    }

    /// <summary>
    /// Chains to the url constructor first, so an invalid url throws before the prefix is checked.
    /// </summary>
    public NamespaceRule2(string url, string prefix)
        : this(url)
    {
        SetPrefix(prefix);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string AtRuleName()
    {
        return "@namespace";
    }

    [System.Runtime.CompilerServices.SpecialName]
    public CssRuleKind2 RuleKind()
    {
        return CssRuleKind2.Namespace;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string __nb2f41f6e56b47b1c761ffbe9()
    {
        string format = "{0}\"{1}\"";
        // Returns the rule body without the keyword or semicolon. Prefix svg and url ns give svg
        // "ns"; with no prefix, only the quoted url is returned.
        string prefixText = prefix != null ? prefix + " " : "";
        return string.Format(format, prefixText, url);
    }

    public string GetPrefix()
    {
        return prefix;
    }

    public void SetPrefix(string value)
    {
        // A whitespace-only prefix is stored as null, which means no prefix, instead of being
        // rejected.
        if (TextDirectionHelper.IsWhiteSpaceOnly(value))
        {
            prefix = null;
            return;
        }

        ParseError error = CssIdentifiers.ValidateCustomIdent(value);
        if (error != null)
        {
            throw new System.ArgumentException(string.Format("Specified prefix '{0}' is invalid, because it doesn't meet the CSS 'ident' criteria: {1}", value, error.__ncd2f50e3be10963d9b9a64c1()), "value");
        }

        prefix = value;
    }

    public string GetUrl()
    {
        return url;
    }

    public void SetUrl(string value)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(value))
        {
            throw new System.ArgumentException("Specified url cannot be NULL, empty or whitespace", "value");
        }

        System.Uri parsed;
        // RelativeOrAbsolute accepts relative references too, so only strings Uri cannot parse at
        // all are rejected. The value is stored exactly as given.
        if (!System.Uri.TryCreate(value, System.UriKind.RelativeOrAbsolute, out parsed))
        {
            throw new System.ArgumentException(string.Format("Specified url '{0}' is invalid", value), "value");
        }

        url = value;
    }

    public string __n8d0bb5cffad157a9be152011(FormatOptions options)
    {
        // The pooled builder is filled through the writer and handed back through Return, which
        // yields the resulting string.
        System.Text.StringBuilder builder = StringBuilderPool2.Rent();
        System.IO.StringWriter writer = new System.IO.StringWriter(builder);
        try
        {
            __n8d0bb5cffad157a9be152011(options, writer);
        }
        finally
        {
            ((System.IDisposable)writer).Dispose();
        }

        return StringBuilderPool2.Return(builder);
    }

    public void __n8d0bb5cffad157a9be152011(FormatOptions options, System.IO.TextWriter writer)
    {
        writer.Write('@');
        writer.Write("namespace");
        writer.Write(' ');
        // The prefix and its trailing space are written only when a prefix is set. Otherwise a
        // single space separates the keyword from the quoted url.
        if (GetPrefix() != null)
        {
            writer.Write(GetPrefix());
            writer.Write(' ');
        }

        writer.Write((char)QuoteType2.DoubleQuote);
        writer.Write(GetUrl());
        writer.Write((char)QuoteType2.DoubleQuote);
        writer.Write(';');
    }

    public bool Equals(NamespaceRule2 other)
    {
        if ((object)this == (object)other)
        {
            return true;
        }

        if (other == null)
        {
            return false;
        }

        return string.Equals(url, other.url) && string.Equals(prefix, other.prefix);
    }

    /// <summary>
    /// A non-null object of another type becomes null through the as cast and so compares false.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        return Equals(obj as NamespaceRule2);
    }

    bool System.IEquatable<ComparisonBase2>.Equals(ComparisonBase2 other)
    {
        return Equals((object)other);
    }
}
