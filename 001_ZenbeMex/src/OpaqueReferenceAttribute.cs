/*
 * Attaches a ReferenceHandle to classes, members, parameters, return values and generic
 * parameters. Derived types do not inherit it, and the debugger never shows the stored handle,
 * which only GetReference returns.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, Inherited = false)]
internal sealed class OpaqueReferenceAttribute : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ReferenceHandle reference;

	public OpaqueReferenceAttribute(ReferenceHandle reference)
	{
		this.reference = reference;
	}

	public ReferenceHandle GetReference()
	{
		return reference;
	}
}
