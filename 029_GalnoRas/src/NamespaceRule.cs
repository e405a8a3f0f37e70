using System;
using System.IO;

/// <summary>
/// Represents an at-rule holding an optional prefix and a URI.
/// </summary>
/// <seealso cref="IEquatable{T}" />
internal sealed class NamespaceRule : IStyledElement, FunctionValue, INamed, ITextSerializer, System.IEquatable<FunctionValue>, System.IEquatable<NamespaceRule>
{
    /// <summary>
    /// A null prefix means there is none; SetPrefix stores null for blank input, so a blank prefix
    /// and an absent one are the same.
    /// </summary>
    private string prefix;
    /// <summary>
    /// Never null or blank once constructed, because the constructors always run SetUri first.
    /// </summary>
    private string uri;

    /// <summary>
    /// Initializes a new instance of the <see cref="NamespaceRule" /> class.
    /// </summary>
    /// <param name="uri">The URI.</param>
    public NamespaceRule(string uri)
    {
        // The URI is validated first, so the two-argument constructor rejects a bad URI before it
        // looks at the prefix.
        SetUri(uri);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="NamespaceRule" /> class.
    /// </summary>
    /// <param name="uri">The URI.</param>
    /// <param name="prefix">The prefix.</param>
    public NamespaceRule(string uri, string prefix)
        : this(uri)
    {
        SetPrefix(prefix);
    }

    /// <summary>
    /// Gets a value that indicates the type of this rule.
    /// </summary>
    /// <remarks>Value is always <see cref="AtRuleKind.Namespace" />.</remarks>
    public AtRuleKind Type => AtRuleKind.Namespace;

    /// <summary>
    /// Gets a value that indicates that name of this type of rule (one of the @-rules).
    /// </summary>
    /// <value>
    /// The name of the at rule.
    /// </value>
    /// <remarks>Value is always 'import'.</remarks>
    public string AtRuleName => "import";

    /// <summary>
    /// Gets the text built from the prefix and the URI.
    /// </summary>
    public string Text => string.Format(StringTable.Lookup(678474946), prefix == null ? string.Empty : prefix + StringTable.Lookup(678437205), uri);

    /// <summary>
    /// Gets the prefix.
    /// </summary>
    public string GetPrefix()
    {
        return prefix;
    }

    /// <summary>
    /// Sets the prefix. A blank value clears it.
    /// </summary>
    /// <param name="value">The prefix.</param>
    public void SetPrefix(string value)
    {
        // A blank prefix clears the prefix instead of failing validation.
        if (TextFlow.IsBlank(value))
        {
            prefix = null;
            return;
        }

        // A non-blank prefix must pass IdentifierRules.ValidateOptionName; the display name of the
        // returned error goes into the exception message.
        var error = IdentifierRules.ValidateOptionName(value);
        if (error != null)
        {
            throw new ArgumentException(string.Format("Invalid value \"{0}\"! {1}", value, error.GetDisplayName()), "value");
        }

        prefix = value;
    }

    /// <summary>
    /// Gets the URI.
    /// </summary>
    public string GetUri()
    {
        return uri;
    }

    /// <summary>
    /// Sets the URI, which may be relative or absolute.
    /// </summary>
    /// <param name="value">The URI.</param>
    public void SetUri(string value)
    {
        if (TextFlow.IsBlank(value))
        {
            throw new System.ArgumentException("URL can not be blank string!", "value");
        }

        Uri parsed;
        // RelativeOrAbsolute accepts relative references as well as absolute ones; the original
        // string is stored, not the parsed Uri.
        if (!Uri.TryCreate(value, UriKind.RelativeOrAbsolute, out parsed))
        {
            throw new System.ArgumentException(string.Format("Invalid URL \"{0}\"!", value), "value");
        }

        uri = value;
    }

    public string Serialize(LayoutState formatter)
    {
        // The builder is rented from the pool and handed back through ReturnBuilder, which yields
        // the text, so the writer is closed before the builder is returned.
        var textWriter = StringBuilderPool.RentBuilder();
        using (var stringWriter = new StringWriter(textWriter))
        {
            Serialize(formatter, stringWriter);
        }

        return StringBuilderPool.ReturnBuilder(textWriter);
    }

    public void Serialize(LayoutState formatter, TextWriter writer)
    {
        writer.Write('@');
        writer.Write("namespace");
        writer.Write(' ');
        // The prefix and its trailing space are written only when a prefix is set. Prefix "svg"
        // with URI "a.css" gives @namespace, a space, svg, a space, the quoted a.css and a
        // semicolon.
        if (GetPrefix() != null)
        {
            writer.Write(GetPrefix());
            writer.Write(' ');
        }

        writer.Write((char)QuoteStyle.DoubleQuote);
        writer.Write(GetUri());
        writer.Write((char)QuoteStyle.DoubleQuote);
        writer.Write(';');
    }

    /// <summary>
    /// Determines whether the specified <see cref="NamespaceRule" />, is equal to this instance.
    /// </summary>
    /// <param name="other">The <see cref="NamespaceRule" /> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="NamespaceRule" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public bool Equals(NamespaceRule other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (other == null)
        {
            return false;
        }

        // Both fields are compared ordinally and case-sensitively, and two null prefixes count as
        // equal.
        return string.Equals(uri, other.uri) && string.Equals(prefix, other.prefix);
    }

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="obj">The object to compare with the current object.</param>
    /// <returns>
    /// true if the specified object  is equal to the current object; otherwise, false.
    /// </returns>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        // Any object that is not a NamespaceRule becomes null here, and Equals(NamespaceRule)
        // returns false for null.
        var namespaceRule = obj as NamespaceRule;
        return Equals(namespaceRule);
    }

    bool System.IEquatable<FunctionValue>.Equals(FunctionValue other)
    {
        // Goes through the object overload, so a FunctionValue of another type never compares
        // equal.
        return Equals((object)other);
    }
}
