/*
 * Attaches an optional label to a NamedStyleBase and uses it in the text form.
 */
using System;
using System.Linq;

internal sealed class LabeledSource : NamedStyleBase
{
    private readonly String label;
    internal LabeledSource(StringSlice source, LayoutNode2 node, String name, string labelText) : base(source, node, name)
    {
        label = labelText;
    }
    internal String GetLabel()
    {
        return label;
    }
    public override String ToString()
    {
        // A null or empty label selects the one-argument format with only the property name;
        // otherwise the label is the second argument.
        if (String.IsNullOrEmpty(label))
        {
            return String.Format(StringTable.Lookup(678621650), GetPropertyName());
        }
        return String.Format(StringTable.Lookup(678621484), GetPropertyName(), label);
    }
}
