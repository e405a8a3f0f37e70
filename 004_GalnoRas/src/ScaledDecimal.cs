/*
 * Holds a fixed-point number in binary: the stored integer is the value times 2 to the power of
 * scale, so scale 2 with stored 6 means 1.5. Each operation returns a new instance and leaves its
 * operands unchanged. Operations taking two instances require equal scales and throw otherwise,
 * while the Unscaled variants take a plain integer and shift it up to this scale first. Multiply
 * doubles the scale, so its result no longer shares a scale with its operands.
 */
using System;

internal sealed class ScaledDecimal
{
  private readonly BigNumber bigInt;
  private readonly int scale;

  public ScaledDecimal(BigNumber value, int scale)
  {
    if (scale < 0)
      throw new ArgumentException("scale may not be negative");
    this.bigInt = value;
    this.scale = scale;
  }

  private ScaledDecimal(ScaledDecimal other)
  {
    this.bigInt = other.bigInt;
    this.scale = other.scale;
  }

  /// <summary>
  /// Builds the whole number other at scale num: other 3 with num 2 stores 12.
  /// </summary>
  public static ScaledDecimal Create(BigNumber other, int num)
  {
    return new ScaledDecimal(other.ShiftLeft(num), num);
  }

  private void CheckScale(ScaledDecimal other) {
    if (this.scale != other.scale)
      throw new ArgumentException("Only SimpleBigDecimal of same scale allowed in arithmetic operations");
  }

  /// <summary>
  /// Rescales by shifting the stored integer by the scale difference: going from scale 1 to 3,
  /// stored 3 becomes 12, still 1.5. The same scale returns this instance.
  /// </summary>
  public ScaledDecimal SetScale(int newScale) {
    if (newScale < 0)
      throw new ArgumentException("scale may not be negative");
    if (newScale == this.scale)
      return this;
    return new ScaledDecimal(this.bigInt.ShiftLeft(newScale - this.scale), newScale);
  }

  public ScaledDecimal Add(ScaledDecimal other) {
    this.CheckScale(other);
    return new ScaledDecimal(this.bigInt.Add(other.bigInt), this.scale);
  }

  public ScaledDecimal AddUnscaled(BigNumber other) {
    return new ScaledDecimal(this.bigInt.Add(other.ShiftLeft(this.scale)), this.scale);
  }

  public ScaledDecimal Negate() {
    return new ScaledDecimal(this.bigInt.Negate(), this.scale);
  }

  public ScaledDecimal Subtract(ScaledDecimal other) {
    return this.Add(other.Negate());
  }

  public ScaledDecimal SubtractUnscaled(BigNumber other) {
    return new ScaledDecimal(this.bigInt.Subtract(other.ShiftLeft(this.scale)), this.scale);
  }

  public ScaledDecimal Multiply(ScaledDecimal other) {
    this.CheckScale(other);
    // Both factors carry 2^scale, so the product carries 2^(2*scale): 1.5 times 1.5 at scale 2 is
    // 6*6 = 36 at scale 4, which is 2.25.
    return new ScaledDecimal(this.bigInt.Multiply(other.bigInt), this.scale + this.scale);
  }

  public ScaledDecimal MultiplyUnscaled(BigNumber other) {
    // No shift is needed, since the plain factor carries no 2^scale.
    return new ScaledDecimal(this.bigInt.Multiply(other), this.scale);
  }

  public ScaledDecimal Divide(ScaledDecimal other) {
    this.CheckScale(other);
    // Shifting the dividend first keeps the quotient at this scale: 1.5 / 0.5 at scale 2 is (6 <<
    // 2) / 2 = 12, which is 3.0.
    BigNumber dividend = this.bigInt.ShiftLeft(this.scale);
    return new ScaledDecimal(dividend.Divide(other.bigInt), this.scale);
  }

  public ScaledDecimal DivideUnscaled(BigNumber other) {
    return new ScaledDecimal(this.bigInt.Divide(other), this.scale);
  }

  public ScaledDecimal ShiftLeft(int e) {
    return new ScaledDecimal(this.bigInt.ShiftLeft(e), this.scale);
  }

  public int Compare(ScaledDecimal other) {
    this.CheckScale(other);
    return this.bigInt.CompareTo(other.bigInt);
  }

  public int CompareUnscaled(BigNumber other) {
    return this.bigInt.CompareTo(other.ShiftLeft(this.scale));
  }

  public BigNumber ToBigIntValue() {
    // Drops the fraction bits, leaving the integer part; stored 6 at scale 2 gives 1.
    return this.bigInt.ShiftRight(this.scale);
  }

  public BigNumber ToCeilingInteger() {
    // Adds one half, built at scale 1 and moved to this scale, before dropping the fraction: 1.5
    // at scale 2 is 6 + 2 = 8, which gives 2.
    ScaledDecimal oneHalf = new ScaledDecimal(BigNumber.One, 1);
    return this.Add(oneHalf.SetScale(this.scale)).ToBigIntValue();
  }

  public int ToInt32() {
    return this.ToBigIntValue().IntValue();
  }

  public long ToInt64() {
    return this.ToBigIntValue().LongValue();
  }

  public int GetScale() {
    return this.scale;
  }

  public override string ToString() {
    if (this.scale == 0)
      return this.bigInt.ToString();
    BigNumber other1 = this.ToBigIntValue();
    BigNumber other2 = this.bigInt.Subtract(other1.ShiftLeft(this.scale));
    // For a negative value with a fraction, the fraction printed is 2^scale minus the remainder,
    // and the integer part is moved up by one.
    if (this.bigInt.SignValue() < 0 && !other2.Equals(BigNumber.Zero))
      other2 = BigNumber.One.ShiftLeft(this.scale).Subtract(other2);
    if (other1.SignValue() == -1 && !other2.Equals(BigNumber.Zero))
      other1 = other1.Add(BigNumber.One);
    string str = other1.ToString();
    char[] chArray = new char[this.scale];
    // Fraction digits are binary and left-padded with zeros to exactly scale characters: stored 6
    // at scale 2 leaves remainder 2, printed "10", so the output is "1.10".
    string str1 = other2.ToString(2);
    int length = str1.Length;
    int num = this.scale - length;
    for (int index = 0; index < num; ++index)
      chArray[index] = '0';
    for (int index = 0; index < length; ++index)
      chArray[num + index] = str1[index];
    string str2 = new string(chArray);
    System.Text.StringBuilder builder = new System.Text.StringBuilder(str);
    builder.Append('.');
    builder.Append(str2);
    return builder.ToString();
  }

  public override bool Equals(object obj) {
    // Equal only when both the stored integer and the scale match, so 1.5 at scale 2 and 1.5 at
    // scale 3 differ; GetHashCode uses the same two fields.
    if (this == obj)
      return true;
    ScaledDecimal other = obj as ScaledDecimal;
    return other != null && this.bigInt.Equals(other.bigInt) && this.scale == other.scale;
  }

  public override int GetHashCode() {
    return this.bigInt.GetHashCode() ^ this.scale;
  }
}
