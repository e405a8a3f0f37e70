/*
 * ICursor that keeps only the last position path and writes each index and move offset into its
 * counter, using the same value as the key. GetCurrent always returns null and Advance does
 * nothing.
 */
using ZenbeMex;
using ZenbeMex.LowCode;
using ZenbeMex.XAttr;
using ZenbeMex.Tables;
internal sealed class NodeSinkAdapter : ICursor
{
	private BezierPath node;
	
	private readonly ChangeCounter moveCounter;
	
	private readonly ChangeCounter indexCounter;
	
	public NodeSinkAdapter(ChangeCounter moves, ChangeCounter indexes)
	{
		moveCounter = moves; 
		indexCounter = indexes; 
	}

	GraphicsState ICursor.GetCurrent()
	{
		return null; 
	}

	void ICursor.SetIndex(int index)
	{
		indexCounter[index] = index; 
	}

	void ICursor.MoveBy(int offset)
	{
		moveCounter[offset] = offset; 
	}

	void ICursor.SetPosition(BezierPath path)
	{
		SetNode(path); 
	}

	void ICursor.Advance()
	{
	}

	/// <summary>
	/// True once SetPosition has stored a non-null path.
	/// </summary>
	public bool HasNode()
	{
		return GetNode() != null; 
	}

	public BezierPath GetNode()
	{
		return node; 
	}

	private void SetNode(BezierPath path)
	{
		node = path; 
	}
}
