/*
 * Stores two optional doubles as boxed objects, and a null field records that the value was never
 * set. The getters return 0.0 for an unset value, and once set a value cannot be cleared.
 */
namespace ZenbeMex.Internal;

internal sealed class OptionalDoubleValues
{
    private object firstValue;
    private object secondValue;

    internal double GetFirstValue()
    {
      double value;
      if (!this.HasFirstValue())
        value = 0.0;
      else
        value = (double) this.firstValue;
      return value;
    }

    internal void SetFirstValue(double value) => this.firstValue = value;

    internal double GetSecondValue()
    {
      double value;
      if (!this.HasSecondValue())
        value = 0.0;
      else
        value = (double) this.secondValue;
      return value;
    }

    internal void SetSecondValue(double value) => this.secondValue = value;

    internal bool HasFirstValue() => this.firstValue != null;

    internal bool HasSecondValue() => this.secondValue != null;
}
