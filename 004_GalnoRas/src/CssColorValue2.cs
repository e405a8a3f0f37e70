/*
 * Holds a CSS color property value as a one-byte tag plus an ARGB color. Tag 0 is currentColor, 1
 * an explicit color, and 2 to 4 the keywords inherit, initial and unset. The keyword values come
 * from the static fields, while both public constructors set tag 1. SerializedValue maps the tag
 * to its text, and ToCssString and WriteCss wrap that text as a declaration named color.
 */
using System;
using System.Diagnostics;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

/// <summary>Represents CSS color property value</summary>
internal struct CssColorValue2 : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<CssColorValue2>
{
    public const string Name = "color";
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte kind;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ArgbColor color;
    /// <summary>Gets the value indicating `currentColor` of parent element</summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssColorValue2 CurrentColor = new CssColorValue2((byte) 0);

    /// <summary>Gets the value indicating `inherit` from parent element</summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssColorValue2 Inherit = new CssColorValue2((byte) 2);

    /// <summary>Gets the value indicating `initial`</summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssColorValue2 Initial = new CssColorValue2((byte) 3);

    /// <summary>Gets the value indicating `unset`</summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssColorValue2 Unset = new CssColorValue2((byte) 4);

    public string PropertyName() => "color";

    public bool IsValid() => true;

    public CssValueKind ValueKind() => CssValueKind.Color;

    private CssColorValue2(byte name)
    {
      this.kind = name;
      // Keywords all store the same empty color, so two values with the same tag compare equal.
      this.color = ArgbColor.KnownColors.Empty;
    }

    /// <summary>Creates a new instance of <see cref="T:GalnoRas.Editor.HtmlCss.Css.DataTypes.ArgbColor" /> property</summary>
    public CssColorValue2(ArgbColor color)
    {
      this.kind = (byte) 1;
      this.color = color;
    }

    /// <summary>Creates a new instance of <see cref="T:GalnoRas.Editor.HtmlCss.Css.DataTypes.ArgbColor" /> property from the GDI+ color</summary>
    public CssColorValue2(System.Drawing.Color color)
    {
      this.kind = (byte) 1;
      // The GDI+ color's byte channels are widened to int and passed in red, green, blue, alpha
      // order.
      this.color = ArgbColor.FromRgba((int) color.R, (int) color.G, (int) color.B, (int) color.A);
    }

    public bool IsCurrentColor() => this.kind == (byte) 0;

    public bool IsGlobalKeyword()
    {
      // Only tags 2, 3 and 4 (inherit, initial, unset) count; currentColor (0) and explicit colors
      // (1) do not.
      if (this.kind >= (byte) 2)
        return this.kind <= (byte) 4;
      return false;
    }

    private bool IsColor() => this.kind == (byte) 1;

    /// <summary>Gets the underlying value or throws an exception</summary>
    public ArgbColor GetColor()
    {
      if (this.IsColor())
        return this.color;
      // currentColor and the keywords carry no color of their own, so callers should check the
      // kind before calling this.
      throw new InvalidOperationException("Current value is not a color-defined");
    }

    public string SerializedValue()
    {
      switch (this.kind)
      {
        case 0:
          return "currentColor";
        case 1:
          return this.color.SerializeDefault();
        case 2:
          return "inherit";
        case 3:
          return "initial";
        case 4:
          return "unset";
        default:
          throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", (object) this.kind));
      }
    }

    public string ToCssString(IStringAttributes options) => HtmlSerializer.FormatCssDeclaration(Name, this.SerializedValue(), options);

    public void WriteCss(IStringAttributes options, System.IO.TextWriter writer) => HtmlSerializer.WriteCssDeclaration(Name, this.SerializedValue(), options, writer);

    public bool Equals(CssColorValue2 other) => (int) this.kind == (int) other.kind && this.color == other.color;

    /// <summary>
    /// Routes through Equals(object), so any IValueItem that is not a CssColorValue2 compares
    /// unequal.
    /// </summary>
    bool IEquatable<IValueItem>.Equals(IValueItem other) => this.Equals((object) other);

    public override bool Equals(object obj)
    {
      // A null or any object of another type is never equal; otherwise both tag and color must
      // match.
      return !Validator.IsNull(obj) && obj is CssColorValue2 other && this.Equals(other);
    }

    /// <summary>
    /// The tag is multiplied by 397 before the XOR, so tag 2 contributes 794. Values that are equal
    /// share kind and color and therefore hash alike.
    /// </summary>
    public override int GetHashCode() => (int) this.kind * 397 ^ this.color.GetHashCode();

    public static bool operator ==(CssColorValue2 left, CssColorValue2 right) => left.Equals(right);

    public static bool operator !=(CssColorValue2 left, CssColorValue2 right) => !left.Equals(right);
}
