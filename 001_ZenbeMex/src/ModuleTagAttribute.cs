/*
 * Attribute placed at most once on a module, carrying one integer tag hidden from debugger views.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
[Exclude]
internal sealed class ModuleTagAttribute : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public readonly int Tag;

	public ModuleTagAttribute(int tag)
	{
		Tag = tag;
	}
}
