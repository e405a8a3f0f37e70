/*
 * Public attribute for classes and interfaces, hidden from COM, that stores a single string and
 * returns it from c.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
[ComVisible(false)]
public sealed class cCM : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string text;

	public cCM(string text)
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
