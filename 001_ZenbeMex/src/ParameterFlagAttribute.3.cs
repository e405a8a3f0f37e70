/*
 * Marks a method parameter with a single boolean read back through IsEnabled; it applies only to
 * parameters and is not inherited.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
internal sealed class ParameterFlagAttribute : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool enabled;

    public ParameterFlagAttribute(bool clone)
    {
        this.enabled = clone;
    }

    public bool IsEnabled()
    {
        return this.enabled;
    }
}
