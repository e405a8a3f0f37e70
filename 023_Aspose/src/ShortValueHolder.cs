/// <summary>
/// Holds one ushort value with plain get and set, attached to a parent state passed to the base.
/// </summary>
sealed class ShortValueHolder : ParentState
{
	internal ShortValueHolder(ParentState parent)
		: base(parent)
	{
	}

	internal ushort GetValue()
	{
		return storedValue;
	}

	internal void SetValue(ushort value)
	{
		this.storedValue = value;
	}

	private ushort storedValue;
}
