/*
 * Forms a tree of named nodes. Each node holds a list of named GarmenixNode entries, a list of
 * child nodes, an optional parent serializer, a registry for resolving names and a free-form
 * label. Lookups by name scan the lists in insertion order and return the first match or null.
 * EnumerateNodes walks the tree depth-first, so a node's own entries come before those of its
 * children. Dispose clears and drops both lists along with the parent and registry references.
 */
using global::System.Collections.Generic;

internal sealed partial class DocumentNode : global::System.IDisposable
{
    private string name;
    private NodeSerializer parent;
    private NamedItemRegistry2 registry;
    private string label;
    private List<NodeEntry> nodes = new List<NodeEntry>();
    private List<DocumentNode> children = new List<DocumentNode>();

    public DocumentNode(string nodeName, NodeSerializer parentNode, NamedItemRegistry2 itemRegistry)
        : this(nodeName, itemRegistry)
    {
        parent = parentNode;
    }

    public DocumentNode(string nodeName, NamedItemRegistry2 itemRegistry)
    {
        name = nodeName;
        registry = itemRegistry;
    }

    public string GetName()
    {
        return name;
    }

    public NodeSerializer GetParent()
    {
        return parent;
    }

    public bool HasParent()
    {
        return parent != null;
    }

    public NamedItemRegistry2 GetContext()
    {
        return registry;
    }

    /// <summary>
    /// Unlike HasSymbols, this has no null check on the registry, so a registry must have been
    /// supplied.
    /// </summary>
    public string ResolveName(string key)
    {
        return registry.FindItemValue(key);
    }

    public bool HasSymbols()
    {
        return registry != null && registry.ItemCount() != 0;
    }

    public void AddChild(DocumentNode child)
    {
        children.Add(child);
    }

    public bool HasChildNodes()
    {
        return children != null && children.Count != 0;
    }

    /// <summary>
    /// An index at or beyond the child count gives null. A negative index still throws from the
    /// list indexer.
    /// </summary>
    public DocumentNode GetChild( int index )
    {
        if (index >= children.Count)
        {
            return null;
        }

        return children[index];
    }

    /// <summary>
    /// String == compares ordinally, so names must match exactly, including case. With duplicate
    /// names, the first child added wins.
    /// </summary>
    public DocumentNode FindChild(string childName)
    {
        foreach (var ch in children)
        {
            if (ch.GetName() == childName)
            {
                return ch;
            }
        }

        return null;
    }

    public IEnumerable<DocumentNode> GetChildren()
    {
        return children;
    }

    /// <summary>
    /// Deferred: the children list is scanned only when the result is enumerated, and adding
    /// children during that enumeration throws InvalidOperationException.
    /// </summary>
    public IEnumerable<DocumentNode> EnumerateMatches(string childName)
    {
        foreach (var ch in children)
        {
            if (childName == ch.GetName())
            {
                yield return ch;
            }
        }
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public void AddNode(string nodeName, global::Aspose.Rendering.GarmenixNode node)
    {
        nodes.Add(new NodeEntry(nodeName, node));
    }

    public global::Aspose.Rendering.GarmenixNode FindNode(string nodeName)
    {
        foreach (var nodeInfo in nodes)
        {
            if (nodeName == nodeInfo.GetName())
            {
                return nodeInfo.GetNode();
            }
        }

        return null;
    }

    public bool HasNodes()
    {
        return nodes.Count != 0;
    }

    /// <summary>
    /// Pre-order and recursive: a node with entries a and b and one child holding c yields a, b, c.
    /// </summary>
    public IEnumerable<global::Aspose.Rendering.GarmenixNode> EnumerateNodes()
    {
        foreach (var entry in nodes)
        {
            yield return entry.GetNode();
        }

        foreach (var ch in children)
        {
            foreach (var node in ch.EnumerateNodes())
            {
                yield return node;
            }
        }
    }

    public global::Aspose.Rendering.GarmenixNode GetFirstNode()
    {
        return 0 != nodes.Count ? nodes[0].GetNode() : null;
    }

    /// <summary>
    /// After Dispose both lists are null, so adding, finding and enumerating fail. HasChildNodes
    /// still returns false.
    /// </summary>
    public void Dispose()
    {
        if (children != null)
        {
            children.Clear();
            children = null;
        }

        if (nodes != null)
        {
            nodes.Clear();
            nodes = null;
        }

        parent = null;
        registry = null;
    }

    public sealed partial class NodeEntry
    {
        private string name;
        private global::Aspose.Rendering.GarmenixNode node;

        public NodeEntry(string entryName, global::Aspose.Rendering.GarmenixNode entryNode)
        {
            name = entryName;
            node = entryNode;
        }
    }
}
