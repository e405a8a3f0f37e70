/*
 * Immutable pairing of a Type with an object value that may be null, an int, a string or any other
 * object, depending on the constructor. Its fields are hidden from the debugger display, and
 * Deconstruct lets callers unpack both parts at once.
 */
using System;
using System.Diagnostics;

internal readonly struct TypedValue
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Type valueType;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly object value;
	public TypedValue(Type type)
	{
		valueType = type;
		value = null;
	}
	public TypedValue(Type type, int number)
	{
		valueType = type;
		value = number;
	}
	public TypedValue(Type type, string text)
	{
		valueType = type;
		value = text;
	}
	internal TypedValue(Type type, object data)
	{
		valueType = type;
		value = data;
	}
	public Type GetValueType()
	{
		return valueType;
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public object Value
	{
		get { return value; }
	}
	internal void Deconstruct(out Type type, out object data)
	{
		type = GetValueType();
		data = Value;
	}
}
