/*
 * Builds a Huffman tree from a frequency table indexed by symbol, then derives each leaf's code by
 * walking the tree. The constructor sorts the leaves and repeatedly merges the two lightest nodes,
 * re-inserting each merged node so the rest of the array stays ordered. BuildCodeList and
 * BuildCodeMap emit one code per leaf. Each code stores one bit per byte, using 0 for a left
 * branch and 1 for a right branch. Leaves have a symbol of 0 or more, while the root checks treat
 * a negative symbol as an internal node.
 */
using System;
using System.Collections.Generic;

internal sealed class HuffmanTreeBuilder
{
    private readonly HuffmanNode root;

    public HuffmanTreeBuilder(int[] frequencies)
    {
        // Only symbols with a positive frequency become leaves; the count sizes the node array.
        int usedCount = 0;
        for (int i = 0; i < frequencies.Length; i++)
        {
            if (frequencies[i] > 0)
            {
                usedCount++;
            }
        }

        if (usedCount == 0)
        {
            // With no used symbols the root is a lone leaf with symbol 0 and weight 0, so both
            // code builders return nothing.
            root = new HuffmanNode(0, 0);
            return;
        }

        var nodes = new HuffmanNode[usedCount];
        int nodeIndex = -1;
        for (int symbol = 0; symbol < frequencies.Length; symbol++)
        {
            int frequency = frequencies[symbol];
            if (frequency > 0)
            {
                nodes[++nodeIndex] = new HuffmanNode(symbol, frequency);
            }
        }

        // The merge loop below relies on this leaving the nodes in ascending weight order.
        Array.Sort(nodes);

        int current = 0;
        int last = nodes.Length - 1;
        // Each pass merges nodes[current] and nodes[current + 1] and reuses the second slot for
        // the merged node. Lighter nodes are shifted left until a node at least as heavy is found,
        // so a merged node goes before equal weights. Example: weights [1, 2, 3, 4] merge to 3,
        // then 3 + 3 = 6 placed after the 4, then 4 + 6 = 10.
        while (current < last)
        {
            HuffmanNode left = nodes[current];
            current++;
            HuffmanNode right = nodes[current];
            var merged = new HuffmanNode(left, right);
            int weight = merged.weight;
            int position;
            for (position = current; position < last; position++)
            {
                HuffmanNode next = nodes[position + 1];
                if (next.weight >= weight)
                {
                    break;
                }
                nodes[position] = next;
            }
            nodes[position] = merged;
        }

        // The loop ends with current equal to last, the slot holding the final merged node.
        root = nodes[current];
    }

    public HuffmanNode GetRoot()
    {
        return root;
    }

    public List<ByteBlock> BuildCodeList()
    {
        var codes = new List<ByteBlock>(256);
        var prefix = new byte[0];
        // A leaf root has no code to emit, so the list stays empty.
        if (GetRoot().symbol < 0)
        {
            CollectCodes(GetRoot().left, 0, codes, prefix);
            CollectCodes(GetRoot().right, 1, codes, prefix);
        }
        return codes;
    }

    public Dictionary<int, byte[]> BuildCodeMap()
    {
        var codes = new Dictionary<int, byte[]>(256);
        if (GetRoot().symbol < 0)
        {
            var prefix = new byte[0];
            CollectCodes(GetRoot().left, 0, codes, prefix);
            CollectCodes(GetRoot().right, 1, codes, prefix);
        }
        return codes;
    }

    private static void CollectCodes(HuffmanNode node, byte bit, List<ByteBlock> codes, byte[] prefix)
    {
        // Each call builds its own copy of the prefix, so sibling branches never share an array,
        // and a code's length equals its leaf's depth.
        var code = new byte[prefix.Length + 1];
        Buffer.BlockCopy(prefix, 0, code, 0, prefix.Length);
        code[prefix.Length] = bit;
        if (node.symbol >= 0)
        {
            // Each entry records the symbol, its weight and its code.
            codes.Add(new ByteBlock(node.symbol, node.weight, code));
            return;
        }
        CollectCodes(node.left, 0, codes, code);
        CollectCodes(node.right, 1, codes, code);
    }

    private static void CollectCodes(HuffmanNode node, byte bit, Dictionary<int, byte[]> codes, byte[] prefix)
    {
        var code = new byte[prefix.Length + 1];
        Buffer.BlockCopy(prefix, 0, code, 0, prefix.Length);
        code[prefix.Length] = bit;
        if (node.symbol >= 0)
        {
            // The constructor creates one leaf per symbol, so keys do not collide here.
            codes.Add(node.symbol, code);
            return;
        }
        CollectCodes(node.left, 0, codes, code);
        CollectCodes(node.right, 1, codes, code);
    }
}
