/// <summary>Represents a value of the CSS column-rule-width property.</summary>
internal struct ColumnRuleWidthValue : global::IValueItem, global::ICssValue, global::System.IEquatable<global::IValueItem>, global::System.IEquatable<global::ColumnRuleWidthValue>
{
    /// <summary>
    /// Keyword codes: 0 means lineWidth holds the value, 1 is inherit, 2 is initial, 3 is unset.
    /// GetCssText throws for any other code.
    /// </summary>
    public const string Name = "column-rule-width";

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte keyword;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly global::LineWidth lineWidth;

    /// <summary>
    /// Keyword instances always carry Medium as their width, so two equal keywords also have equal
    /// lineWidth fields for Equals and GetHashCode.
    /// </summary>
    private ColumnRuleWidthValue(byte value)
    {
        this.keyword = value;
        this.lineWidth = global::LineWidth.Medium;
    }

    /// <summary>
    /// A keyword of zero marks this instance as width-defined.
    /// </summary>
    private ColumnRuleWidthValue(global::LineWidth value)
    {
        this.keyword = 0;
        this.lineWidth = value;
    }

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly global::ColumnRuleWidthValue Auto = new global::ColumnRuleWidthValue(global::LineWidth.Medium);

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly global::ColumnRuleWidthValue None = new global::ColumnRuleWidthValue(global::LineWidth.Thin);

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly global::ColumnRuleWidthValue Normal = new global::ColumnRuleWidthValue(global::LineWidth.Thin);

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly global::ColumnRuleWidthValue Inherit = new global::ColumnRuleWidthValue(1);

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly global::ColumnRuleWidthValue Initial = new global::ColumnRuleWidthValue(2);

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly global::ColumnRuleWidthValue Unset = new global::ColumnRuleWidthValue(3);

    /// <summary>
    /// Gets the name of the property.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public string PropertyName()
    {
        return Name;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public bool IsValid()
    {
        return false;
    }

    /// <summary>
    /// Gets the type of the value.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public global::CssValueKind GetValueKind()
    {
        return global::CssValueKind.Length;
    }

    /// <summary>Gets a value indicating whether the width is medium.</summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public bool IsMedium()
    {
        // A CSS-wide keyword is never medium, even though its stored width is Medium.
        return keyword == 0 && lineWidth.IsMedium();
    }

    /// <summary>Gets a value indicating whether a CSS-wide keyword is set.</summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public bool IsKeyword()
    {
        return keyword > 0;
    }

    /// <summary>Gets a value indicating whether the width is a length.</summary>
    public bool IsLength()
    {
        // Keyword instances are never lengths. GetLength depends on this check.
        return keyword == 0 && lineWidth.IsLength();
    }

    /// <summary>Gets the length value.</summary>
    public global::GalnoRas.Editor.HtmlCss.Css.DataTypes.Length GetLength()
    {
        if (IsLength())
        {
            return lineWidth.GetLength();
        }
        throw new global::System.InvalidOperationException("Current value is not a length-defined");
    }

    /// <summary>Returns the CSS text of the current value.</summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public string GetCssText()
    {
        switch (keyword)
        {
        case 0:
            return lineWidth.ToCssString();
        case 1:
            return "inherit";
        case 2:
            return "initial";
        default:
            // Any code other than 0 to 3 can only come from a constructor call outside the shown
            // factories, and it is reported here rather than written out as CSS.
            if (keyword != 3)
            {
                throw new global::System.InvalidOperationException(global::System.String.Format("Unexpected value '{0}' has occurred", keyword));
            }
            return "unset";
        }
    }

    /// <summary>Returns the CSS declaration of the current value.</summary>
    public string ToCssString(global::IStringAttributes k)
    {
        return global::HtmlSerializer.FormatCssDeclaration(Name, GetCssText(), k);
    }

    /// <summary>Writes the CSS declaration of the current value.</summary>
    public void WriteCss(global::IStringAttributes k, global::System.IO.TextWriter o)
    {
        global::HtmlSerializer.WriteCssDeclaration(Name, GetCssText(), k, o);
    }

    /// <summary>
    /// Determines if a given object is equal to the current object instance
    /// </summary>
    public bool Equals(global::ColumnRuleWidthValue other)
    {
        // Both fields are compared. This works because keyword instances share the same Medium
        // width.
        return keyword == other.keyword && lineWidth == other.lineWidth;
    }

    /// <summary>
    /// Determines if a given object is equal to the current object instance
    /// </summary>
    bool global::System.IEquatable<global::IValueItem>.Equals(global::IValueItem other)
    {
        // Boxes the argument and uses the object overload, so null or any other IValueItem type
        // compares as unequal.
        return Equals((object)other);
    }

    /// <summary>
    /// Checks if this instance and <paramref name="obj" /> are equal
    /// </summary>
    /// <returns>Whether this instance equals the given <paramref name="obj" /></returns>
    public override bool Equals(object obj)
    {
        if (obj != null && obj is global::ColumnRuleWidthValue other)
        {
            return Equals(other);
        }
        return false;
    }

    /// <summary>Generates hash code value</summary>
    public override int GetHashCode()
    {
        // Multiplication binds tighter than XOR. For example, keyword 1 gives 397 ^
        // lineWidth.GetHashCode().
        return keyword.GetHashCode() * 397 ^ lineWidth.GetHashCode();
    }

    public static bool operator ==(global::ColumnRuleWidthValue left, global::ColumnRuleWidthValue right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(global::ColumnRuleWidthValue left, global::ColumnRuleWidthValue right)
    {
        return !left.Equals(right);
    }

    public static global::ColumnRuleWidthValue FromData(global::LineWidth value)
    {
        return new global::ColumnRuleWidthValue(value);
    }

    public static global::ColumnRuleWidthValue FromLength(global::GalnoRas.Editor.HtmlCss.Css.DataTypes.Length value)
    {
        // Negative lengths are rejected before any LineWidth is built.
        if (value.IsNegative)
        {
            throw new global::System.ArgumentOutOfRangeException("length");
        }
        return new global::ColumnRuleWidthValue(global::LineWidth.FromLength(value));
    }
}
