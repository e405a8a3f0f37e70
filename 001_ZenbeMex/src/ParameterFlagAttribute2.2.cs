/*
 * An attribute that tags a method parameter with one boolean, read back through GetFlagValue;
 * overriding members don't inherit it.
 */
using System;
using System.Diagnostics;


[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
internal sealed class ParameterFlagAttribute2 : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool value;

	public ParameterFlagAttribute2(bool value)
	{
		this.value = value;
	}

	public bool GetFlagValue()
	{
		return value;
	}
}
