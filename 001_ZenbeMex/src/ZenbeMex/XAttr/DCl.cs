/*
 * Method or property attribute that keeps the string array given to its params constructor and
 * returns it from c.
 */
using System;
using System.Diagnostics;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
internal sealed class DCl : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string[] values;

	public DCl(params string[] values)
	{
		SetValues(values);
	}

	/// <summary>
	/// c returns the stored array itself, so a caller that changes its elements changes the
	/// attribute's data.
	/// </summary>
	public string[] c()
	{
		return this.values;
	}

	private void SetValues(string[] values)
	{
		this.values = values;
	}
}
