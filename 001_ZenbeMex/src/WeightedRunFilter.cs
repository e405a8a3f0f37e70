/*
 * Filter for the Right cell edge. It keeps the runs accepted by FilterState.aisr, which can read
 * the weights dictionary, and returns them in reverse order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed partial class WeightedRunFilter : ItemFilterBase
{
    public WeightedRunFilter()
    {
    }

    protected override CellEdge Kind()
    {
        return CellEdge.Right;
    }

    protected override IEnumerable<ItemCollection3> FilterRuns(IEnumerable<ItemCollection3> runs, IDictionary<int, float> weights)
    {
        FilterState state = new FilterState();
        state.weights = weights;
        // Nothing is filtered until the result is enumerated, and Reverse then buffers all kept
        // runs.
        return runs.Where(new Func<ItemCollection3, bool>(state.aisr)).Reverse();
    }

    private sealed partial class FilterState
    {
        public IDictionary<int, float> weights;

        public Func<ILayoutItem, bool> itemPredicate;

        public FilterState()
        {
        }
    }
}
