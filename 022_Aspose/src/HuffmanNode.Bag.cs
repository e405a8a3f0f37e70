/// <summary>
/// Holds a link to a next node, a symbol, a bit length and an unsigned code.
/// </summary>
internal sealed class HuffmanNode
{
	#region Fields
	private HuffmanNode next;

	private int symbol;

	private int bitLength;

	private uint code;
	#endregion

	#region Constructors

	public HuffmanNode()
	{
	}
	#endregion
}
