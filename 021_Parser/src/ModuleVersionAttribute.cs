/*
 * Module-level attribute holding one int Value, at most once per module.
 */
using System;

[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
[Marker]
internal sealed class ModuleVersionAttribute : Attribute
{
    public ModuleVersionAttribute(int a)
    {
        Value = a;
    }

    public readonly int Value;
}
