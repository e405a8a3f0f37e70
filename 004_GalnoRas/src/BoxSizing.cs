/*
 * Represents the CSS box-sizing property as an immutable struct around one byte code, with five
 * preset instances: two regular keywords and three CSS-wide ones. GetValueText turns the code into
 * its keyword, which ToCssString and WriteCss hand with the property name to HtmlSerializer to
 * form the declaration. Equality and hashing look only at the code, and TryFromKeyword parses text
 * back into a value.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

internal struct BoxSizing :
    IValueItem,
    ICssValue,
    IEquatable<IValueItem>,
    System.IEquatable<BoxSizing>
{
    public const string Name = "box-sizing";
    
    /// <summary>
    /// Codes 0 to 4 match the five static instances below; a default struct has code 0, so it
    /// equals ContentBox and counts as the default value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte code;
    
    private BoxSizing(byte value) { code = value; }
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BoxSizing ContentBox = new BoxSizing(0);
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BoxSizing BorderBox = new BoxSizing(1);
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BoxSizing Inherit = new BoxSizing(2);
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BoxSizing Initial = new BoxSizing(3);
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BoxSizing Unset = new BoxSizing(4);
    
    [SpecialName]
    public string PropertyName() => Name;

    [SpecialName]
    public bool IsValid() => false;

    [SpecialName]
    public CssValueKind GetValueKind() => CssValueKind.Keyword;

    [SpecialName]
    public bool IsDefaultValue() => code == 0;

    /// <summary>
    /// Codes 2, 3 and 4 are inherit, initial and unset, the three CSS-wide keywords among the
    /// presets.
    /// </summary>
    [SpecialName]
    public bool IsCssWideKeyword() => code >= 2 && code <= 4;

    /// <summary>
    /// Any code outside 0 to 4 throws; the constructor is private and only the five presets call
    /// it, so shown values stay in range.
    /// </summary>
    [SpecialName]
    public string GetValueText() =>
        code switch
        {
            0 => "content-box",
            1 => "border-box",
            2 => "inherit",
            3 => "initial",
            4 => "unset",
            _ => throw new InvalidOperationException($"Unexpected value '{code}' has occurred"),
        };
    
    public string ToCssString(IStringAttributes options) => HtmlSerializer.FormatCssDeclaration(Name, GetValueText(), options);

    public void WriteCss(IStringAttributes options, TextWriter writer)
    {
        var name = Name;
        var cssText = GetValueText();
        HtmlSerializer.WriteCssDeclaration(name, cssText, options, writer);
    }

    public bool Equals(BoxSizing other) => code == other.code;

    /// <summary>
    /// Goes through the object overload, so the result is true only when other is a BoxSizing with
    /// the same code; null or any other value type gives false.
    /// </summary>
    bool IEquatable<IValueItem>.Equals(IValueItem other) => Equals((object) other);

    public override bool Equals(object obj) =>
        obj switch
        {
            null => false,
            BoxSizing other => Equals(other),
            _ => false,
        };

    public override int GetHashCode() => code.GetHashCode();

    public static bool operator ==(BoxSizing left, BoxSizing right) => left.Equals(right);

    public static bool operator !=(BoxSizing left, BoxSizing right) => !left.Equals(right);

    /// <summary>
    /// Matches only content-box and border-box, ignoring case, so "Border-Box" gives BorderBox;
    /// inherit, initial, unset, unknown text and null all return null.
    /// </summary>
    public static BoxSizing? TryFromKeyword(string keyword) =>
        string.Equals("content-box", keyword, StringComparison.OrdinalIgnoreCase) ? ContentBox :
        string.Equals("border-box", keyword, StringComparison.OrdinalIgnoreCase) ? BorderBox :
        (BoxSizing?) null;
}
