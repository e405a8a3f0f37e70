/*
 * Lets several ComparisonOptions visitors act as one: each ayfc call is forwarded, with the same
 * source and target, to every registered visitor in the order they were added.
 */
using System.Collections.Generic;

internal sealed class CompositeVisitor : ComparisonOptions
{
    private readonly List<ComparisonOptions> visitors;

    internal CompositeVisitor() => this.visitors = new List<ComparisonOptions>();

    internal void Add(ComparisonOptions visitor) => this.visitors.Add(visitor);

    internal void Remove(ComparisonOptions visitor) => this.visitors.Remove(visitor);

    void ComparisonOptions.ayfc(ZenbeMex.Node source, ZenbeMex.Node target)
    {
        foreach (ComparisonOptions visitor in this.visitors)
            visitor.ayfc(source, target);
    }

    internal static ComparisonOptions Combine(
      ComparisonOptions[] visitors)
    {
        CompositeVisitor composite = new CompositeVisitor();
        // Null entries are skipped; a null array itself throws when enumerated.
        foreach (ComparisonOptions visitor in visitors)
        {
            if (visitor != null)
                composite.Add(visitor);
        }
        return composite;
    }
}
