/*
 * Repeatable method attribute that stores the params string array it was built with. c returns
 * that same array reference.
 */
using System;
using System.Diagnostics;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
internal sealed class RCl : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string[] values;

	/// <summary>
	/// Called with no arguments, values is an empty array.
	/// </summary>
	public RCl(params string[] values)
	{
		SetValues(values);
	}

	public string[] c()
	{
		return this.values;
	}

	private void SetValues(string[] values)
	{
		this.values = values;
	}
}
