/*
 * Attribute that stores one byte Level; it can appear once per class, struct, method, interface or
 * delegate and is not inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
[MarkerAttribute4]
internal sealed class MarkerAttribute : Attribute
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public readonly byte Level;

	public MarkerAttribute(byte level)
	{
		Level = level;
	}
}
