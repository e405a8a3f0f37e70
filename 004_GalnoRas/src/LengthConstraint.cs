/*
 * Immutable value pairing a CSS Length with a kind tag that selects width (0), min-width (1) or
 * max-width (2). The static Create methods are the only way to build it, and each one rejects
 * unitless zero, unitless numbers and percentages first. Key renders "property: length" from the
 * length's default serialization. Equality and hashing combine the length and the kind.
 */
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using System;
using System.Diagnostics;

#nullable disable
internal struct LengthConstraint :
  IKeyedValue,
  IKeyedBase,
  IEquatable<IKeyedBase>,
  IEquatable<LengthConstraint>
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly Length length;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly byte kind;

  private LengthConstraint(Length width, byte propertyType)
  {
    this.length = width;
    this.kind = propertyType;
  }

  /// <summary>
  /// True only when kind is 1, the min-width kind.
  /// </summary>
  public bool IsValid => this.kind == (byte) 1;

  /// <summary>
  /// True only when kind is 2, the max-width kind.
  /// </summary>
  public bool IsEmptyValue => this.kind == (byte) 2;

  private string GetPropertyName()
  {
    // Kind 1 gives min-width and 2 gives max-width. Any other kind, including 0 and the zeroed
    // default struct, gives width.
    return this.kind != (byte) 1 ? (this.kind != (byte) 2 ? "width" : "max-width") : "min-width";
  }

  public string Namespace => this.length.SerializeDefault();

  public string Key()
  {
    return $"{this.GetPropertyName()}: {this.Namespace}";
  }

  public bool Equals(IKeyedBase other)
  {
    return other is LengthConstraint constraint && this.Equals(constraint);
  }

  public bool Equals(LengthConstraint other)
  {
    // Both parts must match, so width 10px does not equal min-width 10px.
    return this.length.Equals(other.length) && (int) this.kind == (int) other.kind;
  }

  public override bool Equals(object obj)
  {
    return obj != null && obj is LengthConstraint other && this.Equals(other);
  }

  public override int GetHashCode()
  {
    return this.length.GetHashCode() * 397 ^ this.kind.GetHashCode();
  }

  /// <summary>
  /// The checks run in this order, so a unitless zero reports the zero message rather than the
  /// unitless one.
  /// </summary>
  private static void ValidateLength(Length value)
  {
    if (value.IsUnitlessZero)
      throw new ArgumentException("Value cannot be a unitless zero", nameof (value));
    if (value.UnitType == Length.Unit.None)
      throw new ArgumentException("Value cannot be a unitless quantity", nameof (value));
    if (value.UnitType == Length.Unit.Percent)
      throw new ArgumentException("Value cannot be a percentage", nameof (value));
  }

  public static LengthConstraint CreateWidth(Length value)
  {
    LengthConstraint.ValidateLength(value);
    return new LengthConstraint(value, (byte) 0);
  }

  public static LengthConstraint CreateMinWidth(Length value)
  {
    LengthConstraint.ValidateLength(value);
    return new LengthConstraint(value, (byte) 1);
  }

  public static LengthConstraint CreateMaxWidth(Length value)
  {
    LengthConstraint.ValidateLength(value);
    return new LengthConstraint(value, (byte) 2);
  }
}
