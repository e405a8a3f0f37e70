/*
 * Repeatable attribute for constructors, methods and properties that keeps the string given to its
 * constructor and returns it from c.
 */
using System;
using System.Diagnostics;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
internal sealed class jCv : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string text;

	public jCv(string text)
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
