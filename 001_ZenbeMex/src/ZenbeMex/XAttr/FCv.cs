/*
 * Repeatable attribute for constructors, methods and properties that stores the one string given
 * at construction and returns it from c.
 */
using System;
using System.Diagnostics;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
internal sealed class FCv : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string text;

	public FCv(string text)
	{
		SetText(text);
	}

	public string c()
	{
		return this.text;
	}

	private void SetText(string text)
	{
		this.text = text;
	}
}
