/// <summary>
/// Keeps a list of cells in which adding a cell that is already present marks it for removal
/// instead of adding it again. Marked slots stay in place until Compact closes them up in order.
/// For example, adding A, B, A and then compacting leaves [B].
/// </summary>
internal sealed class PendingRemovalList : ListBase
{
	private BitArrayBase removed;

	public override Cell2 Compact(bool trim)
	{
		if (removed != null)
		{
			int i = 0;
			for (int j = 0; j < count; j++)
			{
				if (!removed[j])
				{
					if (i < j)
					{
						items[i] = items[j];
					}
					i++;
				}
			}
			count = i;
			removed = null;
		}
		return base.Compact(trim);
	}

	public override Cell2 AddOrMark(Cell2 cell, EvalContext context, bool flag)
	{
		cell = cell.Resolve(context);
		int index = IndexOf(cell);
		if (index > -1)
		{
			if (removed == null)
			{
				removed = BitArrayBase.Create(items.Length);
			}
			removed[index] = true;
			return null;
		}
		if (count == items.Length)
		{
			// Doubles the capacity, capped at maxCount when maxCount is non-negative.
			Cell2[] grown = new Cell2[(maxCount >= 0) ? System.Math.Min(count << 1, maxCount) : (count << 1)];
			System.Array.Copy(items, 0, grown, 0, count);
			items = grown;
			if (removed != null)
			{
				removed = removed.Resize(grown.Length);
			}
		}
		items[count++] = cell;
		return null;
	}
}
