/*
 * Attribute that may appear once per module and is not inherited; it stores an integer Version
 * that debugger variable views hide.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System;

[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
[AttributeUsageMarker]
internal sealed class ModuleIdAttribute : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly int Version;

    public ModuleIdAttribute(int version)
    {
        this.Version = version;
    }
}
