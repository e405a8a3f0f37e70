/*
 * Holds an immutable pair of values, built from two values or from a KeyValuePair's key and value;
 * both fields are hidden from debugger variable views.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal readonly struct Pair<T0, T1>
{
	public Pair(T0 first, T1 second)
	{
		this.first = first;
		this.second = second;
	}
	public Pair(KeyValuePair<T0, T1> entry)
	{
		this.first = entry.Key;
		this.second = entry.Value;
	}
	public T0 GetFirst()
	{
		return this.first;
	}
	public T1 GetSecond()
	{
		return this.second;
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly T0 first;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly T1 second;
}
