/*
 * Builds and encodes a pyramid of nodes over a width-by-height grid of leaves. Each level halves
 * both sides, rounding up, until a single root remains. Leaves fill the front of the nodes array,
 * each coarser level follows, and the root comes last. Create, or Resize when the size changes,
 * links the nodes and calls Reset. LowerValues then pulls a leaf's Depth down along its path to
 * the root, and EncodeNode walks root to leaf writing bits through RangeCoder. Index and
 * IsExpanded carry encoder progress between EncodeNode calls, so Reset must run before a new pass.
 */
using System.Collections.Generic;

internal sealed class BlockTree
{
    private uint width;

    private uint height;

    private uint nodeCount;

    private LinkedNode[] nodes;

    private uint memorySize;

    /// <summary>
    /// Returns Depth to 999, Index to 0 and IsExpanded to false on the first nodeCount nodes only.
    /// A null tree is ignored.
    /// </summary>
    public static void Reset(BlockTree tree)
    {
        if (tree == null)
        {
            return;
        }
        for (int i = 0; i < tree.nodeCount; i++)
        {
            tree.nodes[i].Depth = 999;
            tree.nodes[i].Index = 0;
            tree.nodes[i].IsExpanded = false;
        }
    }

    /// <summary>
    /// Lowers Depth to max from the leaf upward and stops at the first node already at or below
    /// max, because any lowering of that node already reached its ancestors. Example: leaf 999,
    /// parent 999, root 3 with max 5 gives leaf 5, parent 5, root still 3.
    /// </summary>
    public static void LowerValues(BlockTree tree, int leafIndex, int max)
    {
        for (LinkedNode node = tree.nodes[leafIndex]; node != null && node.Depth > max; node = node.Parent)
        {
            node.Depth = max;
        }
    }

    /// <summary>
    /// At each node on the root-to-leaf path, a 0 bit is written per step while low stays under
    /// both threshold and Depth, and one 1 bit marks reaching Depth, sent once per node thanks to
    /// IsExpanded. Example: threshold 3, root Depth 1, leaf Depth 2 on a fresh tree. The root
    /// writes 0 then 1 and ends with low 1. The leaf inherits low 1 and writes 0 then 1.
    /// </summary>
    public static void EncodeNode(RangeCoder coder, BlockTree tree, int leafIndex, int threshold)
    {
        Stack<LinkedNode> stack = new Stack<LinkedNode>();
        int low = 0;
        LinkedNode node = tree.nodes[leafIndex];
        for (; node.Parent != null; node = node.Parent)
        {
            stack.Push(node);
        }
        while (true)
        {
            // Taking the larger of the inherited low and the stored Index skips bits already sent
            // on an earlier call or implied by the parent's progress.
            if (low > node.Index)
            {
                node.Index = low;
            }
            else
            {
                low = node.Index;
            }
            while (low < threshold)
            {
                if (low >= node.Depth)
                {
                    if (!node.IsExpanded)
                    {
                        RangeCoder.EncodeDirectBits(coder, 1, 1);
                        node.IsExpanded = true;
                    }
                    break;
                }
                RangeCoder.EncodeDirectBits(coder, 0, 1);
                low++;
            }
            node.Index = low;
            if (stack.Count == 0)
            {
                break;
            }
            node = stack.Pop();
        }
    }

    /// <summary>
    /// Example: 3x2 leaves give levels 3x2, 2x1 and 1x1, so nodeCount is 6 + 2 + 1 = 9, num ends at
    /// 3 and memorySize is 216.
    /// </summary>
    public static BlockTree Create(uint mWidth, uint mHeight)
    {
        BlockTree tree = new BlockTree
        {
            height = mHeight,
            width = mWidth
        };
        // Per-level widths and heights; 32 slots bound how many levels the halving loop can fill.
        int[] array = new int[32];
        int[] array2 = new int[32];
        int num = 0;
        array[0] = (int)mWidth;
        array2[0] = (int)mHeight;
        tree.nodeCount = 0u;
        uint num2;
        // Stops after adding a one-cell level. A zero width or height adds 0 and stops at once,
        // leaving nodeCount 0 so linking is skipped.
        do
        {
            num2 = (uint)(array[num] * array2[num]);
            array[num + 1] = (array[num] + 1) / 2;
            array2[num + 1] = (array2[num] + 1) / 2;
            tree.nodeCount += num2;
            num++;
        }
        while (num2 > 1);
        tree.nodes = new LinkedNode[tree.nodeCount];
        for (int j = 0; j < tree.nodeCount; j++)
        {
            tree.nodes[j] = new LinkedNode();
        }
        tree.memorySize = tree.nodeCount * 24;
        if (tree.nodeCount > 0)
        {
            int num3 = 0;
            int num4;
            // num5 is the current parent slot and num4 the saved start of the parent row; both
            // begin right after the leaves.
            int num5 = (num4 = (int)(tree.height * tree.width));
            for (int k = 0; k < num - 1; k++)
            {
                for (int l = 0; l < array2[k]; l++)
                {
                    int num6 = array[k];
                    // Two horizontally adjacent children share one parent; the last child of an
                    // odd-width row gets a parent to itself.
                    while (--num6 >= 0)
                    {
                        tree.nodes[num3++].Parent = tree.nodes[num5];
                        if (--num6 >= 0)
                        {
                            tree.nodes[num3++].Parent = tree.nodes[num5];
                        }
                        num5++;
                    }
                    // After an odd or final row the parent pointer moves on; after an even row it
                    // rewinds so the next child row shares the same parents.
                    if ((l & 1) != 0 || l == array2[k] - 1)
                    {
                        num4 = num5;
                        continue;
                    }
                    num5 = num4;
                    num4 += array[k];
                }
            }
            // num3 now indexes the root, the only node whose Parent is null.
            tree.nodes[num3].Parent = null;
        }
        Reset(tree);
        return tree;
    }

    /// <summary>
    /// Same layout as Create but keeps existing node objects, growing the array only when it is too
    /// small. Relinking happens only on a size change, while Reset runs either way.
    /// </summary>
    public static BlockTree Resize(BlockTree tree, uint mWidth, uint mHeight)
    {
        int[] array = new int[32];
        int[] array2 = new int[32];
        if (tree.width != mWidth || tree.height != mHeight)
        {
            tree.width = mWidth;
            tree.height = mHeight;
            int num = 0;
            array[0] = (int)mWidth;
            array2[0] = (int)mHeight;
            tree.nodeCount = 0u;
            uint num2;
            do
            {
                num2 = (uint)(array[num] * array2[num]);
                array[num + 1] = (array[num] + 1) / 2;
                array2[num + 1] = (array2[num] + 1) / 2;
                tree.nodeCount += num2;
                num++;
            }
            while (num2 > 1);
            if (tree.nodes.Length < tree.nodeCount)
            {
                LinkedNode[] grown = new LinkedNode[tree.nodeCount];
                for (int n = 0; n < grown.Length; n++)
                {
                    grown[n] = n < tree.nodes.Length ? tree.nodes[n] : new LinkedNode();
                }
                tree.nodes = grown;
                tree.memorySize = tree.nodeCount * 24;
            }
            int num3 = 0;
            int num4;
            int i = (num4 = (int)(tree.height * tree.width));
            for (int j = 0; j < num - 1; j++)
            {
                for (int k = 0; k < array2[j]; k++)
                {
                    int num5 = array[j];
                    while (--num5 >= 0)
                    {
                        tree.nodes[num3++].Parent = tree.nodes[i];
                        if (--num5 >= 0)
                        {
                            tree.nodes[num3++].Parent = tree.nodes[i];
                        }
                        i++;
                    }
                    if ((k & 1) != 0 || k == array2[j] - 1)
                    {
                        num4 = i;
                        continue;
                    }
                    i = num4;
                    num4 += array[j];
                }
            }
            tree.nodes[num3].Parent = null;
        }
        Reset(tree);
        return tree;
    }
}
