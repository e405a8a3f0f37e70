/*
 * Content block that gathers mesh children in a list and hands them out as a copied array. Apply
 * stores a metadata reader as margins and marks the style source as explicit. ReadValue returns
 * the constant 8 and WriteValue emits nothing.
 */
using System.Collections.Generic;

internal sealed class CompositeNode4 : ContentBlock, ICadNode, IMeshElement, IContextFactory, IScalarValue3, IMeasurable, IEffectApplier
{
    private List<IMeshElement> children = new List<IMeshElement>();

    private double value = 1d;

    public IMeshElement[] GetChildren()
    {
        // ToArray returns a snapshot, so callers changing the array leave the children list
        // untouched.
        return children.ToArray();
    }

    public double GetValue()
    {
        return value;
    }

    public void AddChild(IMeshElement child)
    {
        children.Add(child);
    }

    public void Apply(IMetadataReader reader)
    {
        margins = reader;
        styleSheet = PropertySource.Explicit;
    }

    protected override int ReadValue(ContextScope scope, IStringLookup lookup)
    {
        return 8;
    }

    protected override void WriteValue(ContextScope scope)
    {
    }
}
