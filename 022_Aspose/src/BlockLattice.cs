using System;

/// <summary>
/// Holds a pyramid of layout nodes over a grid, each level half the size of the previous one.
/// </summary>
internal sealed class BlockLattice
{
    /// <summary>
    /// Level 0 is the full grid. Each later level halves both sides, rounding up, until it reaches
    /// one node.
    /// </summary>
    private uint _width;
    private uint _height;
    private uint _lCount;
    private LayoutNode[] _lastLineArray;
    private uint _lastLineArraySize;

    /// <summary>
    /// Initializes a new instance of the BlockLattice class
    /// </summary>
    public BlockLattice()
    {
    }
    ///<summary>
    /// Resets the state of all nodes
    ///</summary>
    ///<param name="pCheckSum">The lattice to reset</param>
    public static void Reset(BlockLattice pCheckSum)
    {
        if (pCheckSum == null)
        {
            return;
        }
        // Start 999 means no level has been set yet, so any Relink level below it takes effect.
        for (int i = 0; i < ((long)pCheckSum._lastLineArraySize); ++i)
        {
            pCheckSum._lastLineArray[i].Start(999);
            pCheckSum._lastLineArray[i].Length(0);
            pCheckSum._lastLineArray[i].IsRoot(false);
        }
    }
    ///<summary>
    /// Lowers the start of the node and its parents to the given level
    ///</summary>
    ///<param name="pCheckSum">The lattice</param>
    ///<param name="lastLine">The node index</param>
    ///<param name="level">The level</param>
    public static void Relink(BlockLattice pCheckSum, int lastLine, int level)
    {
        // Moves upward only while a node's start is above the level. The walk stops early at the
        // first ancestor that is already low enough.
        for (LayoutNode pdot = pCheckSum._lastLineArray[lastLine]; pdot != null && pdot.Start() > level; pdot = pdot.Parent())
        {
            pdot.Start(level);
        }
    }
    ///<summary>
    /// Walks from the root down to the node and writes the level bits
    ///</summary>
    ///<param name="pPixInfo">The bit writer</param>
    ///<param name="pCheckSum">The lattice</param>
    ///<param name="lastLine">The node index</param>
    ///<param name="level">The maximum level</param>
    public static void Traverse(BitWriter5 pPixInfo, BlockLattice pCheckSum, int lastLine, int level)
    {
        System.Collections.Generic.Stack<LayoutNode> stack = new System.Collections.Generic.Stack<LayoutNode>();
        int i = 0;
        LayoutNode pLeftDot = pCheckSum._lastLineArray[lastLine];
        // Ancestors of the start node are pushed, so they pop from just below the root down to the
        // node. pLeftDot ends up as the root.
        for (; pLeftDot.Parent() != null; pLeftDot = pLeftDot.Parent())
        {
            stack.Push(pLeftDot);
        }
        while (true)
        {
            // The level reached by the parent is carried down to the child, so a child never
            // rewrites bits its parent already covered.
            if (i > pLeftDot.Length())
            {
                pLeftDot.Length(i);
            }
            else
            {
                i = pLeftDot.Length();
            }
            while (i < level)
            {
                // One 1 bit is written the first time a node's start is reached. After that IsRoot
                // is set and the bit is not written again.
                if (i >= pLeftDot.Start())
                {
                    if (!pLeftDot.IsRoot())
                    {
                        BitWriter5.WriteBits(pPixInfo, 1, 1);
                        pLeftDot.IsRoot(true);
                    }
                    break;
                }
                // Each level below the node's start writes a 0 bit.
                BitWriter5.WriteBits(pPixInfo, 0, 1);
                i++;
            }
            pLeftDot.Length(i);
            if (stack.Count == 0)
            {
                return;
            }
            pLeftDot = stack.Pop();
        }
    }
    ///<summary>
    /// Creates a lattice
    ///</summary>
    ///<param name="width">The grid width</param>
    ///<param name="height">The grid height</param>
    ///<returns>The new lattice</returns>
    public static BlockLattice Create(uint width, uint height)
    {
        BlockLattice p = new BlockLattice();
        p._height = height;
        p._width = width;
        int i = 0;
        int[] w = new int[32];
        int[] h = new int[32];
        w[0] = (int)width;
        h[0] = (int)height;
        p._lastLineArraySize = 0;
        uint u;
        do
        {
            // Example: a 5x3 grid gives levels of 15, 6 (3x2) and 2 (2x1) nodes, then 1, for a
            // total of 24.
            u = (uint)(w[i] * h[i]);
            w[i + 1] = (w[i] + 1) / 2;
            h[i + 1] = (h[i] + 1) / 2;
            p._lastLineArraySize += u;
            i++;
        } while (u > 1);
        p._lastLineArray = new LayoutNode[((long)p._lastLineArraySize)];
        for (int index = 0; index < ((long)p._lastLineArraySize); index++)
        {
            p._lastLineArray[index] = new LayoutNode();
        }
        // _lCount is 24 per node and is not read by any method here.
        p._lCount = p._lastLineArraySize * 24;
        if (p._lastLineArraySize > 0)
        {
            int current = 0;
            int node = (int)(p._height * p._width);
            int position = node;
            // Every level except the top one is linked: each pair of columns and each pair of rows
            // share one parent on the next level.
            for (int i0 = 0; i0 < i - 1; i0++)
            {
                for (int j = 0; j < h[i0]; j++)
                {
                    int left = w[i0];
                    while (--left >= 0)
                    {
                        p._lastLineArray[current++].Parent(p._lastLineArray[node]);
                        if (--left >= 0)
                        {
                            p._lastLineArray[current++].Parent(p._lastLineArray[node]);
                        }
                        node++;
                    }
                    // After an odd row or the last row, the parent row moves ahead. After an even
                    // row, the parent cursor goes back so the next row uses the same parents.
                    if ((j & 1) > 0 || j == h[i0] - 1)
                    {
                        position = node;
                        continue;
                    }
                    node = position;
                    position += w[i0];
                }
            }
            // The last node is the single top node and has no parent.
            p._lastLineArray[current].Parent((LayoutNode)null);
        }
        Reset(p);
        return p;
    }
    ///<summary>
    /// Rebuilds the lattice for new dimensions when they changed and resets it
    ///</summary>
    ///<param name="pCheckSum">The lattice</param>
    ///<param name="width">The grid width</param>
    ///<param name="height">The grid height</param>
    ///<returns>The lattice</returns>
    public static BlockLattice Resize(BlockLattice pCheckSum, uint width, uint height)
    {
        int i;
        int[] w = new Int32[32];
        int[] h = new Int32[32];
        if (pCheckSum._width != width || pCheckSum._height != height)
        {
            pCheckSum._width = width;
            pCheckSum._height = height;
            i = 0;
            w[0] = (int)width;
            h[0] = (int)height;
            pCheckSum._lastLineArraySize = 0;
            uint pSize;
            do
            {
                pSize = (uint)(w[i] * h[i]);
                w[i + 1] = (w[i] + 1) / 2;
                h[i + 1] = (h[i] + 1) / 2;
                pCheckSum._lastLineArraySize += pSize;
                i++;
            } while (pSize > 1);
            // The array only grows. When it shrinks, the old, larger array is kept and the nodes
            // past the new size keep their stale links.
            if (pCheckSum._lastLineArray.Length < (long)pCheckSum._lastLineArraySize)
            {
                pCheckSum._lastLineArray = new LayoutNode[(long)pCheckSum._lastLineArraySize];
                for (int index = 0; index < pCheckSum._lastLineArray.Length; index++)
                {
                    pCheckSum._lastLineArray[index] = new LayoutNode();
                }
            }
            int current = 0;
            int node = (int)(pCheckSum._height * pCheckSum._width);
            int position = node;
            for (int j = 0; j < i - 1; j++)
            {
                for (int k = 0; k < h[j]; k++)
                {
                    int left = w[j];
                    while (--left >= 0)
                    {
                        pCheckSum._lastLineArray[current++].Parent(pCheckSum._lastLineArray[node]);
                        if (--left >= 0)
                        {
                            pCheckSum._lastLineArray[current++].Parent(pCheckSum._lastLineArray[node]);
                        }
                        node++;
                    }
                    if ((k & 1) > 0 || k == h[j] - 1)
                    {
                        position = node;
                        continue;
                    }
                    node = position;
                    position += w[j];
                }
            }
            pCheckSum._lastLineArray[current].Parent((LayoutNode)null);
        }
        // The lattice is reset even when the size has not changed.
        Reset(pCheckSum);
        return pCheckSum;
    }
}
