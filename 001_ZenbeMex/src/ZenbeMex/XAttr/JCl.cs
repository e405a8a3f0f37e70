/*
 * Public, repeatable class attribute hidden from COM that keeps one string from its constructor
 * and returns it unchanged from c.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
[ComVisible(false)]
public sealed class JCl : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string text;

	public JCl(string text)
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
