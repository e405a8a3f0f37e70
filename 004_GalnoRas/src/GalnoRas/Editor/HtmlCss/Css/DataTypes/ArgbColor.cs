/*
 * Represents a color as four bytes, alpha then red, green and blue, overlaid at offsets 0 to 3 on
 * one int so that a whole color can be compared, hashed or exposed as Value in one read. The
 * static factories build instances through the private constructors, and those without an alpha
 * argument make opaque colors. SerializeDefault chooses between "transparent", rgb() and rgba()
 * text, and ToString and the debugger display reuse it. Every form of equality reduces to
 * comparing the shared int.
 */
namespace GalnoRas.Editor.HtmlCss.Css.DataTypes {
  using System;
  using System.Diagnostics;
  using System.Drawing;
  using System.Globalization;
  using System.Runtime.InteropServices;
  using HtmlCss;

  [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 1)]
  [DebuggerDisplay("{this.SerializeDefault()}")]
  [ComVisible(false)]
  public partial struct ArgbColor :
    IEquatable<ArgbColor>, ICssDataType, IEquatable<ICssDataType> {
    /// <summary>
    /// argbValue spans all four bytes, so its numeric value follows memory byte order. On a
    /// little-endian machine alpha is the low byte: FromRgb(255, 0, 0) stores the bytes FF FF 00
    /// 00, which read as 0x0000FFFF.
    /// </summary>
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly byte alphaByte;
    [FieldOffset(1)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly byte redByte;
    [FieldOffset(2)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly byte greenByte;
    [FieldOffset(3)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly byte blueByte;
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly int argbValue;

    ArgbColor(byte alpha, byte red, byte green, byte blue) {
      // argbValue is assigned before the bytes because it overlaps them; zeroing it last would
      // wipe out the channels just written.
      this.argbValue = 0;
      this.alphaByte = alpha;
      this.redByte = red;
      this.greenByte = green;
      this.blueByte = blue;
    }

    ArgbColor(byte red, byte green, byte blue) {
      this.argbValue = 0;
      this.alphaByte = 255;
      this.redByte = red;
      this.blueByte = blue;
      this.greenByte = green;
    }

    public static ArgbColor FromRgba(
      byte red, byte green, byte blue, byte alpha) {
      return new ArgbColor(alpha, red, green, blue);
    }

    public static ArgbColor FromRgb(byte red, byte green, byte blue) {
      return new ArgbColor(255, red, green, blue);
    }

    public static ArgbColor FromSingleValueRgb(byte value) {
      return new ArgbColor(255, value, value, value);
    }

    internal static ArgbColor FromSystemColor(Color color) {
      return new ArgbColor(color.A, color.R, color.G, color.B);
    }

    /// <summary>
    /// Gets the ARGB value of this instance.
    /// </summary>
    public int Value {
      get {
        return this.argbValue;
      }
    }

    /// <summary>
    /// Gets the alpha component value of this instance.
    /// </summary>
    public byte AlphaByte {
      get {
        return this.alphaByte;
      }
    }

    /// <summary>
    /// Gets a value (range 0.0-1.0) that represents
    /// the relative opacity of this instance.
    /// </summary>
    public double Alpha {
      get {
        // For example, an alphaByte of 128 gives 128 / 255 ≈ 0.50196.
        return Convert.ToDouble(this.alphaByte) / 255.0;
      }
    }

    /// <summary>
    /// Gets the red component value of this instance.
    /// </summary>
    public byte Red3 {
      get {
        return this.redByte;
      }
    }

    /// <summary>
    /// Gets the green component value of this instance.
    /// </summary>
    public byte Green3 {
      get {
        return this.greenByte;
      }
    }

    /// <summary>
    /// Gets the blue component value of this instance.
    /// </summary>
    public byte Blue3 {
      get {
        return this.blueByte;
      }
    }

    /// <summary>
    /// True only when all four bytes are zero, as with KnownColors.Empty. A zero alpha with any
    /// nonzero channel is fully transparent but not empty.
    /// </summary>
    public bool IsEmpty {
      get {
        return
          this.alphaByte == 0
          && this.redByte == 0
          && this.greenByte == 0
          && this.blueByte == 0;
      }
    }

    public bool IsFullyTransparent {
      get {
        return this.alphaByte == 0;
      }
    }

    public bool IsTranslucent {
      get {
        return this.alphaByte > 0 && this.alphaByte < 255;
      }
    }

    public bool IsFullyOpaque {
      get {
        return this.alphaByte == 255;
      }
    }

    internal Color ToSystemColor() {
      // An empty color maps to Color.Empty rather than to Color.FromArgb(0, 0, 0, 0), which
      // System.Drawing treats as a distinct, non-empty value.
      if (this.IsEmpty) { return Color.Empty; }

      return Color.FromArgb(
        this.alphaByte, this.redByte, this.greenByte, this.blueByte);
    }

    /// <summary>
    /// Alpha is rounded to five decimals and formatted with the invariant culture, so it always
    /// uses a dot; an alpha byte of 128 prints as 0.50196.
    /// </summary>
    public string ToRGBA() {
      return string.Format(
        "rgba({0}, {1}, {2}, {3})",
        this.redByte,
        this.greenByte,
        this.blueByte,
        Math.Round(this.Alpha, 5, MidpointRounding.AwayFromZero)
          .ToString((IFormatProvider)CultureInfo.InvariantCulture));
    }

    public string ToRGB() {
      return string.Format(
        "rgb({0}, {1}, {2})", this.redByte, this.greenByte, this.blueByte);
    }

    public string SerializeDefault() {
      // A color with zero alpha but nonzero channels is not empty: red 255 with alpha 0 falls
      // through to "rgba(255, 0, 0, 0)".
      if (this.IsEmpty) { return "transparent"; }
      if (this.IsFullyOpaque) { return this.ToRGB(); }

      return this.ToRGBA();
    }

    public override string ToString() {
      return this.SerializeDefault();
    }

    static bool AreEqual(ArgbColor left, ArgbColor right) {
      return left.argbValue == right.argbValue;
    }

    public static bool operator ==(ArgbColor left, ArgbColor right) {
      return AreEqual(left, right);
    }

    public static bool operator !=(ArgbColor left, ArgbColor right) {
      return !AreEqual(left, right);
    }

    public bool Equals(ArgbColor other) {
      return AreEqual(this, other);
    }

    /// <summary>
    /// Forwards to Equals(object), so null or any ICssDataType that is not an ArgbColor compares
    /// unequal.
    /// </summary>
    bool IEquatable<ICssDataType>.Equals(ICssDataType other) {
      return this.Equals((object)other);
    }

    public override bool Equals(object other) {
      if (other == null) { return false; }
      if (other.GetType() != this.GetType()) { return false; }

      return AreEqual(this, (ArgbColor)other);
    }

    /// <summary>
    /// Returning the shared int keeps hashing consistent with AreEqual, because equal colors always
    /// have the same argbValue.
    /// </summary>
    public override int GetHashCode() {
      return this.argbValue;
    }
  }
}
