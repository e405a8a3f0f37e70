using System.Collections.Generic;
using System.Diagnostics;
using ZenbeMex;

/// <summary>
/// Maps source nodes to their counterparts; lookups fail softly while no map exists.
/// </summary>
internal sealed class NodeMapper : INodeReplacer
{
    private List<Node> mNodes;
    private Dictionary<Node, Node> mMap;

    /// <summary>
    /// Default constructor for the <see cref="NodeMapper"/> class.
    /// </summary>
    public NodeMapper()
    {
        // Empty.
    }

    /// <summary>
    /// Visits the tree of the given document.
    /// </summary>
    internal void MapTree(Document rootNode)
    {
        NodeCollector nodeCloner = new NodeCollector(this);
        nodeCloner.Visit(rootNode);
    }

    /// <summary>
    /// Clears all the data from this context.
    /// </summary>
    internal void Clear()
    {
        // After Clear, Translate returns null for every key until the map is built again.
        mNodes = null;
        mMap = null;
    }

    /// <summary>
    /// Retrieves the corresponding node for the given key.
    /// </summary>
    internal Node Translate(Node key)
    {
        // An unknown key returns null rather than throwing.
        if (mMap != null && mMap.ContainsKey(key))
        {
            return mMap[key];
        }
        return null;
    }

    private sealed class NodeCollector : DocumentVisitor2
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NodeMapper mOwner;
        internal NodeCollector(NodeMapper owner)
        {
            mOwner = owner;
        }
    }
}
