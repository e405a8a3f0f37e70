/// <summary>
/// Reads countTr ShortPair2 nodes, then nTrToSkip - countTr reversed 16-bit values. GetNode returns
/// a stored node for low indexes, and past them pairs the last node's first value with a tail
/// value. With 2 nodes, index 3 uses tailValues[1].
/// </summary>
internal sealed class SegmentTable
{
	internal ShortPair2[] nodes;
	internal short[] tailValues;

	/// <summary>
	/// Constructor
	/// </summary>

	internal SegmentTable(BinaryStreamReader2 rs, int countTr, int nTrToSkip)
	{
		this.nodes = new ShortPair2[countTr];
		for (int i = 0; i < this.nodes.Length; i++)
		{
			this.nodes[i] = new ShortPair2(rs);
		}
		int count = nTrToSkip - countTr;
		this.tailValues = new short[count];
		for (int j = 0; j < this.tailValues.Length; j++)
		{
			this.tailValues[j] = rs.ReadInt16Reversed();
		}
	}

	internal ShortPair2 GetNode(int index)
	{
		if (index < this.nodes.Length)
		{
			return this.nodes[index];
		}
		ShortPair2 formatTr = this.nodes[this.nodes.Length - 1];
		short xfIndex = this.tailValues[index - this.nodes.Length];
		ShortPair2 tr = new ShortPair2(formatTr.first, xfIndex);
		return tr;
	}
}
