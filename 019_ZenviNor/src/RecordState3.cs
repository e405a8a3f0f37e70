/*
 * Holds per-record state with plain accessors: an owner reference, index, flags, size and an extra
 * drawable element.
 */
using System;

internal sealed class RecordState3 : BoundItem
{
	private OwnerRef owner;
	private int index;
	private int flags;
	private int size;
	private DrawableElement extra;

	public OwnerRef GetOwner()
	{
		return owner;
	}

	public void SetOwner(OwnerRef value)
	{
		owner = value;
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	public int GetFlags()
	{
		return flags;
	}

	public void SetFlags(int value)
	{
		// Only zero is accepted. Any other value throws ArgumentOutOfRangeException and leaves
		// flags unchanged.
		if (value != 0) throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923691225));
		flags = value;
	}

	public int GetSize()
	{
		return size;
	}

	public void SetSize(int value)
	{
		size = value;
	}

	public DrawableElement GetExtra()
	{
		return extra;
	}

	public void SetExtra(DrawableElement value)
	{
		extra = value;
	}
}
