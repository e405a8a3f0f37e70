/// <summary>
/// Stores a value of type T and an int. At construction, it registers two property descriptors in
/// the inherited items list, each with boxed getter and setter delegates, a type and two names from
/// StringTable. The boxed setters cast with (T) and (int), so an object of another type throws
/// InvalidCastException, and null passed to the int setter throws NullReferenceException.
/// </summary>
internal sealed class PropertyBinder<T> : ResourceContainer
{
	T value;
	int number;
	
	public PropertyBinder()
	{
		items.Add( new PropertyDescriptor(GetBoxedValue, SetBoxedValue, typeof(T), new string[] { StringTable.szd(1625633639), StringTable.szd(1625566840) }));
		items.Add( new PropertyDescriptor(GetBoxedNumber, SetBoxedNumber, typeof(int), new string[] { StringTable.szd(1625556050), StringTable.szd(1625566215) }));
	}
	
	public T GetValue() { return value; }
	
	public void SetValue(T newValue) { value = newValue; }
	
	public int GetNumber() { return number; }
	
	public void SetNumber(int newNumber) { number = newNumber; }
	
	object GetBoxedValue()
	{
		return GetValue();
	}
	
	void SetBoxedValue(object newValue)
	{
		SetValue((T)newValue);
	}
	
	object GetBoxedNumber()
	{
		return GetNumber();
	}
	
	void SetBoxedNumber(object newNumber)
	{
		SetNumber((int)newNumber);
	}
	
}
