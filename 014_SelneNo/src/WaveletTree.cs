/*
 * Keeps a pyramid of nodes over a grid of leaves, where each level halves the grid, rounding up,
 * until one root remains. All nodes sit in one array: leaves first in row order, then each coarser
 * level. Create or Resize sizes, links and resets the nodes. PropagateValue lowers minimum values
 * from a leaf toward the root, and EncodeTree then emits bits from the root down to that leaf.
 * Each node remembers how far it got, so later calls resume where earlier ones stopped.
 */
using System.Collections.Generic;

/// <summary>Tag tree over a grid of leaves.</summary>
internal sealed class WaveletTree
{
    /// <summary>number of leaves in a row</summary>
    private uint numLeafsH;
    /// <summary>number of leaves in a column</summary>
    private uint numLeafsV;
    /// <summary>number of nodes of all levels</summary>
    private uint numNodes;
    private LayoutNode[] nodes;
    /// <summary>size taken up by the nodes</summary>
    private uint nodesSize;

    public WaveletTree()
    {
    }

    public static void ResetNodes(WaveletTree tree)
    {
        if (tree == null)
        {
            return;
        }

        for (int i = 0; i < tree.numNodes; i++)
        {
            // A start of 999 is lowered by any smaller propagated value. An end of 0 and an
            // inactive flag mean that EncodeTree has not yet passed this node.
            tree.nodes[i].SetStartIndex(999);
            tree.nodes[i].SetEndIndex(0);
            tree.nodes[i].SetActive(false);
        }
    }

    public static void PropagateValue(WaveletTree tree, int leafIndex, int value)
    {
        // Stops at the first node already at or below value, because its ancestors are no higher.
        // A parent therefore holds the least value of its leaves: if leaf 0 gets 3 and then its
        // sibling gets 5, their parent stays at 3.
        for (LayoutNode node = tree.nodes[leafIndex]; node != null && node.GetStartIndex() > value; node = node.GetParent())
        {
            node.SetStartIndex(value);
        }
    }

    public static void EncodeTree(jrx writer, WaveletTree tree, int leafIndex, int threshold)
    {
        var stack = new Stack<LayoutNode>();
        int low = 0;
        LayoutNode node = tree.nodes[leafIndex];
        // Pushes the leaf and its ancestors but not the root, so node ends on the root and the
        // walk runs root first, popping toward the leaf.
        for (; node.GetParent() != null; node = node.GetParent())
        {
            stack.Push(node);
        }

        while (true)
        {
            // Passes the parent's reached bound down to the child, and otherwise resumes from the
            // node's own stored end.
            if (low > node.GetEndIndex())
            {
                node.SetEndIndex(low);
            }
            else
            {
                low = node.GetEndIndex();
            }

            // Calls jrx.cnuc with 0 for each step below the node's start, then with 1 once when
            // the start is reached under threshold. For a 3x2 grid with leaf 0 set to 2 and
            // threshold 3, the root gives 0,0,1, and then its child and the leaf each give 1.
            while (low < threshold)
            {
                if (low >= node.GetStartIndex())
                {
                    if (!node.IsActive())
                    {
                        jrx.cnuc(writer, 1, 1);
                        node.SetActive(true);
                    }
                    break;
                }

                jrx.cnuc(writer, 0, 1);
                low++;
            }

            // Storing the reached bound means that a later call, for example with threshold raised
            // from 2 to 3, skips the zeros already sent.
            node.SetEndIndex(low);
            if (stack.Count == 0)
            {
                break;
            }

            node = stack.Pop();
        }
    }

    public static WaveletTree Create(uint numLeafsH, uint numLeafsV)
    {
        var tree = new WaveletTree();
        tree.numLeafsV = numLeafsV;
        tree.numLeafsH = numLeafsH;
        int numLevels = 0;
        int[] widths = new int[32];
        int[] heights = new int[32];
        widths[0] = (int)numLeafsH;
        heights[0] = (int)numLeafsV;
        tree.numNodes = 0;
        uint levelNodes;
        do
        {
            // For 3x2 leaves the levels hold 6, then 2x1=2, then 1, so numNodes is 9 and numLevels
            // is 3. Zero leaves give numNodes 0, and linking is then skipped.
            levelNodes = (uint)(widths[numLevels] * heights[numLevels]);
            widths[numLevels + 1] = (widths[numLevels] + 1) / 2;
            heights[numLevels + 1] = (heights[numLevels] + 1) / 2;
            tree.numNodes += levelNodes;
            numLevels++;
        }
        while (levelNodes > 1);

        tree.nodes = new LayoutNode[(int)tree.numNodes];
        for (int i = 0; i < tree.numNodes; i++)
        {
            tree.nodes[i] = new LayoutNode();
        }

        tree.nodesSize = tree.numNodes * 24;
        if (tree.numNodes > 0)
        {
            LinkParents(tree, numLevels, widths, heights);
        }

        ResetNodes(tree);
        return tree;
    }

    public static WaveletTree Resize(WaveletTree tree, uint numLeafsH, uint numLeafsV)
    {
        // When the dimensions are unchanged, the tree is not rebuilt and only the node state is
        // reset.
        if (tree.numLeafsH != numLeafsH || tree.numLeafsV != numLeafsV)
        {
            tree.numLeafsH = numLeafsH;
            tree.numLeafsV = numLeafsV;
            int numLevels = 0;
            int[] widths = new int[32];
            int[] heights = new int[32];
            widths[0] = (int)numLeafsH;
            heights[0] = (int)numLeafsV;
            tree.numNodes = 0;
            uint levelNodes;
            do
            {
                levelNodes = (uint)(widths[numLevels] * heights[numLevels]);
                widths[numLevels + 1] = (widths[numLevels] + 1) / 2;
                heights[numLevels + 1] = (heights[numLevels] + 1) / 2;
                tree.numNodes += levelNodes;
                numLevels++;
            }
            while (levelNodes > 1);

            // A long enough array is reused, so nodes.Length may exceed numNodes; loops rely on
            // numNodes.
            if (tree.nodes.Length < tree.numNodes)
            {
                tree.nodes = new LayoutNode[(int)tree.numNodes];
                for (int i = 0; i < tree.numNodes; i++)
                {
                    tree.nodes[i] = new LayoutNode();
                }

                tree.nodesSize = tree.numNodes * 24;
            }

            LinkParents(tree, numLevels, widths, heights);
        }

        ResetNodes(tree);
        return tree;
    }

    private static void LinkParents(WaveletTree tree, int numLevels, int[] widths, int[] heights)
    {
        int nodeIndex = 0;
        int parentIndex = (int)(tree.numLeafsV * tree.numLeafsH);
        int parentRowStart = parentIndex;
        for (int level = 0; level < numLevels - 1; level++)
        {
            for (int row = 0; row < heights[level]; row++)
            {
                int remaining = widths[level];
                while (--remaining >= 0)
                {
                    tree.nodes[nodeIndex].SetParent(tree.nodes[parentIndex]);
                    nodeIndex++;
                    if (--remaining >= 0)
                    {
                        tree.nodes[nodeIndex].SetParent(tree.nodes[parentIndex]);
                        nodeIndex++;
                    }

                    parentIndex++;
                }

                // After an even row that is not the last, parentIndex rewinds so the next row
                // shares the same parents. For 3x2 leaves, nodes 0,1,3,4 link to 6, nodes 2,5 link
                // to 7, and 6,7 link to 8.
                if ((row & 1) > 0 || row == heights[level] - 1)
                {
                    parentRowStart = parentIndex;
                }
                else
                {
                    parentIndex = parentRowStart;
                    parentRowStart += widths[level];
                }
            }
        }

        // nodeIndex ends on the root, and its null parent stops the upward walks.
        tree.nodes[nodeIndex].SetParent(null);
    }
}
