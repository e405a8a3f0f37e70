/*
 * Immutable holder for two values. It is built from two separate values or from a KeyValuePair,
 * and the values are read back through First() and Second().
 */
using System.Collections.Generic;
using System.Diagnostics;

internal readonly struct Pair<T0, T1>
{
	/// <summary>
	/// Both fields are hidden from debugger variable windows.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly T0 first;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly T1 second;

	public Pair(T0 first, T1 second)
	{
		this.first = first;
		this.second = second;
	}

	public Pair(KeyValuePair<T0, T1> pair)
	{
		first = pair.Key;
		second = pair.Value;
	}

	public T0 First()
	{
		return first;
	}

	public T1 Second()
	{
		return second;
	}
}
