/*
 * Attribute for enum types that carries one settable Hidden flag, false by default; the debugger
 * does not show the flag or its field.
 */
using System;

[AttributeUsage(AttributeTargets.Enum)]
internal sealed class EnumDisplayAttribute2 : Attribute {
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool hidden;
	public EnumDisplayAttribute2() : base() {
	}
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public bool Hidden {
		get {
			return hidden;
		}
		set {
			hidden = value;
		}
	}
}
