using System;

internal sealed class TaggedValue4
{
    private string label;
    private bool enabled;

    internal TaggedValue4(string label, bool enabled)
    {
        // A null label throws before any field is set, so GetLabel never returns null.
        if (label == null) { throw new ArgumentNullException(StringTable2.Lookup(-2076538060)); }

        // Both setters are private, so label and enabled cannot change after construction.
        SetLabel(label); SetEnabled(enabled);
    }

    internal string GetLabel()
    {
        return label;
    }

    private void SetLabel(string value)
    {
        label = value;
    }

    internal bool IsEnabled()
    {
        return enabled;
    }

    private void SetEnabled(bool value)
    {
        enabled = value;
    }
};
