/*
 * Marks a parameter with one boolean, passed as allownull and returned by IsEnabled(). The
 * attribute is not inherited and is hidden from debugger views.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Parameter, Inherited=false)]
internal sealed class ParameterFlagAttribute : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool enabled;

	public ParameterFlagAttribute(bool allownull)
	{
		this.enabled = allownull;
	}

	public bool IsEnabled()
	{
		return this.enabled;
	}
}
