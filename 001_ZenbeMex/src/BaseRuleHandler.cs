/*
 * Abstract base for rule entries in an index: each entry reports the Rule kind, keeps a settable
 * index, and subclasses map a TextRenderContext to a FillSource2.
 */
using System;

internal abstract class BaseRuleHandler : IIndexedEntry
{
    private int index;

    public abstract FillSource2 ApplyTo(TextRenderContext context);

    protected BaseRuleHandler()
    {
    }

    public IndexValue Value()
    {
        return IndexValue.Rule;
    }

    public int Index()
    {
        return index;
    }

    public void Value(int value)
    {
        index = value;
    }
}
