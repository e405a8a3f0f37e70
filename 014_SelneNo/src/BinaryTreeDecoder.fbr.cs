using SelneNo.FileFormats.Gif.Blocks;

internal sealed class BinaryTreeDecoder
{
    private BitReader2 bitReader;

    private AdaptiveHuffmanTree tree;

    /// <summary>
    /// Initializes a new instance of the <see cref="BinaryTreeDecoder" /> class.
    /// </summary>
    /// <param name="bitReader">The bit reader.</param>
    /// <param name="minCodeSize">The minimum code size.</param>
    public BinaryTreeDecoder(BitReader2 bitReader, int minCodeSize)
    {
        this.tree = new AdaptiveHuffmanTree(minCodeSize);
        this.bitReader = bitReader;
    }

    /// <summary>
    /// Reads bits from input stream.
    /// </summary>
    /// <returns>
    /// Read bits
    /// </returns>
    public short DecodeSymbol()
    {
        // The walk starts at node 1, the root of the tree.
        short source = 1;
        bool readBit;
        short symbol;

        do
        {
            readBit = this.bitReader.ReadBit();

            // A 1 bit follows ahgt and a 0 bit follows ahgs. A negative ahgu marks an internal
            // node, so reading continues until a leaf is reached.
            source = readBit ? this.tree.Nodes[source].ahgt : this.tree.Nodes[source].ahgs;
            symbol = this.tree.Nodes[source].ahgu;
        }
        while (symbol < 0);

        // The weight is updated once per decoded symbol, after the walk. Skipping or repeating it
        // puts this tree out of step with the one that encoded the data.
        this.tree.UpdateWeight(source);
        return symbol;
    }
}
