/// <summary>
/// A singly linked list node holding an integer offset, a size and a marked flag, all freely
/// settable; the class enforces no relation between these values or on the chain built through
/// SetNextNode.
/// </summary>
internal sealed class LinkedNode2
{
	private LinkedNode2 _next;
	private int _offset;
	private int _size;
	private bool _marked;

	public LinkedNode2 GetNextNode()
	{
		return _next;
	}

	public void SetNextNode(LinkedNode2 next)
	{
		_next = next;
	}

	public int GetOffset()
	{
		return _offset;
	}

	public void SetOffset(int offset)
	{
		_offset = offset;
	}

	public int GetSize()
	{
		return _size;
	}

	public void SetSize(int size)
	{
		_size = size;
	}

	public bool IsMarked()
	{
		return _marked;
	}

	public void SetMarked(bool marked)
	{
		_marked = marked;
	}
}
