/*
 * Wraps one int in an immutable value type.
 */
using System.Diagnostics;

[Layout]
internal struct Ordinal2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public readonly int Value;

	public Ordinal2(int value)
	{
		Value = value;
	}
}
