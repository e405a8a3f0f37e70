/// <summary>
/// Builds an adaptive Huffman tree in one array and updates it as symbol counts rise. The
/// constructor lays out a complete binary tree: root at node 1, children of i at 2i and 2i+1, and
/// leaves at symbolCount through 2*symbolCount-1. It gives leaves weight 1, sums interior weights,
/// and then bumps chosen leaves to seed the counts. IncrementFrequency walks from a leaf to the
/// root and swaps nodes through SwapNodes along the way, while leaves maps each symbol to its
/// current node.
/// </summary>
internal sealed class HuffmanTree
{
    /// <summary>
    /// Node 0 is never linked into the tree.
    /// </summary>
    public HuffmanTree.Node[] nodes;
    public short[] leaves;
    private int symbolCount;

    public HuffmanTree(int symbolCount)
    {
        this.symbolCount = symbolCount;
        int leafIndex;
        int innerIndex;
        int childIndex;
        int nodeIndex;
        int symbol;
        int nodeCount;
        int first;
        int second;
        int pass;
        // Nonzero exactly when symbolCount is 257 to 511, because GetBitLength returns at least 1.
        // That range selects the seeded counts below.
        int bitLength = symbolCount > 256 && symbolCount < 512 ? GetBitLength(symbolCount - 257) : 0;
        this.leaves = new short[symbolCount];
        nodeCount = 2 * symbolCount;
        this.nodes = new HuffmanTree.Node[nodeCount];
        for (nodeIndex = 0; nodeIndex < nodeCount; nodeIndex++)
        {
            this.nodes[nodeIndex] = default(HuffmanTree.Node);
        }

        // Every node except the root and node 0 starts at weight 1. ComputeWeights then overwrites
        // the interior weights.
        for (childIndex = 2; childIndex < nodeCount; childIndex++)
        {
            this.nodes[childIndex].parent = (short)(childIndex / 2);
            this.nodes[childIndex].weight = 1;
        }

        for (innerIndex = 1; innerIndex < symbolCount; innerIndex++)
        {
            this.nodes[innerIndex].left = (short)(2 * innerIndex);
            this.nodes[innerIndex].right = (short)((2 * innerIndex) + 1);
        }

        for (leafIndex = 0; leafIndex < symbolCount; leafIndex++)
        {
            this.nodes[leafIndex].symbol = -1;
            this.nodes[symbolCount + leafIndex].symbol = (short)leafIndex;
            this.nodes[symbolCount + leafIndex].left = -1;
            this.nodes[symbolCount + leafIndex].right = -1;
            this.leaves[leafIndex] = (short)(symbolCount + leafIndex);
        }

        this.ComputeWeights(1);
        if (bitLength != 0)
        {
            this.IncrementFrequency(this.leaves[256]);
            if (symbolCount > 257)
            {
                this.IncrementFrequency(this.leaves[257]);
            }
            // For example, with symbolCount 300, leaves 256 and 257 get one extra count, leaf 297
            // gets 12 and leaf 298 gets 6.
            for (first = 0; first < 12; first++)
            {
                this.IncrementFrequency(this.leaves[symbolCount - 3]);
            }

            for (second = 0; second < 6; second++)
            {
                this.IncrementFrequency(this.leaves[symbolCount - 2]);
            }
        }
        else
        {
            // Otherwise every symbol is counted twice more, so each leaf ends at weight 3.
            for (pass = 0; pass < 2; pass++)
            {
                for (symbol = 0; symbol < symbolCount; symbol++)
                {
                    this.IncrementFrequency(this.leaves[symbol]);
                }
            }
        }
    }

    /// <summary>
    /// Returns the 1-based position of the highest set bit, with a minimum of 1. So 5 gives 3, 256
    /// gives 9, 0 and 1 give 1, and any negative value gives 32.
    /// </summary>
    public static int GetBitLength(int value)
    {
        int bits;
        for (bits = 32; bits > 1; bits--)
        {
            if ((value & (1 << bits - 1)) != 0)
            {
                break;
            }
        }

        return bits;
    }

    /// <summary>
    /// Before incrementing, a node that shares its weight with the nodes just below its index is
    /// swapped with the first of that run, never with the root. If weights do not rise with index,
    /// the node then still weighs no more than its predecessor after the increment. The root gets
    /// the final increment.
    /// </summary>
    public void IncrementFrequency(int node)
    {
        int weight = 0;
        int candidate;
        while (node != 1)
        {
            weight = this.nodes[node].weight;
            candidate = node - 1;
            if (this.nodes[candidate].weight == weight)
            {
                do
                {
                    candidate--;
                }
                while (this.nodes[candidate].weight == weight);

                candidate++;
                if (candidate > 1)
                {
                    this.SwapNodes(node, candidate);
                    node = candidate;
                }
            }

            weight++;
            this.nodes[node].weight = weight;
            node = this.nodes[node].parent;
        }

        this.nodes[node].weight++;
    }

    /// <summary>
    /// Post-order sum: each interior node (symbol &lt; 0) takes the sum of its children, and a leaf
    /// returns its own weight.
    /// </summary>
    private int ComputeWeights(int node)
    {
        if (this.nodes[node].symbol < 0)
        {
            this.nodes[node].weight = this.ComputeWeights(this.nodes[node].left) + this.ComputeWeights(this.nodes[node].right);
        }

        return this.nodes[node].weight;
    }

    /// <summary>
    /// Exchanges node contents but keeps each slot's parent link. It then repoints the children of
    /// a moved interior node, or the leaves entry of a moved leaf, to the new slot.
    /// </summary>
    private void SwapNodes(int first, int second)
    {
        short firstParent = this.nodes[first].parent;
        short secondParent = this.nodes[second].parent;
        HuffmanTree.Node temp = this.nodes[first];
        this.nodes[first] = this.nodes[second];
        this.nodes[second] = temp;
        this.nodes[first].parent = firstParent;
        this.nodes[second].parent = secondParent;
        int symbol = this.nodes[first].symbol;
        if (symbol < 0)
        {
            this.nodes[this.nodes[first].left].parent = (short)first;
            this.nodes[this.nodes[first].right].parent = (short)first;
        }
        else
        {
            this.leaves[symbol] = (short)first;
        }

        symbol = this.nodes[second].symbol;
        if (symbol < 0)
        {
            this.nodes[this.nodes[second].left].parent = (short)second;
            this.nodes[this.nodes[second].right].parent = (short)second;
        }
        else
        {
            this.leaves[symbol] = (short)second;
        }
    }

    /// <summary>
    /// left and right are -1 for leaves, and symbol is -1 for interior nodes.
    /// </summary>
    public struct Node
    {
        public short parent;
        public short left;
        public short right;
        public short symbol;
        public int weight;
    }
}
