/// <summary>
/// Plain mutable record of public fields: code-length and bit-length-count arrays, scalar counters
/// and a final flag.
/// </summary>
internal sealed class HuffmanTreeState
{
	public int[] codeLengths;

	public int maxCode;

	public int minCode;

	public int extraBits;

	public int frequency;

	public int[] bitLengthCounts;

	public int symbolCount;

	public int tableOffset;

	public int treeDepth;

	public int treeLevel;

	public int totalCodes;

	public bool isFinal;
}
