/*
 * Groups two mutable lists, of element collectors and block frames, with one RevisionMarker built
 * from null.
 */
using System.Collections.Generic;

internal sealed class RenderState10
{
    public readonly List<ElementCollector> Elements = new List<ElementCollector>();
    public readonly List<BlockFrame> Transforms = new List<BlockFrame>();
    public readonly RevisionMarker Options = new RevisionMarker(null);
}
