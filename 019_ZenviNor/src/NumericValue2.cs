/*
 * Wraps a single int as a TypedValue that works with DoubleValue and CloneableWrapper. Blend adds,
 * Merge multiplies and CompareTo2 subtracts. Each returns a DoubleValue when the other operand is
 * a DoubleValue and otherwise a NumericValue2, with the double result truncated toward zero by the
 * int cast.
 */
using System;
using System.Globalization;

internal class NumericValue2 : TypedValue, IWeightedNode2, IMeasurable2, IWeightedNode
{
  private readonly int value;

  public NumericValue2()
  {
    this.value = 0;
  }

  internal NumericValue2(int value)
  {
    this.value = value;
  }

  public override bool Equals(TypedValue obj)
  {
    // Against a DoubleValue, equality needs a difference below double.Epsilon, which in practice
    // means the int and Magnitude must be exactly equal.
    if (obj is DoubleValue)
      return this.IsEqual((DoubleValue) obj);
    if (obj is CloneableWrapper)
      return this.IsEqual((CloneableWrapper) obj);
    NumericValue2 other = obj as NumericValue2;
    return other != (TypedValue) null && this.GetValue() == other.GetValue();
  }

  /// <summary>
  /// Each supported operand is converted to double before comparing; any other type throws.
  /// </summary>
  public override int CompareTo(TypedValue obj)
  {
    double otherValue;
    if (obj is CloneableWrapper)
      otherValue = ((CloneableWrapper) obj).drbp();
    else if (obj is NumericValue2)
      otherValue = ((NumericValue2) obj).GetValue();
    else if (obj is DoubleValue)
      otherValue = ((DoubleValue) obj).Magnitude();
    else
      throw new Exception(ResourceStrings2.GetString(-923439270));
    return ((double) this.GetValue()).CompareTo(otherValue);
  }

  public TypedValue Blend(IWeightedNode2 other)
  {
    if (other == null)
      throw new Exception(ResourceStrings2.GetString(-923439341));
    // Example: 7 blended with a NumericValue2 of 2 gives a NumericValue2 of 9; blended with a
    // DoubleValue of 2.5 it gives a DoubleValue of 9.5.
    return !(other is DoubleValue) ? (TypedValue) new NumericValue2((int) (this.GetWeight9() + other.GetWeight9())) : new DoubleValue(this.GetWeight9() + other.GetWeight9());
  }

  public double GetWeight9()
  {
    return this.GetValue();
  }

  public TypedValue Merge(IWeightedNode other)
  {
    if (other == null)
      throw new Exception(ResourceStrings2.GetString(-923443001));
    // A non-DoubleValue operand with a fractional weight loses the fraction: 3 times a weight of
    // 2.5 gives a NumericValue2 of 7.
    return !(other is DoubleValue) ? (TypedValue) new NumericValue2((int) (this.GetWeight() * other.GetWeight())) : new DoubleValue(this.GetWeight() * other.GetWeight());
  }

  public double GetWeight()
  {
    return this.GetValue();
  }

  public TypedValue CompareTo2(IMeasurable2 other)
  {
    if (other == null)
      throw new Exception(ResourceStrings2.GetString(-923443018));
    return !(other is DoubleValue) ? (TypedValue) new NumericValue2((int) (this.GetWeight8() - other.GetWeight8())) : new DoubleValue(this.GetWeight8() - other.GetWeight8());
  }

  public double GetWeight8()
  {
    return this.GetValue();
  }

  public override int GetHashCode()
  {
    return this.value.GetHashCode();
  }

  internal int GetValue() => this.value;

  internal override string __nd9db8805a2dcea854efec32a()
  {
    // Uses the invariant culture here, unlike FormatText, which uses the current culture.
    return this.GetValue().ToString(CultureInfo.InvariantCulture);
  }

  internal override TypedValue Copy() => new NumericValue2(this.value);

  protected override string FormatText() => this.GetValue().ToString();

  private bool IsEqual(DoubleValue other)
  {
    return other != (TypedValue) null && Math.Abs((double) this.GetValue() - other.Magnitude()) < double.Epsilon;
  }

  private bool IsEqual(CloneableWrapper other) => other != (TypedValue) null && this.GetValue() == other.drbp();
}
