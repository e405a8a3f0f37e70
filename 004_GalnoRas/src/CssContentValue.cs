using System;
using System.IO;

/// <summary>
/// Represents the Content CSS text value (https://www.w3.org/TR/css-content-3/#content-property).
/// </summary>
internal sealed class CssContentValue : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<CssContentValue>
{
    public const string Name = "content";

    /// <summary>
    /// IsStable relies on Inherit, Initial and Unset keeping the contiguous codes 3 to 5.
    /// </summary>
    private const byte NormalKind = 0;
    private const byte NoneKind = 1;
    private const byte CustomKind = 2;
    private const byte InheritKind = 3;
    private const byte InitialKind = 4;
    private const byte UnsetKind = 5;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte kind;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string customContentList;

    /// <summary>
    /// Only Parse and the keyword fields call this. Each keyword is a single shared instance, and
    /// customContentList is non-null only for CustomKind.
    /// </summary>
    private CssContentValue(byte kind, string customContentList)
    {
        this.kind = kind;
        this.customContentList = customContentList;
    }

    /// <summary>
    /// The 'Normal' presentation value.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CssContentValue Normal = new CssContentValue(NormalKind, null);

    /// <summary>
    /// Nothing will be generated in this case, ::before and ::after act exactly as if it were display: none.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CssContentValue None = new CssContentValue(NoneKind, null);

    /// <summary>
    /// The inherit keyword causes the property to take the value specified for it by the parent element. 
    /// If the property cannot be inherited (i.e. the parent specified the property's initial value), 
    /// inherit behaves like initial instead.This allows it to appear in shorthand properties, 
    /// which will apply either the value specified, or the property's initial value.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CssContentValue Inherit = new CssContentValue(InheritKind, null);

    /// <summary>
    /// The initial CSS keyword may be used on any CSS property to apply the documented 
    /// initial value on that property.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CssContentValue Initial = new CssContentValue(InitialKind, null);

    /// <summary>
    /// The unset keyword resets a property to its parent value if the property is inherited, 
    /// and to its initial value otherwise.The unset keyword is the combination of the initial 
    /// and inherit keywords.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CssContentValue Unset = new CssContentValue(UnsetKind, null);

    /// <summary>
    /// Gets the name of the property.
    /// </summary>
    /// <returns>The name of the property.</returns>
    public string Version()
    {
        return Name;
    }

    public bool IsDeprecated()
    {
        return false;
    }

    public ValueKind Origin()
    {
        return default(ValueKind);
    }

    /// <summary>
    /// Indicates whether this value is the 'normal' value.
    /// </summary>
    /// <returns>The result of the evaluation.</returns>
    public bool HashKey()
    {
        return this.kind == NormalKind;
    }

    /// <summary>
    /// Indicates whether this value is one of the 'inherit', 'initial' or 'unset' keywords.
    /// </summary>
    /// <returns>The result of the evaluation.</returns>
    public bool IsStable()
    {
        // True for kinds 3 to 5, so any new kind must be numbered outside that range.
        return this.kind >= InheritKind && this.kind <= UnsetKind;
    }

    /// <summary>
    /// Returns the text of the value.
    /// </summary>
    /// <returns>The text of the value.</returns>
    public string Revision()
    {
        switch (this.kind)
        {
            case NormalKind:
                return "normal";
            case NoneKind:
                return "none";
            case CustomKind:
                // Returns the text exactly as passed to Parse, with its original case and spacing.
                return this.customContentList;
            case InheritKind:
                return "inherit";
            case InitialKind:
                return "initial";
            case UnsetKind:
                return "unset";
        }
        // Not reachable for instances built here, because kind only ever takes the constants
        // above.
        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.kind));
    }

    /// <summary>
    /// Writes the style text with the specified options.
    /// </summary>
    /// <param name="policy">The options.</param>
    /// <returns>The style text.</returns>
    public string WriteWith(FormatOptions policy)
    {
        string name = Name;
        var value = this.Revision();
        // Writes the property name together with the keyword or custom text from Revision.
        var placy = policy;
        return CssWriter.WriteAsCssText(name, value, placy);
    }

    /// <summary>
    /// Writes the style text with the specified options into the specified text writer.
    /// </summary>
    /// <param name="policy">The options.</param>
    /// <param name="writer">The writer.</param>
    public void WriteWith(FormatOptions policy, TextWriter writer)
    {
        string name = Name;
        var value = this.Revision();
        var placy = policy;
        var writ = writer;
        CssWriter.WriteAsCssText(name, value, placy, writ);
    }

    /// <summary>
    /// Gets the custom content list.
    /// </summary>
    /// <returns>The custom content list.</returns>
    public string GetText()
    {
        if (this.kind == CustomKind)
        {
            return this.customContentList;
        }

        // Keyword values carry no list, so callers must check the kind, for example through
        // Revision, before calling this.
        throw new InvalidOperationException("This 'content' property contains is in a specific state and has no content list; use Value property");
    }

    private static bool Eq(CssContentValue a, CssContentValue b)
    {
        // Two null references compare equal here, before the null checks below run.
        if (ReferenceEquals(a, b))
        {
            return true;
        }

        if (ReferenceEquals(b, null))
        {
            return false;
        }

        if (ReferenceEquals(a, null))
        {
            return false;
        }

        // Keyword values reach this line only with different kinds, because each keyword is one
        // shared instance. The && therefore stops before the null list is dereferenced.
        return a.kind == b.kind
            && a.customContentList.Equals(b.customContentList, StringComparison.Ordinal);
    }

    public bool Equals(CssContentValue other)
    {
        return Eq(this, other);
    }

    bool System.IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // Routes through Equals(object), so items that are not CssContentValue compare unequal.
        return this.Equals((object)other);
    }

    /// <summary>
    /// Indicates whether the instances are equal.
    /// </summary>
    /// <param name="obj">An instance of type <see cref="CssContentValue" />
    /// with whom this instance is compared to.</param>
    /// <returns>
    /// Returns <c>true</c> if other instance has equal value, <c>false</c> - overwise.
    /// </returns>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        // "as" yields null for other types, and Eq then returns false.
        var other = obj as CssContentValue;
        return Eq(this, other);
    }

    /// <summary>
    /// Provides the hash code of this instance.
    /// </summary>
    /// <returns>Hash code of this instance.</returns>
    public override int GetHashCode()
    {
        unchecked
        {
            // This is consistent with Eq: the same kind and an ordinally equal list always give
            // the same hash, because string hashing is ordinal.
            return (this.kind.GetHashCode() * 397) ^ (this.customContentList != null ? this.customContentList.GetHashCode() : 0);
        }
    }

    public static bool operator ==(CssContentValue a, CssContentValue b)
    {
        return Eq(a, b);
    }

    public static bool operator !=(CssContentValue a, CssContentValue b)
    {
        return !Eq(a, b);
    }

    /// <summary>
    /// Parses the specified text into a 'content' property value.
    /// </summary>
    /// <param name="value">The text.</param>
    /// <returns>The parsed value.</returns>
    public static CssContentValue Parse(string value)
    {
        // Null, empty and whitespace-only text is rejected with ArgumentException.
        if (TextDirectionHelper.IsWhiteSpaceOnly(value))
        {
            throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "Content value"), "value");
        }

        // Keywords match case-insensitively and return the shared instances, so "NONE" == None.
        // Text with surrounding spaces, such as " none", becomes custom content instead.
        if (value.Equals("normal", StringComparison.OrdinalIgnoreCase))
        {
            return Normal;
        }

        if (value.Equals("none", StringComparison.OrdinalIgnoreCase))
        {
            return None;
        }

        if (value.Equals("inherit", StringComparison.OrdinalIgnoreCase))
        {
            return Inherit;
        }

        if (value.Equals("initial", StringComparison.OrdinalIgnoreCase))
        {
            return Initial;
        }

        if (value.Equals("unset", StringComparison.OrdinalIgnoreCase))
        {
            return Unset;
        }

        // Any other text is kept verbatim as a custom content list, with no validation.
        return new CssContentValue(CustomKind, value);
    }
}
