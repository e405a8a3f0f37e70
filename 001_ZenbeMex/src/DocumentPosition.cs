/// <summary>
/// Gives layout items a (level, index) pair that a filter compares against a reference position.
/// Paragraph and the kind directly after it get a level one above a value read from their
/// container. Cells and header/footer items get level 0, and every other kind takes the maximum
/// sentinel. The index counts a cell's chain of linked cells or a column's place among its
/// siblings, and is also the maximum for other kinds. Filtering is delegated to a position object
/// reached from the node, whose virtual test can be overridden.
/// </summary>
internal class DocumentPosition
{
	private readonly int level;

	private readonly int index;

	internal static DocumentPosition Origin = new DocumentPosition(0, 0);

	private static DocumentPosition End = new DocumentPosition(int.MaxValue, int.MaxValue);

	protected DocumentPosition(int level, int index)
	{
		this.level = level;
		this.index = index;
	}

	internal DocumentPosition(CellItem item)
	{
		this.level = DocumentPosition.ComputeLevel(item);
		this.index = DocumentPosition.ComputeIndex(item);
	}

	internal static DocumentPosition Create(CellItem item)
	{
		LayoutElementKinds kind = item.NodeKind();
		DocumentPosition result;
		// The unsigned subtraction matches Paragraph and the enum value right after it in one
		// test. Kinds below Paragraph wrap around to large values and fail the test.
		if ((uint)(kind - LayoutElementKinds.Paragraph) <= 1u)
		{
			result = new DocumentPosition(item);
		}
		else if (kind == LayoutElementKinds.Cell)
		{
			result = new DocumentPosition(item);
		}
		else if (kind == LayoutElementKinds.HeaderFooter)
		{
			result = new DocumentPosition(item);
		}
		else
		{
			// The sentinel holds the largest possible level and index, so any real position
			// compares earlier than it.
			result = DocumentPosition.End;
		}
		return result;
	}

	private int GetLevel()
	{
		return this.level;
	}

	private int GetIndex()
	{
		return this.index;
	}

	/// <summary>
	/// Returns true when the argument is strictly earlier than this instance: a lower level, or the
	/// same level with a lower index. For example, this (2,5) against (2,3) gives true, and equal
	/// positions give false.
	/// </summary>
	internal bool IsBefore(DocumentPosition other)
	{
		return other.GetLevel() < this.GetLevel() || (other.GetLevel() == this.GetLevel() && other.GetIndex() < this.GetIndex());
	}

	internal static bool MatchesFilter(CellItem item, StyledNode node)
	{
		return DocumentPosition.MatchesFilter(DocumentPosition.Create(item), node);
	}

	internal static bool MatchesFilter(DocumentPosition position, StyledNode node)
	{
		// Dispatches to the position object reached from the node, so a subclass can replace the
		// test.
		return node.clex().dnxg().MatchesPosition(position, node);
	}

	protected virtual bool MatchesPosition(DocumentPosition position, StyledNode node)
	{
		// Matches when this reference position is strictly earlier than the given position.
		return position.IsBefore(this);
	}

	private static int ComputeLevel(CellItem item)
	{
		LayoutElementKinds kind = item.NodeKind();
		int result;
		if ((uint)(kind - LayoutElementKinds.Paragraph) > 1u)
		{
			if (kind != LayoutElementKinds.Cell)
			{
				if (kind != LayoutElementKinds.HeaderFooter)
				{
					result = DocumentPosition.End.GetLevel();
				}
				else
				{
					result = 0;
				}
			}
			else
			{
				result = 0;
			}
		}
		else
		{
			// For example, a container value of 0 gives level 1.
			result = item.egys().cpmm() + 1;
		}
		return result;
	}

	private static int ComputeIndex(CellItem item)
	{
		LayoutElementKinds kind = item.NodeKind();
		int result;
		if (kind != LayoutElementKinds.Column)
		{
			if (kind == LayoutElementKinds.Cell)
			{
				int count = 0;
				// Counts the cell itself plus every cell reached by following the link, so a cell
				// with two further links gets index 3.
				for (CellNode cell = (CellNode)item; cell != null; cell = cell.ditj())
				{
					count++;
				}
				result = count;
			}
			else
			{
				result = DocumentPosition.End.GetIndex();
			}
		}
		else
		{
			int count = 1;
			// Starts at 1 and walks from the container's first column up to this item, so the
			// third column gets 3. The item has to be reachable from the first column.
			for (LayoutColumn column = item.egys().cpmb(); column != item; column = (LayoutColumn)column.egyh())
			{
				count++;
			}
			result = count;
		}
		return result;
	}
}
