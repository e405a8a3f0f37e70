/*
 * Holds a fixed integer for ValueSource callers: SetTag ignores its argument and returns it,
 * SetValue writes nothing, and GetTag returns 0.
 */
using System.Runtime.CompilerServices;

internal class IntValueHolder : ValueSource
{
	private readonly int _value;

	public IntValueHolder(int value)
	{
		this._value = value;
	}

	static public bool IsZeroOrOne(int value)
	{
		return value == 0 || value == 1;
	}

	public override int SetTag(int _)
	{
		return this._value;
	}

	public override void SetValue(OffsetWriter writer)
	{ }

	[SpecialName]
	public override int GetTag()
	{
		return 0;
	}
}
