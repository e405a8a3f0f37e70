/// <summary>
/// Decodes one symbol per call by walking a HuffmanTree from node 1, one read bit per step, until
/// it reaches a node with a non-negative symbol, then calls IncrementFrequency on that node.
/// </summary>
internal sealed class HuffmanDecoder
{
	private BitReader reader;

	private HuffmanTree tree;

	public HuffmanDecoder(BitReader reader, int symbolCount)
	{
		tree = new HuffmanTree(symbolCount);
		this.reader = reader;
	}

	public short DecodeSymbol()
	{
		short node = 1;
		bool bit;
		short symbol;
		do
		{
			bit = reader.aiqc();
			node = (bit ? tree.nodes[node].cakj : tree.nodes[node].caki);
			symbol = tree.nodes[node].cakk;
		}
		while (symbol < 0);
		tree.IncrementFrequency(node);
		return symbol;
	}
}
