/*
 * Exposes a queue of triangular facets together with processing and pending-work flags.
 */
using ZenviNor.FileFormats.Stp.StpLibrary.Core.Models;

using System.Collections.Generic;

interface IFacetQueueHolder
{
    System.Collections.Generic.Queue<TriangularFacet> GetFacetQueue();

    bool IsProcessing();

    bool HasPending();
}
