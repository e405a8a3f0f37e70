/*
 * Attribute carrying a text label for methods, properties, fields and delegates, read back through
 * Label().
 */
using System;

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Delegate)]
internal sealed class LabelAttribute5 : Attribute
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    string label;

    /// <summary>
    /// The parameterless form stores string.Empty rather than null.
    /// </summary>
    public LabelAttribute5() : this(string.Empty)
    {
    }
    
    public LabelAttribute5(string text)
    {
        SetLabel(text);
    }
    
    public string Label()
    {
        return label;
    }
    
    void SetLabel(string v)
    {
        label = v;
    }
}
