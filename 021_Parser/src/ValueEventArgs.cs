/// <summary>
/// Event data carrying one reader-typed value; the constructor throws ArgumentNullException for a
/// null item, and the value is only read afterwards.
/// </summary>
internal class ValueEventArgs<T1> : System.EventArgs where T1 : ReaderBase
{
	private T1 _value;

	public ValueEventArgs(T1 item)
	{
		if (Equals(item, null))
		{
			throw new System.ArgumentNullException("item");
		}
		SetValue(item);
	}

	public T1 GetValue()
	{
		return _value;
	}

	private void SetValue(T1 value)
	{
		_value = value;
	}
}
