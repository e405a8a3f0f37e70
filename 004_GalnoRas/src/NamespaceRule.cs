/*
 * Models a CSS @namespace rule with a required URL and an optional prefix. Both are checked in
 * their setters. The rule is written out as @namespace, then the prefix if set, then the quoted
 * URL and a semicolon, and two rules are equal when both fields match.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
internal sealed class NamespaceRule : INamedItem, AtRule, CssRule, ICssValue, IEquatable<AtRule>, IEquatable<NamespaceRule>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string prefix;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string url;
    public NamespaceRule(string url)
    {
        this.Url(url);
    }
    public NamespaceRule(string url, string prefix) : this(url)
    {
        this.Prefix(prefix);
    }
    public string Name()
    {
        return "@namespace";
    }
    public CssRuleKind RuleType()
    {
        return CssRuleKind.Namespace;
    }
    public string GetDisplayName()
    {
        string text = "{0}\"{1}\"";
        string prefixText;
        if (this.prefix == null)
        {
            prefixText = "";
        }
        else
        {
            prefixText = this.prefix + " ";
        }
        return string.Format(text, prefixText, this.url);
    }
    public string Prefix()
    {
        return this.prefix;
    }
    public void Prefix(string value)
    {
        // Unlike the URL, a value rejected by bxfi here is not an error: it clears the prefix to
        // null, so the rule is written without one.
        if (TextDirectionAlt.bxfi(value))
        {
            this.prefix = null;
            return;
        }
        ErrorDetails error = CssIdentifiers2.ValidateCustomIdent(value);
        if (error != null)
        {
            throw new ArgumentException(string.Format("Specified prefix '{0}' is invalid, because it doesn't meet the CSS 'ident' criteria: {1}", value, error.Message()), "value");
        }
        this.prefix = value;
    }
    public string Url()
    {
        return this.url;
    }
    public void Url(string value)
    {
        if (TextDirectionAlt.bxfi(value))
        {
            throw new ArgumentException("Specified url cannot be NULL, empty or whitespace", "value");
        }
        Uri uri;
        // RelativeOrAbsolute lets relative references through. Only the parse result is checked,
        // and the original string is what gets stored.
        if (!Uri.TryCreate(value, UriKind.RelativeOrAbsolute, out uri))
        {
            throw new ArgumentException(string.Format("Specified url '{0}' is invalid", value), "value");
        }
        this.url = value;
    }
    public string ToCssString(IStringAttributes attributes)
    {
        // The writer is disposed before the builder goes back to StringBuilderPool.xwu, and that
        // call's result is the returned text.
        StringBuilder builder = StringBuilderPool.xwu();
        using (StringWriter stringWriter = new StringWriter(builder))
        {
            this.WriteCss(attributes, stringWriter);
        }
        return StringBuilderPool.xwu(builder);
    }
    public void WriteCss(IStringAttributes attributes, TextWriter writer)
    {
        writer.Write('@');
        writer.Write("namespace");
        writer.Write(' ');
        if (this.Prefix() != null)
        {
            writer.Write(this.Prefix());
            writer.Write(' ');
        }
        writer.Write('"');
        writer.Write(this.Url());
        writer.Write('"');
        writer.Write(';');
    }
    public bool Equals(NamespaceRule other)
    {
        if (this == other)
        {
            return true;
        }
        if (other == null)
        {
            return false;
        }
        // string.Equals is ordinal and case-sensitive, and two null prefixes count as equal.
        return string.Equals(this.url, other.url) && string.Equals(this.prefix, other.prefix);
    }
    public override bool Equals(object obj)
    {
        return obj != null && this.Equals(obj as NamespaceRule);
    }
    bool IEquatable<AtRule>.Equals(AtRule other)
    {
        // other is typed as AtRule, so this resolves to Equals(object). Any rule that is not a
        // NamespaceRule therefore compares unequal.
        return this.Equals(other);
    }
}
