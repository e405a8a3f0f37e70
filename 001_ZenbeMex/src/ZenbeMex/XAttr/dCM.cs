/*
 * Repeatable attribute for classes and interfaces that pairs a name string with a dCM.d value. t
 * returns the name and n returns the value.
 */
using System;
using System.Diagnostics;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true)]
internal sealed partial class dCM : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string name;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private dCM.d kind;

	public dCM(string name)
	{
		SetName(name);
		// The one-argument form stores default(dCM.d), the default value of that type, so n
		// returns that default unless the two-argument constructor was used.
		SetKind(default(dCM.d));
	}

	public dCM(string name, dCM.d kind)
	{
		SetName(name);
		SetKind(kind);
	}

	public string t()
	{
		return this.name;
	}

	private void SetName(string name)
	{
		this.name = name;
	}

	public dCM.d n()
	{
		return this.kind;
	}

	private void SetKind(dCM.d kind)
	{
		this.kind = kind;
	}
}
