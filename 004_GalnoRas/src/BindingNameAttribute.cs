/*
 * Attribute that tags a class or interface with a binding name and a BindingKind, and can be
 * applied several times to one target; the one-argument constructor stores BindingKind.Default,
 * and both constructors pass their values through SetName and SetKind.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true)]
internal sealed partial class BindingNameAttribute : Attribute
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string name;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private BindingKind kind;

	public BindingNameAttribute(string bindingName)
	{
		SetName(bindingName);
		SetKind(BindingKind.Default);
	}

	public BindingNameAttribute(string bindingName, BindingKind bindingKind)
	{
		SetName(bindingName);
		SetKind(bindingKind);
	}
}
