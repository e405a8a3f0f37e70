/*
 * Holds one entity's values as plain get/set pairs: parent chunk header, handle set, footer style,
 * label, position, length, index and revision. Two setters accept only one fixed value each: the
 * magic number and the capacity.
 */
using System;

internal sealed class EntityProperties : ShallowCopyable
{
	private ChunkHeader6 parent;

	private HandleSet resource;

	private string label;

	private int position;

	private int length;

	private int index;

	private ChunkFooter style;

	private int magic;

	private int revision;

	private int capacity;

	public int GetMagic()
	{
		return magic;
	}

	public void SetMagic(int value)
	{
		// Any other value throws ArgumentOutOfRangeException and leaves the stored magic
		// unchanged.
		if (value != 1347637059)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923761793));
		}
		magic = value;
	}

	public int GetCapacity()
	{
		return capacity;
	}

	public void SetCapacity(int value)
	{
		// Only 1024 is accepted; any other value throws and keeps the current capacity.
		if (value != 1024)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923761852));
		}
		capacity = value;
	}

	public int GetRevision()
	{
		return revision;
	}

	public void SetRevision(int value)
	{
		revision = value;
	}

	public ChunkHeader6 GetParent()
	{
		return parent;
	}

	public void SetParent(ChunkHeader6 value)
	{
		parent = value;
	}

	public ChunkFooter GetStyle()
	{
		return style;
	}

	public void SetStyle(ChunkFooter value)
	{
		style = value;
	}

	public HandleSet GetResource()
	{
		return resource;
	}

	public void SetResource(HandleSet value)
	{
		resource = value;
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	public int GetLength()
	{
		return length;
	}

	public void SetLength(int value)
	{
		length = value;
	}

	public int GetPosition()
	{
		return position;
	}

	public void SetPosition(int value)
	{
		position = value;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}
}
