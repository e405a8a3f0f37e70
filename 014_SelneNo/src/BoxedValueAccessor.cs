/// <summary>
/// Holds one int and one double. The private boxed accessors go through object with unboxing casts,
/// so a boxed value of another type throws InvalidCastException.
/// </summary>
internal sealed class BoxedValueAccessor : ElementContainer
{
  private int intValue;
  private double doubleValue;

  public int GetIntValue() => this.intValue;

  public void SetIntValue(int a) => this.intValue = a;

  public double GetDoubleValue() => this.doubleValue;

  public void SetDoubleValue(double a) => this.doubleValue = a;

  private object GetBoxedIntValue() => (object) this.GetIntValue();

  private void SetBoxedIntValue(object a) => this.SetIntValue((int) a);

  private object GetBoxedDoubleValue() => (object) this.GetDoubleValue();

  private void SetBoxedDoubleValue(object a) => this.SetDoubleValue((double) a);
}
