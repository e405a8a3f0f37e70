/*
 * Attribute that attaches one free-text label to almost any code element; the label is passed to
 * the constructor and can be read or replaced through Label.
 */
using System;

/// <summary>
/// Inherited = false keeps the label on the element it is written on, not on derived types.
/// AllowMultiple stays at its default of false, so each target takes one label.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate, Inherited = false)]
internal sealed class LabelAttribute2 : Attribute
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private string label;

    public LabelAttribute2(string label)
    {
        this.label = label;
    }

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public string Label
    {
        get
        {
            return label;
        }
        set
        {
            label = value;
        }
    }
}
