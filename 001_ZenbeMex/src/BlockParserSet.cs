/// <summary>
/// Finds which block kind starts at a position in a line by asking one parser per kind, in the
/// sequence held in order, and returning the first that accepts. order stores kinds as bytes and is
/// seeded from DefaultOrder. DisableBlockType drops a kind from it and ResetOrder restores the
/// default.
/// </summary>
internal sealed class BlockParserSet
{
	private readonly IndexedList<BlockNode> parsers = new IndexedList<BlockNode>();

	private readonly ByteList order = new ByteList();

	private static readonly BlockKind[] DefaultOrder = new BlockKind[13]
	{
		BlockKind.Quote,
		BlockKind.Table,
		BlockKind.AtxHeading,
		BlockKind.SetextHeading,
		BlockKind.HorizontalRule,
		BlockKind.BulletListItem,
		BlockKind.OrderedListItem,
		BlockKind.IndentedCode,
		BlockKind.FencedCode,
		BlockKind.FootnoteDefinition,
		BlockKind.BlankLine,
		BlockKind.EndOfLine,
		BlockKind.Paragraph
	};

	internal BlockParserSet()
	{
		ResetOrder();
	}

	internal void ResetOrder()
	{
		if (order.Count() == DefaultOrder.Length)
		{
			return;
		}
		order.Clear();
		BlockKind[] array = DefaultOrder;
		foreach (BlockKind kind in array)
		{
			order.Add((int)kind);
		}
	}

	internal void DisableBlockType(BlockKind kind)
	{
		order.Remove((byte)kind);
	}

	internal BlockNode FindFirstMatch(string line, int position)
	{
		for (int i = 0; i < order.Count(); i++)
		{
			BlockNode block = TryBlock(line, position, (BlockKind)(byte)order[i]);
			if (block != null)
			{
				return block;
			}
		}
		return null;
	}

	private BlockNode TryBlock(string line, int position, BlockKind kind)
	{
		BlockNode block = parsers[(byte)kind];
		if (block == null)
		{
			block = BlockParserFactory.CreateBlockParser(kind);
		}
		if (block.TryStart(line, position))
		{
			// The accepting parser now belongs to the caller, so its slot is cleared and the next
			// try of this kind gets a new one; a rejecting parser stays cached for reuse.
			parsers[(byte)kind] = null;
			return block;
		}
		parsers[(byte)kind] = block;
		return null;
	}
}
