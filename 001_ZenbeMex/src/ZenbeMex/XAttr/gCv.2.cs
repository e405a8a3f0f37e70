/*
 * Public, repeatable attribute for classes and structs, hidden from COM, that holds the one
 * constructor string returned by c.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
[ComVisible(false)]
public sealed class gCv : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string text;

	public gCv(string text)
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
