/*
 * An attribute that carries a single string label. It can be repeated on properties, parameters
 * and return values, and it is not inherited.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = true, Inherited = false)]
internal sealed class LabelAttribute : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string label;

	public LabelAttribute(string value)
	{
		label = value;
	}

	public string GetLabel()
	{
		return label;
	}
}
