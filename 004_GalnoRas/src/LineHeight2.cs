using System;
using Length = GalnoRas.Editor.HtmlCss.Css.DataTypes.Length;

/// <summary>
/// https://developer.mozilla.org/en-US/docs/Web/CSS/line-height
/// </summary>
internal struct LineHeight2 : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<LineHeight2>
{
    public const string Name = "line-height";

    /// <summary>
    /// The codes are ordered on purpose: IsNotNormal treats every code from 1 to 4 as "not normal",
    /// so a new code must stay inside that range or IsNotNormal must change with it.
    /// </summary>
    private const byte ValueTypeNormalKeyword = 0;

    private const byte ValueTypeLengthNumberKeyword = 1;

    private const byte ValueTypeInheritKeyword = 2;

    private const byte ValueTypeInitialKeyword = 3;

    private const byte ValueTypeUnsetKeyword = 4;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte valueType;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Length length;

    private LineHeight2(byte keyword)
    {
        valueType = keyword;
        // Keyword values all hold the same unitless zero, so equality and hashing between two
        // keyword instances depend on the code alone.
        length = Length.UnitlessZero;
    }

    private LineHeight2(Length value)
    {
        valueType = ValueTypeLengthNumberKeyword;
        length = value;
    }

    /// <summary>
    /// Gets normal value where the normal numeric value is determined based on the user agent and the font metrics of the element.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly LineHeight2 Normal = new LineHeight2(ValueTypeNormalKeyword);

    /// <summary>
    /// Gets inherit value where it takes the computed value of the property from its' parent.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly LineHeight2 Inherit = new LineHeight2(ValueTypeInheritKeyword);

    /// <summary>
    /// Gets initial value where it sets the property to its' initial value.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly LineHeight2 Initial = new LineHeight2(ValueTypeInitialKeyword);

    /// <summary>
    /// Gets unset value.
    /// It operates like inherit if the property is naturally inherited from the parent element, otherwise it operates like initial.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly LineHeight2 Unset = new LineHeight2(ValueTypeUnsetKeyword);

    public string PropertyName()
    {
        return Name;
    }

    public bool IsValid()
    {
        return true;
    }

    public CssValueKind GetValueKind()
    {
        return CssValueKind.LineHeight;
    }

    /// <summary>
    /// Returns boolean value that indicates whether this instance indicates normal value.
    /// </summary>
    public bool IsNormal()
    {
        return valueType == ValueTypeNormalKeyword;
    }

    /// <summary>
    /// Returns boolean value that indicates whether this instance indicates something else than the 'normal' keyword value.
    /// </summary>
    public bool IsNotNormal()
    {
        // Only codes 0 to 4 are ever assigned, so within this range this is the same as not
        // IsNormal().
        if (valueType >= ValueTypeLengthNumberKeyword && valueType <= ValueTypeUnsetKeyword)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns boolean value that indicates whether this instance indicates unitless value.
    /// </summary>
    public bool IsUnitless()
    {
        if (valueType != ValueTypeLengthNumberKeyword)
        {
            return false;
        }

        return length.UnitType == Length.Unit.Unitless;
    }

    /// <summary>
    /// Returns boolean value that indicates whether this instance indicates value defined in percentage.
    /// </summary>
    public bool IsPercent()
    {
        if (valueType != ValueTypeLengthNumberKeyword)
        {
            return false;
        }

        return length.UnitType == Length.Unit.Percent;
    }

    /// <summary>
    /// Gets value defined in length.
    /// </summary>
    public Length GetLength()
    {
        if (valueType != ValueTypeLengthNumberKeyword)
        {
            // Keywords carry no usable length, so callers should check the kind first, for example
            // with IsNormal, IsUnitless or IsPercent.
            throw new System.InvalidOperationException(Name + " has non-length defined value of " + this.GetStringValue());
        }

        return length;
    }

    /// <summary>
    /// Returns string that represents the property.
    /// </summary>
    public string GetStringValue()
    {
        switch (valueType)
        {
            case ValueTypeNormalKeyword:
                return "normal";

            case ValueTypeLengthNumberKeyword:
                return length.SerializeDefault();

            case ValueTypeInheritKeyword:
                return "inherit";

            case ValueTypeInitialKeyword:
                return "initial";

            case ValueTypeUnsetKeyword:
                return "unset";
        }

        // The constructors assign only codes 0 to 4, so this is reached only if the field holds
        // some other value.
        throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", valueType));
    }

    /// <summary>
    /// Serializes the property.
    /// </summary>
    public string ToCssString(IStringAttributes context)
    {
        string name = Name;
        string value = this.GetStringValue();
        // The name and value are formatted by HtmlSerializer according to the given context, so
        // this type adds no punctuation of its own.
        return HtmlSerializer.FormatCssDeclaration(name, value, context);
    }

    /// <summary>
    /// Serializes the property into the specified text writer.
    /// </summary>
    public void WriteCss(IStringAttributes context, System.IO.TextWriter destination)
    {
        string name = Name;
        string value = this.GetStringValue();
        HtmlSerializer.WriteCssDeclaration(name, value, context, destination);
    }

    public bool Equals(LineHeight2 other)
    {
        if (valueType != other.valueType)
        {
            return false;
        }

        // For keyword values both lengths are the unitless zero, so only length values can differ
        // here.
        return length == other.length;
    }

    bool IEquatable<IValueItem>.Equals(IValueItem obj)
    {
        // Routing through the object overload makes any IValueItem that is not a LineHeight2
        // compare unequal, and a null compare unequal.
        return this.Equals((object)obj);
    }

    public override bool Equals(object obj)
    {
        if (Validator.IsNull(obj))
        {
            return false;
        }

        if (!(obj is LineHeight2))
        {
            return false;
        }

        return this.Equals((LineHeight2)obj);
    }

    public override int GetHashCode()
    {
        // Multiplying the code by 397 spreads it apart from the length hash, so a keyword and a
        // length value with equal length hashes still tend to hash differently.
        return (valueType.GetHashCode() * 397) ^ length.GetHashCode();
    }

    public static bool operator ==(LineHeight2 left, LineHeight2 right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(LineHeight2 left, LineHeight2 right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Creates new instance that indicates value defined in length.
    /// </summary>
    public static LineHeight2 FromLength(Length value)
    {
        // Negative lengths are rejected, while zero is accepted.
        if (value.IsNegative)
        {
            throw new System.ArgumentOutOfRangeException("length");
        }
        // The unit is not checked, so unitless numbers, percentages and absolute lengths all pass.
        LineHeight2 result = new LineHeight2(value);
        return result;
    }
}
