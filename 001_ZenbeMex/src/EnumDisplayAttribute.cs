/*
 * Attribute usable only on enum types; it carries one IsHidden flag that defaults to false and is
 * kept out of the debugger view.
 */
using System;

[AttributeUsage(AttributeTargets.Enum)]
internal sealed class EnumDisplayAttribute : Attribute
{
	public EnumDisplayAttribute()
	{
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public bool IsHidden
	{
		get
		{
			return isHidden;
		}
		set
		{
			isHidden = value;
		}
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool isHidden;
}
