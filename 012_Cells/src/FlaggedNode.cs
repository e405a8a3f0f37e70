/*
 * Layout node carrying an integer level and a bit set of flags; copying and equality both include
 * them along with the base node state.
 */
using System;

internal sealed class FlaggedNode : LayoutNode
{
	internal int level;
	private int flags = 0;

	internal FlaggedNode(Workbook workbook,
		LayoutNode parent,
		ConfigSource config) : base(workbook, parent, config)
	{
		level = 0;
	}

	/// <summary>
	/// Any bit in the mask counts: a mask of 6 is true if bit 1 or bit 2 is set.
	/// </summary>
	internal bool HasFlag3(int bit)
	{
		return (flags & bit) != 0;
	}

	internal void AddFlag3(int bit)
	{
		flags |= bit;
	}

	internal override void CopyFrom(LayoutNode other, CopyContext te)
	{
		FlaggedNode source = (FlaggedNode)other;
		flags = source.flags;
		level = source.level;
		base.CopyFrom(other, te);
	}

	///<param name="other"/>
	public override bool Equals(Object other)
	{
		FlaggedNode node = other as FlaggedNode;
		if (node == null)
			return false;

		if (base.Equals(other) && level == node.level && flags == node.flags)
			return true;

		return false;
	}
}
