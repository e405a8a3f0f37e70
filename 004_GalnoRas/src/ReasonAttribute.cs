/*
 * Attribute for classes, structs, methods and interfaces that stores one reason string, set by the
 * constructor and readable or replaceable through Label.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface)]
internal sealed class ReasonAttribute : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string label;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public string Label
	{
		get
		{
			return this.label;
		}
		set
		{
			this.label = value;
		}
	}

	public ReasonAttribute(string reason)
	{
		this.label = reason;
	}
}
