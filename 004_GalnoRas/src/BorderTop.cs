using System;
using System.IO;

/// <summary>
/// Holds values for border top.
/// </summary>
internal sealed class BorderTop : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<BorderTop>
{
    public const string Name = "border-top";

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private TopStyleProperty style;
    
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private TopWidthProperty width;
    
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CssBorderTopColor color;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="BorderTop"/> class, initialized to the default values.
    /// </summary>
    public BorderTop()
    {
        // Defaults are style none, medium width and a transparent color.
        style = TopStyleProperty.FromStyle(BorderStyle3.None);
        width = TopWidthProperty.Medium;
        color = CssBorderTopColor.Transparent;
    }

    /// <summary>
    /// Unlike the setters, this constructor does not reject global values.
    /// </summary>
    public BorderTop(TopStyleProperty bs, TopWidthProperty bw, CssBorderTopColor bc)
    {
        style = bs;
        width = bw;
        color = bc;
    }

    public string PropertyName
    {
        get { return Name; }
    }

    public bool IsValid
    {
        get { return false; }
    }

    public CssValueKind ValueKind
    {
        get { return CssValueKind.Shorthand; }
    }

    public bool IsInitialValue
    {
        // The shorthand is initial only when all three components are initial.
        get { return style.IsInitialValue && width.IsInitialValue && color.IsInitialValue; }
    }

    public bool IsGlobal
    {
        // The shorthand is global only when all three components are global.
        get { return style.IsGlobal && width.IsGlobal && color.IsGlobal; }
    }

    public string CssText
    {
        // The components are written in the order width, style, color, separated by single spaces.
        get { return String.Format("{0} {1} {2}", width.CssText, style.CssText, color.CssText); }
    }

    /// <summary>
    /// Gets the CSS/SCSS code corresponding to the current value.
    /// </summary>
    /// <param name="stringType">CSS/SCSS to operate with.</param>
    public string ToCssString(IStringAttributes stringType)
    {
        return HtmlSerializer.FormatCssDeclaration(Name, CssText, stringType);
    }

    /// <summary>
    /// Writes the CSS/SCSS code corresponding to the current value to a TextWriter object.
    /// </summary>
    /// <param name="stringType">CSS/SCSS to operate with.</param>
    /// <param name="writer">The writer to use.</param>
    public void WriteCss(IStringAttributes stringType, TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration(Name, CssText, stringType, writer);
    }

    private static bool Compare(BorderTop bt1, BorderTop bt2)
    {
        // The reference check also returns true when both arguments are null.
        if ((object)bt1 == (object)bt2)
            return true;

        if ((object)bt2 == null)
            return false;

        if ((object)bt1 == null)
            return false;

        // Uses the equality operators of the component types, so components match by their own
        // definition of equality.
        return bt1.style == bt2.style && bt1.width == bt2.width && bt1.color == bt2.color;
    }

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <param name="other">An object to compare with this object.</param>
    public bool Equals(BorderTop other)
    {
        return Compare(this, other);
    }

    bool IEquatable<IValueItem>.Equals(IValueItem other)
    {
        // Goes through Equals(object), so an IValueItem that is not a BorderTop is never equal.
        return this.Equals((object)other);
    }

    /// <summary>
    /// Determines whether the specified <see cref="object" />, is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        BorderTop objAsPart = obj as BorderTop;
        if (objAsPart == null)
        {
            return false;
        }

        return Compare(this, objAsPart);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            int hash = System.Collections.Generic.EqualityComparer<object>.Default.GetHashCode(this.style);
            hash = hash * 31 + System.Collections.Generic.EqualityComparer<object>.Default.GetHashCode(this.width);
            hash = hash * 31 + System.Collections.Generic.EqualityComparer<object>.Default.GetHashCode(this.color);
            return hash;
        }
    }

    /// <summary>
    /// Compares two instances of the <see cref="BorderTop" /> class for equality.
    /// </summary>
    /// <param name="bt1">First <see cref="BorderTop" /> instance to compare.</param>
    /// <param name="bt2">Second <see cref="BorderTop"/> instance to compare.</param>
    /// <returns>Result of the comparison.</returns>
    public static bool operator ==(BorderTop bt1, BorderTop bt2)
    {
        return Compare(bt1, bt2);
    }

    /// <summary>
    /// Compares two instances of the <see cref="BorderTop" /> class for inequality.
    /// </summary>
    /// <param name="bt1">First <see cref="BorderTop" /> instance to compare.</param>
    /// <param name="bt2">Second <see cref="BorderTop"/> instance to compare.</param>
    /// <returns>Result of the comparison.</returns>
    public static bool operator !=(BorderTop bt1, BorderTop bt2)
    {
        return !Compare(bt1, bt2);
    }

    /// <summary>
    /// Gets a value indicating style of the top border of the element.
    /// </summary>
    public TopStyleProperty GetStyle()
    {
        return style;
    }

    /// <summary>
    /// Sets a value indicating style of the top border of the element.
    /// </summary>
    public void SetStyle(TopStyleProperty value)
    {
        // Global values are rejected here, so a component set through this method is never global.
        if (value.IsGlobal)
            throw new ArgumentException(String.Format("Specified {0} should not contain a Global value", "border-top-style"),
                "value");
        style = value;
    }

    /// <summary>
    /// Gets a value indicating width of the top border.
    /// </summary>
    public TopWidthProperty GetWidth()
    {
        return width;
    }

    /// <summary>
    /// Sets a value indicating width of the top border.
    /// </summary>
    public void SetWidth(TopWidthProperty value)
    {
        // Same rule as SetStyle: a global width throws ArgumentException and leaves the current
        // width unchanged.
        if (value.IsGlobal)
            throw new ArgumentException(String.Format("Specified {0} should not contain a Global value", "border-top-width"),
                "value");
        width = value;
    }

    /// <summary>
    /// Gets a value indicating color of the top border.
    /// </summary>
    public CssBorderTopColor GetColor()
    {
        return color;
    }

    /// <summary>
    /// Sets a value indicating color of the top border.
    /// </summary>
    public void SetColor(CssBorderTopColor value)
    {
        // Same rule as SetStyle: a global color throws ArgumentException and leaves the current
        // color unchanged.
        if (value.IsGlobal)
            throw new ArgumentException(String.Format("Specified {0} should not contain a Global value", "border-top-color"),
                "value");
        color = value;
    }

    /// <summary>
    /// Gets a value indicating whether the border has a visible style.
    /// </summary>
    public bool HasValue()
    {
        // A style that does not hold a plain style value counts as visible; only an explicit None
        // style makes this false.
        if (!style.IsStyleValue())
            return true;

        return style.GetStyleValue() != BorderStyle3.None;
    }
}
