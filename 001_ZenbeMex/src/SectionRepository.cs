/*
 * Splits a sequence of ContentSource2 nodes into consecutive groups, each closed by a node whose
 * marker is End, and wraps each group in a SectionHeaderFooters. Nodes after the last End still
 * form a final group, so A, B(End), C yields [A, B] and [C]. Empty input yields an empty
 * collection.
 */
using System.Collections.Generic;

internal sealed class SectionRepository
{
    public SectionRepository()
    {
    }

    internal IReadOnlyCollection<SectionHeaderFooters> GroupRuns(IEnumerable<ContentSource2> nodes)
    {
        var result = new List<SectionHeaderFooters>();
        List<ContentSource2> group = null;

        foreach (ContentSource2 node in nodes)
        {
            if (group == null)
            {
                group = new List<ContentSource2>();
            }

            group.Add(node);

            if (node.GetMarker() == GroupMarker.End)
            {
                result.Add(new SectionHeaderFooters(group));
                // Resetting to null means a new list is created only when another node arrives, so
                // no empty group is ever emitted.
                group = null;
            }
        }

        if (group != null)
        {
            result.Add(new SectionHeaderFooters(group));
        }

        return result;
    }
}
