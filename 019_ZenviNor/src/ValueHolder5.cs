/// <summary>
/// Holds a generic value and an int count with plain get and set methods. The private boxed
/// accessors expose both as object; a setter's cast throws InvalidCastException when the object has
/// the wrong type.
/// </summary>
internal sealed class ValueHolder5<T0> : ComponentBase2
{
	private T0 value;

	private int count;

	public T0 GetValue()
	{
		ValueHolder5<T0> holder = this;
		return holder.value;
	}

	public void SetValue(T0 a)
	{
		value = a;
	}

	public int GetCount()
	{
		ValueHolder5<T0> holder = this;
		return holder.count;
	}

	public void SetCount(int a)
	{
		count = a;
	}

	private object GetBoxedValue()
	{
		return GetValue();
	}

	private void SetBoxedValue(object a)
	{
		SetValue((T0)a);
	}

	private object GetBoxedCount()
	{
		return GetCount();
	}

	private void SetBoxedCount(object a)
	{
		SetCount((int)a);
	}
}
