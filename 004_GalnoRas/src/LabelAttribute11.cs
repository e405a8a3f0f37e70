/*
 * Carries one label string for a constructor, method or property; AllowMultiple lets several
 * labels be attached to the same member.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
internal sealed class LabelAttribute11 : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string label;

    public LabelAttribute11(string label)
    {
        SetLabel(label);
    }

    public string Label()
    {
        return label;
    }

    private void SetLabel(string value)
    {
        label = value;
    }
}
