/*
 * Represents a numeric length or measure paired with a unit code, which is also passed to the base
 * as the value's code. The value can be created, read, displayed and compared but not reassigned
 * from text, because AssignText always throws CodedException 15.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class LengthValue : UnsupportedDataReader
{
  /// <summary>
  /// Suffixes are indexed by unit code minus one, so codes 1 to 20 are valid; codes 1 and 18 map to
  /// empty entries and display as a bare number.
  /// </summary>
  protected static readonly string[] unitNames = new string[20]
  {
    "",
    StringDecoder.DecodeString(312693312),
    StringDecoder.DecodeString(312695316),
    StringDecoder.DecodeString(312695341),
    StringDecoder.DecodeString(312695330),
    StringDecoder.DecodeString(312695355),
    StringDecoder.DecodeString(312695344),
    StringDecoder.DecodeString(312696265),
    StringDecoder.DecodeString(312696286),
    StringDecoder.DecodeString(312696279),
    StringDecoder.DecodeString(312696300),
    StringDecoder.DecodeString(312696290),
    StringDecoder.DecodeString(312696312),
    StringDecoder.DecodeString(312696207),
    StringDecoder.DecodeString(312696196),
    StringDecoder.DecodeString(312696220),
    StringDecoder.DecodeString(312696213),
    "",
    StringDecoder.DecodeString(312678155),
    StringDecoder.DecodeString(312678145)
  };
  private float value;
  private short unitType;

  public static LengthValue Create(float value, short type) => new LengthValue(value, type);

  public LengthValue(float value, short unitType)
    : base(unitType)
  {
    this.value = value;
    this.unitType = unitType;
  }

  public override float GetFloatValue(short unit) => this.value;

  /// <summary>
  /// Formats the number with the ParseContext.cshd provider and appends the suffix, e.g. value 2.5
  /// with unit code 1 gives "2.5"; a code of 0 or above 20 throws IndexOutOfRangeException.
  /// </summary>
  [SpecialName]
  public override string ToDisplayString() => this.value.ToString((IFormatProvider) ParseContext.cshd) + LengthValue.unitNames[(int) this.unitType - 1];

  [SpecialName]
  public override void AssignText(string text)
  {
    throw new CodedException((ushort) 15);
  }

  protected override bool IsEquivalentTo(ValueBase other)
  {
    if (!(other is LengthValue length))
      return false;
    // Reference equality short-circuits; otherwise codes and values must match, and float.Equals
    // treats two NaN values as equal.
    return this == length || this.GetCode().Equals(length.GetCode()) && this.value.Equals(length.value);
  }
}
