/*
 * A plain record holding an owner ColorIndex and two short values, kind and index. Each value is
 * read and written through its own getter and setter with no checks.
 */
using System;

internal sealed class MetadataRecord5 : PointHolder2
{
	private ColorIndex owner;

	private short kind;

	private short index;

	public ColorIndex GetOwner()
	{
		MetadataRecord5 self = this;
		ColorIndex value = self.owner;
		return value;
	}

	public void SetOwner(ColorIndex value)
	{
		owner = value;
	}

	public short Kind()
	{
		MetadataRecord5 self = this;
		short value = self.kind;
		return value;
	}

	public void SetKind(short value)
	{
		kind = value;
	}

	public short Index()
	{
		MetadataRecord5 self = this;
		short value = self.index;
		return value;
	}

	public void SetIndex(short value)
	{
		index = value;
	}
}
