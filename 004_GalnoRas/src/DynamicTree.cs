/// <summary>
/// Maintains an adaptive binary code tree over symbolCount symbols, stored heap-style in an array
/// so that a node's slot number is also its rank. The constructor starts with a complete tree in
/// which node i has children 2i and 2i+1 and every leaf has weight 1. SelectLeaf decodes by
/// following bits down from the root, and ReleaseLeaf encodes by emitting a leaf's path. Both then
/// call Touch, so the encoder and the decoder update the same way and stay in step.
/// </summary>
internal sealed class DynamicTree
{
    // Constructors
    internal DynamicTree(int symbolCount, BitEncoderBase coder)
    {
        bitCoder = coder;

        int index;
        TreeNode10 node;
        int position;
        // Slot 0 stays unused and slots 1 through 2*symbolCount-1 hold the nodes. For example, 4
        // symbols give internal nodes 1-3 and leaves 4-7 for symbols 0-3.
        int size = 2 * symbolCount;
        nodes = new TreeNode10[size];
        for (position = 1; position < size; position++)
        {
            TreeNode10 created = new TreeNode10();
            created.bipk = position;
            nodes[position] = created;
        }

        for (index = 1; index < size; index++)
        {
            node = nodes[index];
            if (index > 1)
            {
                node.bipl = nodes[index / 2];
            }
            if (index < symbolCount)
            {
                node.bipm = nodes[2 * index];
                node.bipn = nodes[2 * index + 1];
            }
            if (index >= symbolCount)
            {
                node.bipo = index - symbolCount;
                node.bipp = 1L;
                leaves.Add(node.bipo, node);
            }
        }
        root = nodes[1];
        root.Build();
    }

    internal void Touch(int symbol)
    {
        TreeNode10 node = leaves[symbol];
        while (true)
        {
            node.bipp++;
            if (node == root)
            {
                break;
            }
            // Here the node's old weight equalled its left neighbour's, so the increment breaks
            // the order of weights along the array. The scan finds the lowest slot still holding
            // that old weight and swaps the node into it.
            if (nodes[node.bipk - 1].bipp == node.bipp - 1L)
            {
                for (int index = node.bipk - 1; ; index--)
                {
                    if (nodes[index - 1].bipp >= node.bipp)
                    {
                        this.SwapNodes(node.bipk, index);
                        break;
                    }
                }
            }
            node = node.bipl;
        }
    }

    internal int SelectLeaf()
    {
        int symbol = ReadLeaf();
        this.Touch(symbol);
        return symbol;
    }

    internal void ReleaseLeaf(int symbol)
    {
        WriteLeaf(symbol);
        this.Touch(symbol);
    }

    internal int GetWeight(int symbol)
    {
        TreeNode10 node = leaves[symbol];
        int result = 0;
        while (node != root)
        {
            result++;
            node = node.bipl;
        }
        // Returns the leaf's depth, which is its code length, times 65536. A leaf three levels
        // below the root gives 196608.
        return result * 65536;
    }

    private int ReadLeaf()
    {
        TreeNode10 node = root;
        // Decoding requires bitCoder to be a BitStreamReader2. A 1 bit moves to bipn and a 0 bit
        // to bipm.
        BitStreamReader2 reader = (BitStreamReader2)(object)bitCoder;
        while (!node.IsLeaf())
        {
            node = reader.ReadBit() ? node.bipn : node.bipm;
        }
        return node.bipo;
    }

    private void WriteLeaf(int symbol)
    {
        TreeNode10 node = leaves[symbol];
        int code = 0;
        int mask = 1;

        int length;
        TreeNode10 parent;
        // Walks from the leaf up to the root, recording at each level whether the node is its
        // parent's bipn child. The mask moves one bit higher per level, so the choice made at the
        // root ends up in the highest of the length bits.
        for (length = 0; node != root; node = parent)
        {
            parent = node.bipl;
            bool isRight = parent.bipn == node;
            code = BitHelper.aenk(code, mask, isRight);
            mask <<= 1;
            length++;
        }
        ((BitWriter2)(object)bitCoder).WriteInt(code, length);
    }

    private void SwapNodes(int first, int second)
    {
        TreeNode10 firstNode = nodes[first];
        TreeNode10 secondNode = nodes[second];
        nodes[first] = secondNode;
        nodes[second] = firstNode;
        nodes[first].bipk = first;
        nodes[second].bipk = second;
        // The lines above exchange only the two array slots and their bipk values. The tree links
        // are exchanged here, and each moved node keeps its own subtree attached.
        SwapParents(firstNode, secondNode);
    }

    private static void SwapParents(TreeNode10 first, TreeNode10 second)
    {
        TreeNode10 firstParent = first.bipl;
        TreeNode10 secondParent = second.bipl;
        if (firstParent.bipm == first)
        {
            firstParent.SetLeft(second);
        }
        else
        {
            firstParent.SetRight(second);
        }
        if (secondParent.bipm == second)
        {
            secondParent.SetLeft(first);
            return;
        }
        secondParent.SetRight(first);
    }

    // Fields
    private readonly TreeNode10[] nodes;

    private readonly IntKeyDictionary<TreeNode10> leaves = new IntKeyDictionary<TreeNode10>();

    private readonly TreeNode10 root;

    private readonly BitEncoderBase bitCoder;
}
