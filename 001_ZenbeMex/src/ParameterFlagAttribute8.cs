/*
 * Marks a method parameter with a nullable flag, which is fixed in the constructor and read back
 * through IsNullable. The attribute applies only to parameters and is not inherited.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
internal sealed class ParameterFlagAttribute8 : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool isNullable;

    public ParameterFlagAttribute8(bool isNullable)
    {
        this.isNullable = isNullable;
    }

    public bool IsNullable()
    {
        return isNullable;
    }
}
