/*
 * A module-level attribute storing one integer version; it may appear at most once and is not
 * inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
[ExtensionMarker]
internal sealed class ModuleVersionAttribute : Attribute
{
	public readonly int Version;

	public ModuleVersionAttribute(int version)
	{
		Version = version;
	}
}
