using System;

/// <summary>
/// CSS property "-aw-import" with the values "ignore" and "spaces"
/// </summary>
internal struct CssWhitespaceProperty : ICssValueType, IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<CssWhitespaceProperty>
{
    /// <summary>
    /// CSS name for this structure
    /// </summary>
    public const string Name = "-aw-import";

    /// <summary>
    /// 0 means "ignore" and 1 means "spaces". A default-initialised struct therefore equals Ignore
    /// and reports NoValue.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte value;

    /// <summary>
    /// Initialize new value
    /// </summary>
    /// <param name="_value"></param>
    private CssWhitespaceProperty(byte _value)
    {
        this.value = _value;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static readonly CssWhitespaceProperty Ignore = new CssWhitespaceProperty(0);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static readonly CssWhitespaceProperty Spaces = new CssWhitespaceProperty(1);

    /// <summary>
    /// CSS name for this structure
    /// </summary>
    public string PropertyName => Name;

    /// <summary>
    /// CSS value of the enum field
    /// </summary>
    public string CssValue
    {
        get
        {
            // Only the private constructor sets value, and it is called just with 0 and 1.
            switch (this.value)
            {
                case 0:
                    return "ignore";
                case 1:
                    return "spaces";
                default:
                    throw new InvalidOperationException("Internal error - Unexpected value of the CSS property");
            }
        }
    }

    /// <summary>
    /// True if this struct represents 'no value' state.
    /// </summary>
    public bool NoValue => this.value == 0;

    /// <summary>
    /// The CSS declaration of the object
    /// </summary>
    public string ToCssString(IStringAttributes attributes)
    {
        string name = CssWhitespaceProperty.Name;
        var cssValue = this.CssValue;
        IStringAttributes stringAttributes = attributes;
        var str = HtmlSerializer.FormatCssDeclaration(name, cssValue, stringAttributes);
        return str;
    }

    /// <summary>
    /// Writes the CSS declaration of the object
    /// </summary>
    public void WriteCss(IStringAttributes attributes, System.IO.TextWriter buffer)
    {
        string name = CssWhitespaceProperty.Name;
        var cssValue = this.CssValue;
        IStringAttributes stringAttributes = attributes;
        System.IO.TextWriter writer = buffer;
        HtmlSerializer.WriteCssDeclaration(name, cssValue, stringAttributes, writer);
    }

    bool IEquatable<IValueItem>.Equals(IValueItem other)
    {
        // Going through Equals(object) means that null, or any IValueItem that is not this struct,
        // compares unequal.
        var result = this.Equals((object)other);
        return result;
    }

    /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
    public bool Equals(CssWhitespaceProperty other)
    {
        var result = this.value == other.value;
        return result;
    }

    /// <inheritdoc cref="object.Equals(object)"/>
    public override bool Equals(object obj)
    {
        if (Validator.IsNull(obj))
        {
            return false;
        }

        if (obj is CssWhitespaceProperty)
        {
            return this.Equals((CssWhitespaceProperty)obj);
        }

        return false;
    }

    /// <inheritdoc cref="object.GetHashCode"/>
    public override int GetHashCode()
    {
        // Uses only value, matching Equals, so equal instances hash alike.
        var hashCode = this.value.GetHashCode();
        return hashCode;
    }

    /// <inheritdoc cref="Equals(CssWhitespaceProperty)"/>
    public static bool operator ==(CssWhitespaceProperty x, CssWhitespaceProperty y)
    {
        var result = x.Equals((CssWhitespaceProperty)y);
        return result;
    }

    /// <inheritdoc cref="Equals(CssWhitespaceProperty)"/>
    public static bool operator !=(CssWhitespaceProperty x, CssWhitespaceProperty y)
    {
        var result = x.Equals(y) == false;
        return result;
    }

    /// <summary>
    /// Parses a CSS value; null when the value is unknown
    /// </summary>
    internal static CssWhitespaceProperty? Parse(string value)
    {
        // Matching ignores case, so "IGNORE" parses to Ignore. Null or any other text returns null
        // rather than throwing.
        if (string.Equals("ignore", value, StringComparison.OrdinalIgnoreCase))
        {
            return Ignore;
        }
        else if (string.Equals("spaces", value, StringComparison.OrdinalIgnoreCase))
        {
            return Spaces;
        }
        else
        {
            return null;
        }
    }
}
