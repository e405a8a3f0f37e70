/*
 * Defines a non-inherited attribute allowed on most code elements. It stores one Ordinal2 given at
 * construction, hidden from the debugger, and GetKey returns it.
 */
using System;

[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Method|AttributeTargets.Property|AttributeTargets.Field|AttributeTargets.Interface|AttributeTargets.Parameter|AttributeTargets.ReturnValue|AttributeTargets.GenericParameter, Inherited=false)]
internal sealed class ParameterAttribute : System.Attribute
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    readonly Ordinal2 val;

    public ParameterAttribute(Ordinal2 val)
    {
        this.val = val;
    }

    public Ordinal2 GetKey()
    {
        return val;
    }
}
