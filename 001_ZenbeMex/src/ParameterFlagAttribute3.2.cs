/*
 * Parameter attribute that stores one boolean, which GetFlag returns.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
internal sealed class ParameterFlagAttribute3 : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool flag;

	public ParameterFlagAttribute3(bool flag)
	{
		this.flag = flag;
	}

	public bool GetFlag()
	{
		return flag;
	}
}
