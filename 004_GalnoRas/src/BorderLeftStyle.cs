/*
 * Models the CSS border-left-style property as a single byte code. Codes 0 to 9 hold a border
 * style converted through BorderStyle3, and codes 10, 11 and 12 hold the keywords inherit, initial
 * and unset. Values come from the static fields or from FromStyle. GetValueText turns the code
 * back into keyword text, which ToCssString and WriteCss pass with the property name to
 * HtmlSerializer. Equality, hashing and both operators compare only the code.
 */
using System.Diagnostics;
using System;

internal struct BorderLeftStyle : IValueItem, ICssValue, System.IEquatable<IValueItem>, System.IEquatable<BorderLeftStyle>
{
    public const string Name = "border-left-style";

    #region Guaranteed

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte code;

    /// <summary>
    /// The constructor is private, so a code is set only by the static fields or by FromStyle.
    /// </summary>
    private BorderLeftStyle(byte value)
    {
        this.code = value;
    }

    #endregion

    #region Standard

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderLeftStyle None = FromStyle(BorderStyle3.None);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderLeftStyle Inherit = new BorderLeftStyle(10);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderLeftStyle Initial = new BorderLeftStyle(11);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderLeftStyle Unset = new BorderLeftStyle(12);

    public string PropertyName()
    {
        return Name;
    }

    public bool IsValid()
    {
        return false;
    }

    public CssValueKind ValueKind()
    {
        return CssValueKind.Keyword;
    }

    public bool IsDefault()
    {
        return this.code == 0;
    }

    public bool IsCssWide()
    {
        // The three CSS-wide keywords take the codes just above the style range, so one range test
        // covers all of them.
        return this.code >= (byte)10 && this.code <= (byte)12;
    }

    /// <summary>
    /// Gets whether this instance is a style-defined.
    /// </summary>
    /// <returns><c>true</c> if current is a style-defined; otherwise, <c>false</c>.</returns>
    public bool IsStyleDefined()
    {
        // A byte is never negative, so this amounts to checking that the code is below 10.
        return this.code >= 0 && this.code < 10;
    }

    /// <summary>
    /// Gets the style-defined.
    /// </summary>
    /// <returns>The style-defined.</returns>
    public BorderStyle3 ToStyle()
    {
        // The CSS-wide codes 10 to 12 have no BorderStyle3 form, so they throw here instead of
        // being converted.
        if (!this.IsStyleDefined())
            throw new InvalidOperationException("Current value is not a style-defined");

        return BorderStyle3.FromByte(this.code);
    }

    public string GetValueText()
    {
        // This is the same range test as IsStyleDefined; for example, code 3 is turned back into a
        // BorderStyle3 and its name is returned.
        if (this.code >= 0 && this.code < 10)
            return BorderStyle3.FromByte(this.code).GetName();

        if (this.code == 10)
            return "inherit";

        if (this.code == 11)
            return "initial";

        if (this.code == 12)
            return "unset";

        // FromStyle stores GetValue's result without a range check, so a stored code above 12 ends
        // up here.
        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.code));
    }

    public string ToCssString(IStringAttributes options)
    {
        string name = Name;
        string value = this.GetValueText();
        IStringAttributes options2 = options;
        return HtmlSerializer.FormatCssDeclaration(name, value, options2);
    }

    public void WriteCss(IStringAttributes options, System.IO.TextWriter writer)
    {
        string name = Name;
        string value = this.GetValueText();
        IStringAttributes options2 = options;
        System.IO.TextWriter writer2 = writer;
        HtmlSerializer.WriteCssDeclaration(name, value, options2, writer2);
    }

    public bool Equals(BorderLeftStyle other)
    {
        return this.code == other.code;
    }

    bool System.IEquatable<IValueItem>.Equals(IValueItem other)
    {
        // Casting to object routes the call to the override below, which matches only a boxed
        // BorderLeftStyle; any other IValueItem, or null, gives false.
        return this.Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        return obj is BorderLeftStyle && this.Equals((BorderLeftStyle)obj);
    }

    public override int GetHashCode()
    {
        return this.code.GetHashCode();
    }

    public static bool operator ==(BorderLeftStyle left, BorderLeftStyle right)
    {
        return left.code == right.code;
    }

    public static bool operator !=(BorderLeftStyle left, BorderLeftStyle right)
    {
        return left.code != right.code;
    }
    #endregion

    #region Construction

    /// <summary>
    /// The byte from GetValue becomes the code as is, so BorderStyle3 values map directly onto
    /// codes 0 to 9.
    /// </summary>
    public static BorderLeftStyle FromStyle(BorderStyle3 value)
    {
        return new BorderLeftStyle(value.GetValue());
    }
    #endregion
}
