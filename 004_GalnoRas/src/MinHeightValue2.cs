/*
 * Holds a CSS min-height value as a modifier byte plus a Length. Modifier 0 means a length value,
 * and 1 to 4 stand for auto, inherit, initial and unset, whose length is always the unitless zero.
 * Keyword values come only from the static fields, and length values only from FromLength, which
 * rejects negative and unitless non-zero lengths. Serialization, equality and hashing all switch
 * on or combine these two fields.
 */
using System;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

/// <summary>The Definition of the declaration.</summary>
/// <remarks>
///     Sizing
///     https://www.w3.org/TR/css-sizing-3/#propdef-min-height
/// </remarks>
internal struct MinHeightValue2 : ICssLengthValue, IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<MinHeightValue2>
{
  /// <summary>The name of the property.</summary>
  public const string Name = "min-height";

  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private readonly byte mModifier;

  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private readonly Length mLength;

  /// <summary>
  /// Used for keywords and for Zero. The length is fixed to the unitless zero so that values with
  /// equal modifiers compare equal.
  /// </summary>
  private MinHeightValue2(byte modifier)
  {
    this.mModifier = modifier;
    this.mLength = Length.UnitlessZero;
  }

  private MinHeightValue2(Length length)
  {
    this.mModifier = 0;
    this.mLength = length;
  }

  /// <summary>
  /// Zero resolves to the modifier constructor, so it has modifier 0 with a unitless zero length.
  /// It serializes through the length path and has IsUnitlessZero true.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  public static readonly MinHeightValue2 Zero = new MinHeightValue2(0);

  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  public static readonly MinHeightValue2 Auto = new MinHeightValue2(1);

  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  public static readonly MinHeightValue2 Inherit = new MinHeightValue2(2);

  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  public static readonly MinHeightValue2 Initial = new MinHeightValue2(3);

  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  public static readonly MinHeightValue2 Unset = new MinHeightValue2(4);

  /// <summary>Name of the property who's value is described by the struct.</summary>
  public string PropertyName => Name;

  public bool IsValid => false;

  public CssValueKind ValueKind => CssValueKind.AutoOrMinimum;

  /// <summary>Indicates whether the value is a unitless zero.</summary>
  public bool IsUnitlessZero => mModifier == 0 && this.mLength.IsUnitlessZero;

  public bool IsGlobalKeyword => this.mModifier >= 2 && this.mModifier <= 4;

  /// <summary>
  /// True for every length-defined value, not only a zero length: FromLength of 10px also has
  /// modifier 0.
  /// </summary>
  public bool IsZero => this.mModifier == 0;

  public Length GetLength
  {
    get
    {
      if (this.IsZero)
      {
        return this.mLength;
      }

      // Keyword values have no usable length, so reading it for auto or inherit throws.
      throw new InvalidOperationException("Current value is not a length-defined");
    }
  }

  public string SerializeValue()
  {
    switch (this.mModifier)
    {
      case 0: return this.mLength.SerializeDefault();
      case 1: return "auto";
      case 2: return "inherit";
      case 3: return "initial";
      case 4: return "unset";

      default: throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.mModifier));
    }
  }

  public string ToCssString(IStringAttributes formatter)
  {
    return HtmlSerializer.FormatCssDeclaration(Name, this.SerializeValue(), formatter);
  }

  public void WriteCss(IStringAttributes formatter, System.IO.TextWriter writer)
  {
    HtmlSerializer.WriteCssDeclaration(Name, this.SerializeValue(), formatter, writer);
  }

  public bool Equals(MinHeightValue2 other)
  {
    // Both fields are compared. For keywords the length is always the unitless zero, so two
    // keyword values are equal exactly when their modifiers match.
    return this.mModifier == other.mModifier && this.mLength == other.mLength;
  }

  bool IEquatable<IValueItem>.Equals(IValueItem other)
  {
    // The argument is boxed into object, so any IValueItem that is not a MinHeightValue2 compares
    // unequal.
    return this.Equals((object)other);
  }

  public override bool Equals(object obj)
  {
    if (obj is null)
    {
      return false;
    }

    if (obj is MinHeightValue2)
    {
      return this.Equals((MinHeightValue2)obj);
    }

    return false;
  }

  /// <inheritdoc />
  public override int GetHashCode()
  {
    unchecked
    {
      // Example: for auto the byte hash is 1, giving 1 * 397 = 397, which is then XORed with the
      // length hash. Unchecked lets the multiplication wrap instead of throwing.
      int hashCode = this.mModifier.GetHashCode();
      hashCode = (hashCode * 397) ^ this.mLength.GetHashCode();
      return hashCode;
    }
  }

  public static bool operator ==(MinHeightValue2 v1, MinHeightValue2 v2)
  {
    return v1.Equals(v2);
  }

  public static bool operator !=(MinHeightValue2 v1, MinHeightValue2 v2)
  {
    return !v1.Equals(v2);
  }

  public static MinHeightValue2 FromLength(Length value)
  {
    // <length [0,∞]>
    if (value.IsNegative)
    {
      throw new ArgumentOutOfRangeException("length", "Negative values make the declaration invalid.");
    }

    // <length-percentage [0,∞]>
    if (!value.IsUnitlessZero && value.UnitType == LengthUnit.Unspecified)
    {
      // A non-zero length without a unit is rejected: a unitless 5 throws here, while a unitless 0
      // passes.
      throw new ArgumentOutOfRangeException("length");
    }

    return new MinHeightValue2(value);
  }
}
