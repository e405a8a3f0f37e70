/*
 * Attribute carrying an optional label string. ToString returns the label, or the base Attribute
 * text when the label is null or empty, as it is after the parameterless constructor.
 */
using System;

internal sealed class LabelAttribute : System.Attribute
{
    private readonly string label;
    public LabelAttribute()
    {
        label = null;
    }

    public LabelAttribute(string value)
    {
        label = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public override string ToString()
    {
        if (string.IsNullOrEmpty(label))
        {
            return base.ToString();
        }
        else
        {
            return label;
        }
    }
}
