/*
 * Reduces the alignments of a set of page layouts to one TextAlignment. Collect gathers the
 * distinct values from the provider, and Combine decides between them.
 */
using ZenbeMex;
using System.Collections.Generic;
using System.Linq;

internal sealed class SourceKindResolver : IResolver
{
    public SourceKindResolver(SourceKindProvider provider) => this.provider = provider;

    public TextAlignment Resolve(IReadOnlyCollection<PageLayout2> layouts)
    {
        return Combine(this.Collect(layouts));
    }

    private static TextAlignment Combine(ISet<TextAlignment> alignments)
    {
        // A single distinct alignment is returned unchanged. An empty set has no Right or Center
        // and so gives Left.
        if (alignments.Count == 1)
            return alignments.Single();

        // With two or more distinct values, for example Left and Right, any Right or Center makes
        // the result Center. Otherwise the result is Left.
        if (alignments.Contains(TextAlignment.Right) || alignments.Contains(TextAlignment.Center)) /* Right or Center */
            return TextAlignment.Center;

        return TextAlignment.Left;
    }

    private ISet<TextAlignment> Collect(IEnumerable<PageLayout2> layouts)
    {
        var alignments = new HashSet<TextAlignment>();
        foreach (var layout in layouts)
        {
            // Repeated alignments do not grow the set, because it is a HashSet.
            var alignment = provider.GetAlignment(layout);
            alignments.Add(alignment);

            // Collection stops once two distinct alignments give Center, since Combine then
            // returns Center whatever follows.
            if (alignments.Count > 1 && Combine(alignments) == TextAlignment.Center)
                return alignments;
        }

        return alignments;
    }

    private readonly SourceKindProvider provider;
}
