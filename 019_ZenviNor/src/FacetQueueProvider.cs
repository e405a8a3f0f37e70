/*
 * Drains facets from an interchangeable interpreter strategy into a queue. The strategy is given
 * at construction and can be replaced later through SetStrategy. Each GetFacetQueue call builds a
 * new queue from whatever the current strategy still yields.
 */
using ZenviNor.FileFormats.Stp.StpLibrary.Core.Interfaces.InterpreterFactory;
using ZenviNor.FileFormats.Stp.StpLibrary.Core.Models;
using System.Collections.Generic;
internal sealed class FacetQueueProvider : IStpInterpreterHolder
{
    private IStpInterpreterStrategy strategy;

    internal FacetQueueProvider(IStpInterpreterStrategy stpInterpreterStrategy)
    {
        SetStrategy(stpInterpreterStrategy);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public IStpInterpreterStrategy GetStrategy()
    {
        var result = strategy;
        return result;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetStrategy(IStpInterpreterStrategy value)
    {
        strategy = value;
    }

    public Queue<TriangularFacet> GetFacetQueue()
    {
        Queue<TriangularFacet> queue = new Queue<TriangularFacet>();
        // With no strategy set, an empty queue is returned instead of throwing.
        if (GetStrategy() == null)
        {
            return queue;
        }

        // The loop stops at the first false from TryGetNext, and the out value from that last call
        // is not enqueued.
        while (GetStrategy().TryGetNext(out TriangularFacet triangularFacet))
        {
            queue.Enqueue(triangularFacet);
        }

        return queue;
    }
}
