/*
 * Parameter attribute, declared non-inherited, that holds one boolean set by its constructor and
 * returned by IsEnabled.
 */
using System;
using System.Diagnostics;

#nullable disable

[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
internal sealed class ParameterFlagAttribute : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool enabled;

    public ParameterFlagAttribute(bool isEnabled)
    {
        enabled = isEnabled;
    }

    public bool IsEnabled()
    {
        return enabled;
    }
}
