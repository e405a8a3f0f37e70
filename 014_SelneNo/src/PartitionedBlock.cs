/*
 * Reads a partition box: an item-property container first, then code tables until the bit position
 * reaches A_2 + 8·A_1, for example 64 + 8·16 = 192. The children list holds the container, then
 * each table.
 */
using System.Collections.Generic;

internal sealed class PartitionedBlock : Box2
{
	public PartitionedBlock(BitReader4 A_0, ulong A_1, ulong A_2) : base(BlockKind.Partition, A_1)
	{
		rootBlock = new ItemPropertyContainerBox(A_0, A_0.GetBitPosition());
		SetChildren(new List<Box2> { rootBlock });
		tables = new List<CodeTable3>();
		// Each CodeTable3 must consume bits, or this loop would never end.
		while (A_0.GetBitPosition() < A_2 + A_1 * 8ul)
		{
			CodeTable3 table = new CodeTable3(A_0);
			tables.Add(table);
			GetChildren().Add(table);
		}
	}

	public string GetDescription()
	{
		return string.Format(StringTable.GetString(1523032526), type);
	}

	public List<Box2> GetChildren()
	{
		return children;
	}

	public void SetChildren(List<Box2> a)
	{
		children = a;
	}

	public Dictionary<uint, List<Box2>> GroupByHandle()
	{
		Dictionary<uint, List<Box2>> groups = new Dictionary<uint, List<Box2>>();
		foreach (CodeTable3 table in tables)
		{
			foreach (CodeTable3.CodeGroup group in table.blocks)
			{
				List<Box2> items = new List<Box2>();
				foreach (CodeTable3.CodeEntry entry in group.entries)
				{
					items.Add(rootBlock.GetProperty(entry.index));
				}
				// Groups are keyed by length, and a repeated key makes Dictionary.Add throw
				// ArgumentException.
				groups.Add(group.length, items);
			}
		}
		return groups;
	}

	public ItemPropertyContainerBox rootBlock;

	private readonly List<CodeTable3> tables;

	private List<Box2> children;
}
