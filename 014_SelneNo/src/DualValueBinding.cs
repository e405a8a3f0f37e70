/*
 * Exposes two typed values through the container's binding list so generic code can read and write
 * them as object. Each binding pairs a boxed getter and setter with the value's type and two names
 * from the string table.
 */
using System;

internal sealed class DualValueBinding : PropertyContainer
{
  private ProviderRegistry firstValue;
  private PropertyDescriptorSet secondValue;

  public DualValueBinding()
  {
    // The delegates are bound to this instance, so each entry reads and writes this object's
    // fields live. A value of the wrong type passed to a boxed setter throws InvalidCastException
    // from its cast.
    this.entries.Add(new ActionBinding(new ValueFactory<object>(this.GetFirstValueBoxed), new Action<object>(this.SetFirstValueBoxed), typeof (ProviderRegistry), new string[] { StringTable.GetString(1522731648), StringTable.GetString(1522932355) }));
    this.entries.Add(new ActionBinding(new ValueFactory<object>(this.GetSecondValueBoxed), new Action<object>(this.SetSecondValueBoxed), typeof (PropertyDescriptorSet), new string[] { StringTable.GetString(1522737454), StringTable.GetString(1522928618) }));
  }

  public ProviderRegistry GetFirstValue() => this.firstValue;

  public void SetFirstValue(ProviderRegistry value) => this.firstValue = value;

  public PropertyDescriptorSet GetSecondValue() => this.secondValue;

  public void SetSecondValue(PropertyDescriptorSet value) => this.secondValue = value;

  private object GetFirstValueBoxed() => (object) this.GetFirstValue();

  private void SetFirstValueBoxed(object value) => this.SetFirstValue((ProviderRegistry) value);

  private object GetSecondValueBoxed() => (object) this.GetSecondValue();

  private void SetSecondValueBoxed(object value) => this.SetSecondValue((PropertyDescriptorSet) value);
}
