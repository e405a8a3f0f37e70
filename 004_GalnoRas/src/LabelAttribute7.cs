/*
 * Attribute that attaches one or more text labels to a class; each instance stores the label given
 * to its constructor unchanged, null included.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
internal sealed class LabelAttribute7 : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string label;

    public LabelAttribute7(string label)
    {
        SetLabel(label);
    }

    public string GetLabel()
    {
        return label;
    }

    private void SetLabel(string value)
    {
        label = value;
    }
}
