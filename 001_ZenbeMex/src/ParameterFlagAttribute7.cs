/*
 * Marks a parameter, not inherited, with a boolean fixed at construction and read back through
 * GetEnabled.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
internal sealed class ParameterFlagAttribute7 : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool enabled;

    public ParameterFlagAttribute7(bool enabled)
    {
        this.enabled = enabled;
    }

    public bool GetEnabled()
    {
        return enabled;
    }
}
