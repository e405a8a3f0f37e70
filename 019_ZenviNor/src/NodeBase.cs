/*
 * Abstract node that yields child extractors and returns a NodeBase for a DataChunk3 filter.
 */
using System.Collections.Generic;

abstract class NodeBase
{
    internal abstract System.Collections.Generic.IEnumerable<ExtractorBase> GetChildren();

    internal abstract NodeBase WithFilter(DataChunk3 filter);
}
