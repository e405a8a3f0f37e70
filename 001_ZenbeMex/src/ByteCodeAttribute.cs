/*
 * Attribute carrying one version byte. It may be applied once to a class, struct, method,
 * interface or delegate, is not inherited, and keeps its field hidden from the debugger.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
[AttributeUsageMarker]
internal sealed class ByteCodeAttribute : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly byte Version;
    public ByteCodeAttribute(byte version)
    {
        Version = version;
    }
}
