/*
 * Repeatable method attribute that keeps one constructor string and returns it from c.
 */
using System;
using System.Diagnostics;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
internal sealed class WCv : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string text;

	public WCv(string text)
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
