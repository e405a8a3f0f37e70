/*
 * Attribute holding one label string, set once in the constructor and read through GetLabel.
 */
using System;

internal sealed class LabelAttribute4 : Attribute {
    private string label;

    public LabelAttribute4(string description)
    {
        SetLabel(description);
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
