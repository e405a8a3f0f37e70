/// <summary>
/// Node holding one value of T0, set at construction and by subclasses.
/// </summary>
internal class ValueHolder2<T0> : DataNode
{
  private T0 value;

  public ValueHolder2(T0 value = default(T0)) => this.SetValue(value);

  public T0 GetValue() => this.value;

  protected void SetValue(T0 value) => this.value = value;
}
