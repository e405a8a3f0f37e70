/*
 * Lazily yields, for each input node, the ainf() result of every IChildNode reached through
 * FilterBase.dijc whose aine() equals one of the listed names.
 */
using System.Collections.Generic;

internal sealed class NameFilter3 : FilterBase
{
    private List<string> names;

    public NameFilter3(List<string> names)
    {
        this.names = names;
    }

    public override IEnumerable<Node> SelectMatching(Node parent, IEnumerable<Node> nodes, FlagHolder2 flags)
    {
        foreach (var item in nodes)
        {
            var current = item;
            while (true)
            {
                // Starts from the item and feeds each result back in until dijc returns null.
                current = FilterBase.dijc(item, current as ContainerItem, current);

                if (current == null) break;

                var child = current as IChildNode;

                if (child == null) continue;

                // The != comparison is ordinal and case-sensitive, and a name listed twice yields
                // the same result twice.
                foreach (var name in this.names)
                {
                    if (child.aine() != name) continue;

                    yield return child.ainf();
                }
            }
        }
    }
}
