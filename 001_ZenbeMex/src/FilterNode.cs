using System;
using System.Collections.Generic;
using System.Linq;

internal sealed partial class FilterNode : RuleProcessor
{
    /// <summary>
    /// Creates a new instance of the <see cref="FilterNode"/> class.
    /// </summary>
    public FilterNode()
    {
    }

    /// <summary>
    /// Returns the <see cref="FilterKind"/> of this instance.
    /// </summary>
    protected override FilterKind CreateTemplate()
    {
        return FilterKind.bno;
    }

    /// <summary>
    /// Where is lazy, so asgp runs only when the result is enumerated. Weights must therefore be
    /// assigned before the sequence is read, as done below.
    /// </summary>
    protected override IEnumerable<OrderedItemList> ApplyRules(IEnumerable<OrderedItemList> d, IDictionary<int, float> e)
    {
        WeightFilterContext context = new WeightFilterContext();
        // The context keeps a reference to the caller's dictionary, so later changes to e are seen
        // during enumeration.
        context.Weights = e;
        return d.Where(context.asgp);
    }

    private sealed partial class WeightFilterContext
    {
        public IDictionary<int, float> Weights;
        public Func<FormattedValue, bool> Predicate;

        public WeightFilterContext()
        {
        }
    }
}
