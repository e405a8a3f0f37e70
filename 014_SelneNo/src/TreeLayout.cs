using SelneNo.Exif.Enums;

/// <summary>
/// Holds the dimensions and nodes of one quad tree. The setters do no checks, so NumNodes,
/// NodesSize and the length of Nodes can disagree, and callers must keep them consistent.
/// </summary>
internal sealed class TreeLayout
{
    #region "Quad tree related data"

    /// <summary>
    /// The x - dimension
    /// </summary>
    private uint numLeafsH;

    /// <summary>
    /// The y - dimension
    /// </summary>
    private uint numLeafsV;

    /// <summary>
    /// The quad tree size index
    /// </summary>
    private uint numNodes;

    /// <summary>
    /// The quad tree nodes
    /// </summary>
    private GraphNode[] nodes = null;

    /// <summary>
    /// The quad tree nodes size (in pixels)
    /// </summary>
    private uint nodesSize;

    #endregion

    public uint NumLeafsH { get { return this.numLeafsH; } set { this.numLeafsH = value; } }

    public uint NumleafsV { get { return this.numLeafsV; } set { this.numLeafsV = value; } }

    public uint NumNodes { get { return this.numNodes; } set { this.numNodes = value; } }

    public GraphNode[] Nodes { get { return this.nodes; } set { this.nodes = value; } }

    public uint NodesSize { get { return this.nodesSize; } set { this.nodesSize = value; } }
}
