/*
 * A node of a Huffman tree. A leaf holds a symbol and its weight. An internal node joins two
 * children, stores -1 as its symbol, and its weight is the sum of theirs. CompareTo orders nodes
 * by weight so the lightest can be merged first. WriteTo serializes the tree in preorder: a 1 bit
 * and the symbol for a leaf, or a 0 bit followed by the left and right subtrees.
 */
using System;
using System.Diagnostics;

#region Huffman node

sealed class HuffmanNode
    #region Also extends

    : IComparable<HuffmanNode>

    #endregion
{
    #region Public

    public HuffmanNode(HuffmanNode left, HuffmanNode right)
    {
        this.left = left;
        this.right = right;
        // -1 marks an internal node. Because WriteTo tests symbol >= 0, every leaf symbol must be
        // non-negative.
        symbol = -1;

        // For example, leaves of weight 3 and 5 give a parent of weight 8.
        weight = left.weight + right.weight;
    }

    public HuffmanNode(int symbol, int weight)
    {
        left = null;
        right = null;
        this.symbol = symbol;

        this.weight = weight;
    }

    public void WriteTo(BitWriter writer)
    {
        if (symbol >= 0)
        {
            writer.WriteBit(true);
            // The leaf symbol is written through WriteUnaligned24, so it must fit the width that
            // method writes.
            writer.WriteUnaligned24(symbol);
            return;
        }

        writer.WriteBit(false);
        left.WriteTo(writer);
        right.WriteTo(writer);
    }

    #endregion

    #region IComparable<HuffmanNode>

    public int CompareTo(HuffmanNode other) => weight.CompareTo(other.weight);

    #endregion

    #region Overrides

    public override string ToString() => symbol.ToString();

    #endregion

    #region Internal members

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly HuffmanNode left;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly HuffmanNode right;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly int symbol;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly int weight;

    #endregion
}

#endregion
