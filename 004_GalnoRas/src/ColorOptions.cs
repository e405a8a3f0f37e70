/*
 * Holds text styling choices: three optional colours and four font-style flags. Each is read and
 * written through a pair of same-named methods, one returning the field and one setting it. No
 * value is checked, so anything given, including a null colour, is stored as it is.
 */
using System;
using System.Drawing;

#pragma warning disable
internal sealed class ColorOptions
{
    /// <summary>
    /// This field holds null until a setter gives it a colour, so callers must check HasValue
    /// before reading Value.
    /// </summary>
    private System.Nullable<System.Drawing.Color> primaryColor;
    private bool isBold;
    private bool isItalic;
    private System.Nullable<System.Drawing.Color> secondaryColor;
    private System.Nullable<System.Drawing.Color> tertiaryColor;
    private bool isUnderlined;
    private bool isStrikeout;

    public Nullable<Color> PrimaryColor() => this.primaryColor;

    public void PrimaryColor(Nullable<Color> value) => this.primaryColor = value;

    public bool IsBold() => this.isBold;

    public void IsBold(bool value) => this.isBold = value;

    public bool IsItalic() => this.isItalic;

    public void IsItalic(bool value) => this.isItalic = value;

    public Nullable<Color> SecondaryColor() => this.secondaryColor;

    public void SecondaryColor(Nullable<Color> value) => this.secondaryColor = value;

    public Nullable<Color> TertiaryColor() => this.tertiaryColor;

    public void TertiaryColor(Nullable<Color> value) => this.tertiaryColor = value;

    public bool IsUnderlined() => this.isUnderlined;

    public void IsUnderlined(bool value) => this.isUnderlined = value;

    public bool IsStrikeout() => this.isStrikeout;

    public void IsStrikeout(bool value) => this.isStrikeout = value;
}
