/*
 * Attribute for delegates, fields, methods and properties that holds one string, which is read
 * back through c.
 */
using System;
using System.Diagnostics;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Property)]
internal sealed class PCv : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string text;

	/// <summary>
	/// Without an argument, the text is set to an empty string rather than left null.
	/// </summary>
	public PCv()
	{
		SetText(string.Empty);
	}

	public PCv(string text)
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
