/*
 * An attribute holding a single byte Level. It can be applied once to a class, struct, method,
 * interface or delegate, is not inherited, and its field is hidden from debugger views.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate,
    AllowMultiple = false, Inherited = false)]
[Exclude]
internal sealed class ModeAttribute : Attribute
{
    public ModeAttribute(byte level)
    {
        this.Level = level;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly byte Level;
}
