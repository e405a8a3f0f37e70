using System.Linq;

/// <summary>
/// Adaptive Huffman decoder: each decoded symbol raises its weight, so the table changes as
/// decoding proceeds.
/// </summary>
internal sealed class HuffmanDecoder3
{
	private BitReader2 reader;
	private HuffmanTable table;

	/// <summary>
	/// Creates a new instance of HuffmanDecoder.
	/// </summary>
	/// <param name="streamReader">Bit reader that will be used for reading encoded bits.</param>
	/// <param name="compression">Flag that indicates what compression table we should use.</param>
	public HuffmanDecoder3(BitReader2 streamReader, int compression)
	{
		table = new HuffmanTable(compression);
		reader = streamReader;
	}

	/// <summary>
	/// Decodes one symbol from the bit reader.
	/// </summary>
	/// <returns>Decoded symbol.</returns>
	public short DecodeSymbol()
	{
		// Decoding starts at node 1; a negative Symbol marks an inner node, so the walk continues
		// until a leaf.
		short tree = 1;
		short bitCode;
		do
		{
			tree = reader.ReadBit() ? table.Nodes[tree].OneChild : table.Nodes[tree].ZeroChild;
			bitCode = table.Nodes[tree].Symbol;
		} while (bitCode < 0);
		// Updating the weight after every symbol keeps this table in step with the encoder's.
		table.IncrementWeight(tree);
		return bitCode;
	}
}
