/*
 * Parameter-only, non-inherited attribute holding one bool that GetFlag returns; the field is
 * hidden from debugger views.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
internal sealed class OptionalFlagAttribute : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool m_mustBeValidated;

	public OptionalFlagAttribute(bool mustBeValidated)
	{
		m_mustBeValidated = mustBeValidated;
	}

	public bool GetFlag()
	{
		return m_mustBeValidated;
	}
}
