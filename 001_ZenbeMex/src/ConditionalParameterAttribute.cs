/*
 * Parameter-only, non-inherited attribute that stores one boolean given at construction and
 * returns it from GetValue.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
internal sealed class ConditionalParameterAttribute : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool _value;

	public ConditionalParameterAttribute(bool flag)
	{
		_value = flag;
	}

	public bool GetValue()
	{
		return _value;
	}
}
