/// <summary>
/// Yields matches from each input node's traversal. FilterBase.dijc steps from node to node, and
/// every IChildNode whose aine() equals name contributes its ainf(). A null name yields each input
/// node and every non-IChildNode reached.
/// </summary>
internal sealed class NameFilter4 : FilterBase
{
    internal string name;

    public NameFilter4(string name)
    {
        this.name = name;
    }

    public override System.Collections.Generic.IEnumerable<Node> SelectMatches(Node context, System.Collections.Generic.IEnumerable<Node> nodes, FlagHolder2 flags)
    {
        foreach (Node node in nodes)
        {
            // With a null name the input node is yielded and the walk still continues.
            if (name == null)
            {
                yield return node;
            }

            Node current = node;
            while (true)
            {
                ContainerItem container = current as ContainerItem;
                // The ContainerItem cast is null for other node types. The walk ends when dijc
                // returns null.
                current = FilterBase.dijc(node, container, current);
                if (current == null)
                {
                    break;
                }

                IChildNode child = current as IChildNode;
                if (child != null)
                {
                    // String == compares by value, so a null name never matches a non-null aine().
                    if (child.aine() == name)
                    {
                        yield return child.ainf();
                    }
                }
                else if (name == null)
                {
                    yield return current;
                }
            }
        }
    }
}
