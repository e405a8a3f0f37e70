/// <summary>
/// Holds two unsigned 16-bit values on top of a parent state, read and written through plain
/// getters and setters with no checks.
/// </summary>
internal sealed class ParentStateSettings : ParentState
{
	private ushort first;

	private ushort second;

	internal ParentStateSettings(ParentState parent)
		: base(parent)
	{
	}

	internal ushort GetFirst()
	{
		return first;
	}

	internal void SetFirst(ushort value)
	{
		first = value;
	}

	internal ushort GetSecond()
	{
		return second;
	}

	internal void SetSecond(ushort value)
	{
		second = value;
	}
}
