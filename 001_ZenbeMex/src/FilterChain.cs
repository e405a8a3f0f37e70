/*
 * Keeps an ordered list of stream converters that can be loaded from XML, written back to XML and
 * applied to a memory stream. ReadAll appends converters, WriteTo writes them inside one wrapper
 * element, and Transform passes a stream through them in the order they were added.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class FilterChain : IEnumerable<StreamConverter>
{
    public FilterChain()
    {
    }

    internal void Add(StreamConverter d)
    {
        converters.Add(d);
    }

    internal void ReadAll(XmlReaderWrapper d)
    {
        while (d.MoveToNextChild(StringTable2.Lookup(-2076592445)))
        {
            // Any child element with a different name stops reading with an exception.
            if (d.GetLocalName() == StringTable2.Lookup(-2076720099))
                Add(StreamConverter.CreateFromSource(d));
            else
                throw new InvalidOperationException(string.Empty);
        }
    }

    internal void WriteTo(IndentedXmlWriter d)
    {
        // An empty chain writes no wrapper element at all.
        if (converters.Count == 0)
            return;
        d.WriteStartElement(StringTable2.Lookup(-2076592445));
        foreach (StreamConverter converter in converters)
            converter.Write(d);
        d.WriteFullEndElementNamed(StringTable2.Lookup(-2076592445));
    }

    internal System.IO.MemoryStream Transform(System.IO.MemoryStream d)
    {
        // Each converter's output becomes the next one's input; an empty chain returns the input
        // stream unchanged.
        foreach (StreamConverter converter in converters)
            d = converter.Convert(d);
        return d;
    }

    public IEnumerator<StreamConverter> GetEnumerator()
    {
        return converters.GetEnumerator();
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly List<StreamConverter> converters = new List<StreamConverter>();
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
