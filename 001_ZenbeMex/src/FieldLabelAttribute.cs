/*
 * Attribute that attaches a single label string to a field, at most once per field, and returns it
 * through GetLabel.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
internal sealed class FieldLabelAttribute : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string label;

    public FieldLabelAttribute(string label)
    {
        this.label = label;
    }

    public string GetLabel()
    {
        return this.label;
    }
}
