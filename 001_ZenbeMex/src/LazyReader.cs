/*
 * Wraps a TextReader built from a string, advancing it with ceuz before each ceva read unless
 * MarkDirty asked to skip that one advance.
 */
using System;

internal sealed class LazyReader : Cursor
{
    private readonly TextReader reader;
    private Boolean isDirty;

    internal LazyReader(String text)
    {
        reader = new TextReader(text);
    }

    internal override Token2 ReadNext()
    {
        if (!isDirty)
        {
            reader.ceuz();
        }
        isDirty = false;
        return reader.ceva();
    }

    internal override void MarkDirty()
    {
        isDirty = true;
    }
}
