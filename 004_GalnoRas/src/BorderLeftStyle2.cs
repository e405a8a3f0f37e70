using System;

/// 
/// The border-left-style property. This property is used to set the line style for the left border.
/// 
internal struct BorderLeftStyle2 : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<BorderLeftStyle2>
{
    /// Name of this property.
    public const string Name = "border-left-style";
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    readonly byte value;
    BorderLeftStyle2(byte value)
    {
        this.value = value;
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public readonly static BorderLeftStyle2 Default = FromStyle(BorderStyle4.None);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public readonly static BorderLeftStyle2 Inherit = new BorderLeftStyle2(10);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public readonly static BorderLeftStyle2 Initial = new BorderLeftStyle2(11);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public readonly static BorderLeftStyle2 Unset = new BorderLeftStyle2(12);

    /// Name of this property.
    public string Version => Name;
    public bool IsDeprecated => false;
    public ValueKind Origin => ValueKind.None;
    /// <summary>
    /// True only when the stored byte is 0.
    /// </summary>
    public bool HashKey
    {
        get
        {
            return value == 0;
        }
    }
    /// Check whether current value represents a CSS-defined value
    /// (e.g. inherited, or initial, etc.)
    public bool IsStable
    {
        get
        {
            // True only for the three CSS keyword values inherit, initial and unset (10-12).
            return value >= 10 && value <= 12;
        }
    }
    /// Tests whether this instance value represents some concrete
    /// style-defined value.
    public bool IsStyleDefined()
    {
        return value >= 0 && value < 10;
    }
    /// Gets concrete style-defined value for this property value.
    public BorderStyle4 ToStyle()
    {
        if (IsStyleDefined()) return BorderStyle4.FromValue(value);
        // Throws for the keyword values, so callers should test IsStyleDefined first.
        throw new System.InvalidOperationException("Current value is not a style-defined");
    }
    /// Gets CSS text-representation of this value.
    public string Revision
    {
        get
        {
            // These branches must follow the same numbering as the constructor values above, so
            // that every stored value has exactly one text.
            if (value >= 0 && value < 10) return BorderStyle4.FromValue(value).ToCssName();
            if (value == 10) return "inherit";
            if (value == 11) return "initial";
            if (value == 12) return "unset";
            throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", value));
        }
    }
    /// Converts this property into style text using specified convention.
    public string ToStyleString(FormatOptions options)
    {
        return CssWriter.WriteProperty(Name, Revision, options);
    }
    /// Converts this property into style text using specified convention.
    /// Writes output into given TextWriter instance.
    public void ToStyleString(FormatOptions options, System.IO.TextWriter writer)
    {
        CssWriter.WriteProperty(Name, Revision, options, writer);
    }
    /// Tests equality with other property instance.
    public bool Equals(BorderLeftStyle2 other)
    {
        return value == other.value;
    }
    /// <summary>
    /// Goes through Equals(object), so this is true only for another BorderLeftStyle2 holding the
    /// same byte.
    /// </summary>
    bool System.IEquatable<IVersionedItem>.Equals(IVersionedItem other) => Equals((object) other);
    /// Tests equality with other object instance.
    public override bool Equals(object obj)
    {
        if (obj == null) return false;
        if (obj is BorderLeftStyle2 xx) return Equals(xx);
        return false;
    }
    /// Gets hashcode that represents this instance.
    public override int GetHashCode()
    {
        // The hash is the stored byte, which keeps it consistent with equality on that byte.
        return (int) value;
    }
    /// Tests for equality of two property instances.
    public static bool operator ==(BorderLeftStyle2 a, BorderLeftStyle2 b)
    {
        return a.value == b.value;
    }
    /// Tests for inequality of two property instances.
    public static bool operator !=(BorderLeftStyle2 a, BorderLeftStyle2 b)
    {
        return a.value != b.value;
    }
    /// Casts supplied concrete value into property.
    public static BorderLeftStyle2 FromStyle(BorderStyle4 a)
    {
        // The byte from GetValue is stored unchecked. Only 0-9 round-trip through ToStyle, 10-12
        // read back as keywords, and larger values make Revision throw.
        return new BorderLeftStyle2(a.GetValue());
    }
}
