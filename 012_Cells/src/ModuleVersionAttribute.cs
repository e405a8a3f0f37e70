/*
 * Tags a module, once and without inheritance, with an integer version kept as given and hidden
 * from debugger views.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false), pc]
internal sealed class ModuleVersionAttribute : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly int Version;

    public ModuleVersionAttribute(int version)
    {
        Version = version;
    }
}
