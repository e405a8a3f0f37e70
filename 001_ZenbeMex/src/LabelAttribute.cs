/*
 * An attribute that carries one label string. It may appear several times on a property, parameter
 * or return value, and it is not inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.ReturnValue,
    AllowMultiple = true, Inherited = false)]
internal sealed class LabelAttribute : System.Attribute
{
    public LabelAttribute(string label)
    {
        this.label = label;
    }
    public string GetLabel()
    {
        return label;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string label;
}
