/// <summary>
/// A node of a binary code tree. It holds a code's bit pattern and bit length, left and right child
/// links, and a symbol index. The accessors only read and write these fields. Until SetSymbolIndex
/// is called, GetSymbolIndex returns -1, which marks a node with no symbol assigned.
/// </summary>
internal sealed class CodeTreeNode
{
	public CodeTreeNode(uint idBlockOffset, uint idBlockLength, CodeTreeNode left, CodeTreeNode right)
	{
		this.idBlockOffset = idBlockOffset;
		this.idBlockLength = idBlockLength;
		this.left = left;
		this.right = right;
	}

	public CodeTreeNode()
	{
	}

	public uint GetCodeBits()
	{
		return idBlockOffset;
	}

	public void SetCodeBits(uint value)
	{
		idBlockOffset = value;
	}

	public uint GetCodeLength()
	{
		return idBlockLength;
	}

	public void SetCodeLength(uint value)
	{
		idBlockLength = value;
	}

	public CodeTreeNode GetLeftChild()
	{
		return left;
	}

	public void SetLeftChild(CodeTreeNode value)
	{
		left = value;
	}

	public CodeTreeNode GetRightChild()
	{
		return right;
	}

	public void SetRightChild(CodeTreeNode value)
	{
		right = value;
	}

	public int GetSymbolIndex()
	{
		return ifdOffset;
	}

	public void SetSymbolIndex(int value)
	{
		ifdOffset = value;
	}

	private uint idBlockOffset;

	private uint idBlockLength;

	private CodeTreeNode left;

	private CodeTreeNode right;

	private int ifdOffset = -1;
}
