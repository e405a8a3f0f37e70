/// <summary>
/// Pairs a T0 value with an int index through getters and setters. The private object-typed
/// wrappers cast on set, so SetIndexObject throws on null or on a value that is not a boxed int.
/// </summary>
internal sealed class Holder<T0> : ElementContainer
{
	private T0 value;
	private int index;
	public T0 GetValue()
	{
		return value;
	}
	public void SetValue(T0 newValue)
	{
		value = newValue;
	}
	public int GetIndex()
	{
		return index;
	}
	public void SetIndex(int newIndex)
	{
		index = newIndex;
	}
	private object GetValueObject()
	{
		return GetValue();
	}
	private void SetValueObject(object newValue)
	{
		SetValue((T0)newValue);
	}
	private object GetIndexObject()
	{
		return GetIndex();
	}
	private void SetIndexObject(object newIndex)
	{
		SetIndex((int)newIndex);
	}
}
