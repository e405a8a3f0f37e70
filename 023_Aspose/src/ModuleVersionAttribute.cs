/*
 * Marks a module, at most once and without inheritance, with one integer readable as Value.
 */
using System;


[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
[ModuleMarker]
internal sealed class ModuleVersionAttribute : Attribute
{
    // Field:
    public readonly int Value;
    public ModuleVersionAttribute(int version)
    {
        Value = version;
    }
}
