/*
 * Assembly-level attribute that carries one bool, set through its constructor and hidden from the
 * debugger's variable views.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Marks assembly as internal.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
internal sealed class AssemblyFlagAttribute : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool IsInternal;

    public AssemblyFlagAttribute(bool isInternal)
    {
        IsInternal = isInternal;
    }
}
