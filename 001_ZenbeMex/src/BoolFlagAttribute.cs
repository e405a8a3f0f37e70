using System;

/// <summary>
/// Marks a parameter with a boolean flag.
/// </summary>
[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
internal sealed class BoolFlagAttribute : Attribute
{
    [System.Diagnostics.DebuggerBrowsable(
        System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly bool _Optional;
    /// <summary>
    /// The flag is fixed at construction and only read through GetValue.
    /// </summary>
    public BoolFlagAttribute(bool optional)
    {
        _Optional = optional;
    }

    public bool GetValue()
    {
        return _Optional;
    }
}
