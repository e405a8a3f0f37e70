/*
 * Public attribute that may be applied many times to most member kinds and is hidden from COM. It
 * stores one string and returns it from c.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Enum | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Struct, AllowMultiple = true)]
[ComVisible(false)]
public sealed class DCv : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string text;

	/// <summary>
	/// The parameterless form stores an empty string, so c returns "" rather than null for it.
	/// </summary>
	public DCv()
	{
		SetText(string.Empty);
	}

	/// <summary>
	/// The text is stored as given, null included.
	/// </summary>
	public DCv(string text)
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
