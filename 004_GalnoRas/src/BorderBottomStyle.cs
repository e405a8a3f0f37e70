/*
 * Holds a CSS border-bottom-style value packed into one byte. Bytes below 10 stand for a border
 * style converted through BorderStyle3, and 10, 11 and 12 stand for the keywords inherit, initial
 * and unset. ToCssString and WriteCss pass the text from GetValueText, with the property name, to
 * HtmlSerializer. Equality, hashing and both operators compare only the stored byte.
 */
using System;
using System.IO;

internal struct BorderBottomStyle : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<BorderBottomStyle>
{
  public const string Name = "border-bottom-style";
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private readonly byte value;

  private BorderBottomStyle(byte value) => this.value = value;

  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  public static readonly BorderBottomStyle Defined = BorderBottomStyle.FromStyle(BorderStyle3.None);
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  public static readonly BorderBottomStyle Inherit = new BorderBottomStyle((byte) 10);
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  public static readonly BorderBottomStyle Initial = new BorderBottomStyle((byte) 11);
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  public static readonly BorderBottomStyle Unset = new BorderBottomStyle((byte) 12);

  [System.Runtime.CompilerServices.SpecialName]
  public string PropertyName() => Name;

  [System.Runtime.CompilerServices.SpecialName]
  public bool IsValid() => false;

  [System.Runtime.CompilerServices.SpecialName]
  public CssValueKind ValueKind()
  {
    return CssValueKind.Plain;
  }

  /// <summary>
  /// Tests the raw byte 0 directly rather than going through BorderStyle3.
  /// </summary>
  [System.Runtime.CompilerServices.SpecialName]
  public bool IsNone() => this.value == (byte) 0;

  [System.Runtime.CompilerServices.SpecialName]
  public bool IsGlobalKeyword()
  {
    return this.value >= (byte) 10 && this.value <= (byte) 12;
  }

  public bool IsStyleDefined() => this.value < (byte) 10;

  public BorderStyle3 ToStyle()
  {
    // Throws for the three keyword values, because they have no BorderStyle3 counterpart.
    return !this.IsStyleDefined() ? throw new InvalidOperationException("Current value is not a style-defined") : BorderStyle3.FromByte(this.value);
  }

  [System.Runtime.CompilerServices.SpecialName]
  public string GetValueText()
  {
    if ((int) this.value < 10)
      return BorderStyle3.FromByte(this.value).GetName();
    if ((int) this.value == 10)
      return "inherit";
    if ((int) this.value == 11)
      return "initial";
    // Example: a value of 11 fails the first two tests and returns "initial"; any byte above 12
    // throws InvalidOperationException.
    return (int) this.value == 12 ? "unset" : throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", (object) this.value));
  }

  public string ToCssString(IStringAttributes attributes)
  {
    return HtmlSerializer.FormatCssDeclaration("border-bottom-style", this.GetValueText(), attributes);
  }

  public void WriteCss(IStringAttributes attributes, TextWriter writer)
  {
    HtmlSerializer.WriteCssDeclaration("border-bottom-style", this.GetValueText(), attributes, writer);
  }

  public bool Equals(BorderBottomStyle other) => this.value == other.value;

  /// <summary>
  /// Goes through Equals(object), so null or an item that is not a BorderBottomStyle compares
  /// unequal.
  /// </summary>
  bool IEquatable<IValueItem>.Equals(IValueItem other) => this.Equals((object) other);

  public override bool Equals(object obj) => obj != null && obj is BorderBottomStyle && this.Equals((BorderBottomStyle) obj);

  public override int GetHashCode() => this.value.GetHashCode();

  public static bool operator ==(BorderBottomStyle a, BorderBottomStyle b) => (int) a.value == (int) b.value;

  public static bool operator !=(BorderBottomStyle a, BorderBottomStyle b) => (int) a.value != (int) b.value;

  public static BorderBottomStyle FromStyle(BorderStyle3 style) => new BorderBottomStyle(style.GetValue());
}
