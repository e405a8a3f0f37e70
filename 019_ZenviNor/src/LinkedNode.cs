/// <summary>
/// Holds a node's parent link, depth, index and expanded flag as freely settable values; nothing
/// here keeps depth or index consistent with the parent chain.
/// </summary>
internal sealed class LinkedNode
{
	private LinkedNode parent;

	private int depth;

	private int index;

	private bool isExpanded;

	public LinkedNode Parent
	{
		get
		{
			return parent;
		}
		set
		{
			parent = value;
		}
	}

	public int Depth
	{
		get
		{
			return depth;
		}
		set
		{
			depth = value;
		}
	}

	public int Index
	{
		get
		{
			return index;
		}
		set
		{
			index = value;
		}
	}

	public bool IsExpanded
	{
		get
		{
			return isExpanded;
		}
		set
		{
			isExpanded = value;
		}
	}
}
