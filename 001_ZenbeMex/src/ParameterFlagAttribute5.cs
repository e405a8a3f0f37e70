/*
 * Attribute for parameters only, with Inherited set to false, carrying one boolean fixed at
 * construction and read back through IsEnabled.
 */
using System;

[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
internal sealed class ParameterFlagAttribute5 : Attribute
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly bool value;

    public ParameterFlagAttribute5(bool value)
    {
        this.value = value;
    }

    public bool IsEnabled()
    {
        return value;
    }
}
