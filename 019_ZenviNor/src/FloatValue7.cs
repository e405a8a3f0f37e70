/*
 * Holds one float result of kind linetype10scale; ToString formats it through a resource format
 * string under the shared WeightedOwner culture.
 */
using System;

internal sealed class FloatValue7 : ResultBase
{
  private readonly float value;

  public FloatValue7(float value)
    : base(ValueKind5.linetype10scale)
  {
    this.value = value;
  }

  public float GetValue() => this.value;

  public override string ToString()
  {
    return string.Format((IFormatProvider) WeightedOwner.Culture, ResourceStrings2.GetString(-923578573), (object) this.GetValue());
  }
}
