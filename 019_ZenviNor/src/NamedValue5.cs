/*
 * Pairs a name with a label and a value, which the constructor requires to be non-empty and
 * non-null, and renders all three through a resource format string, passing the value through the
 * base's FormatValue.
 */
using System;

internal sealed class NamedValue5 : NamedBase
{
    private readonly string label;
    private readonly object value;

    public NamedValue5(string name, string label, object value)
        : base(name)
    {
        if (string.IsNullOrEmpty(label))
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923350068));
        }
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923678291));
        }
        this.label = label;
        this.value = value;
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-923678286), this.GetName(), this.label, this.FormatValue(this.value));
    }
}
