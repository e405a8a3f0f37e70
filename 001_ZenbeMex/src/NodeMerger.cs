/*
 * Holds a start node and an end node for a comparer. The filters and options go to the base. Field
 * collectors and a per-character comparer map are kept for later work, and the map starts empty.
 */
using System.Collections.Generic;

internal sealed partial class NodeMerger : ComparerBase
{
    #region Constructor

    private NodeMerger(ZenbeMex.Node startNode, ZenbeMex.Node endNode, ComparisonNodeFilter startNodeRightText,
        ComparisonNodeFilter endNodeLeftText, ComparerOptions dataDictionary)
        : base(startNodeRightText, endNodeLeftText, dataDictionary)
    {
        this.firstNode = startNode;
        this.lastNode = endNode;
        // Called after both nodes are stored, so firstNode and lastNode are already set when
        // Initialize runs.
        this.Initialize();
    }

    #endregion

    #region Fields

    private readonly ZenbeMex.Node firstNode;
    private readonly ZenbeMex.Node lastNode;
    private FieldCollector startCollector;
    private FieldCollector endCollector;
    private readonly Dictionary<char, NodeComparer> comparers = new Dictionary<char, NodeComparer>();

    #endregion

}
