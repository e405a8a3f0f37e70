using System;
using System.Collections;
using Aspose.Cells.GridDesktop;

/// <summary>
/// Keeps the outline groups of one axis of a worksheet; positions are zero-based line indexes and
/// Start and End are both inclusive.
/// </summary>
internal sealed class OutlineRangeList
{
	public OutlineRangeList(Worksheet worksheet)
	{
		this.Worksheet = worksheet;
		this.ranges = new ArrayList();
	}

	public ArrayList GetRanges()
	{
		return this.ranges;
	}

	public OutlineRange this[int index]
	{
		get
		{
			if (index >= 0 && index < this.ranges.Count)
			{
				return (OutlineRange)this.ranges[index];
			}
			return null;
		}
	}

	internal int GetMaxLevel()
	{
		return this.ComputeMaxLevel();
	}

	/// <summary>
	/// True when no collapsed group covers the position, so a line at that position is not hidden
	/// by any group.
	/// </summary>
	internal bool IsRangeClear(int position)
	{
		int i = 0;
		while (i < this.ranges.Count)
		{
			OutlineRange range = this[i];
			if (range.Start <= position && range.End >= position && range.Collapsed)
			{
				return false;
			}
			i++;
		}
		return true;
	}

	internal void ClearFlagAt(int position)
	{
		int i = 0;
		while (i < this.ranges.Count)
		{
			OutlineRange range = this[i];
			if (range.Start <= position && range.End >= position)
			{
				if (range.Collapsed)
				{
					range.Collapsed = false;
				}
			}
			i++;
		}
	}

	/// <summary>
	/// Every group ending at or after index gets the same end position, so a caller is expected to
	/// walk indexes upward and let later calls overwrite earlier ones.
	/// </summary>
	internal void UpdateRangeLevels(int index, int position, int size)
	{
		for (int i = 0; i < this.ranges.Count; i++)
		{
			OutlineRange range = this[i];
			if (range.Start == index)
			{
				range.StartPosition = position;
			}
			if (range.End >= index)
			{
				range.EndPosition = position + size;
			}
		}
	}

	/// <summary>
	/// Recomputes each group's pixel positions and whether its start and end markers are drawn,
	/// against the frozen part and the visible window. A group under any collapsed ancestor is
	/// marked fully hidden first; the clipping below may still move its positions.
	/// </summary>
	internal void ApplyGroupState(bool hasFrozen, int frozenFirst, int frozenLast, int frozenStartPosition, int frozenEndPosition, int firstVisible, int lastVisible, int firstVisiblePosition, int lastVisiblePosition)
	{
		if (hasFrozen)
		{
			for (int i = 0; i < this.ranges.Count; i++)
			{
				OutlineRange range = this[i];
				range.StartVisible = true;
				range.EndVisible = true;
				bool flag = false;
				for (OutlineRange parent = this.FindParent(range); parent != null; parent = this.FindParent(parent))
				{
					if (parent.Collapsed)
					{
						flag = true;
						break;
					}
				}
				if (flag)
				{
					range.EndVisible = false;
					range.StartVisible = false;
				}
				// Groups starting inside the frozen part keep their start; only an end that falls
				// in the scrolled-away gap is pinned to the frozen edge.
				if (range.Start <= frozenLast)
				{
					if (range.End > frozenLast && range.End < firstVisible)
					{
						range.EndPosition = frozenEndPosition;
						range.EndVisible = false;
					}
				}
				else if (range.Start < firstVisible)
				{
					if (range.End < firstVisible)
					{
						range.StartPosition = 0;
						range.StartVisible = false;
						range.EndPosition = 0;
						range.EndVisible = false;
					}
					else
					{
						range.StartPosition = firstVisiblePosition;
						range.StartVisible = false;
					}
				}
				if (range.End > lastVisible)
				{
					range.EndPosition = lastVisiblePosition;
					range.EndVisible = false;
				}
				if (range.Start > lastVisible)
				{
					range.StartPosition = 0;
					range.StartVisible = false;
					range.EndPosition = 0;
					range.EndVisible = false;
				}
			}
		}
		else
		{
			for (int j = 0; j < this.ranges.Count; j++)
			{
				OutlineRange range = this[j];
				range.StartVisible = true;
				range.EndVisible = true;
				bool flag2 = false;
				for (OutlineRange parent = this.FindParent(range); parent != null; parent = this.FindParent(parent))
				{
					if (parent.Collapsed)
					{
						flag2 = true;
						break;
					}
				}
				if (flag2)
				{
					range.EndVisible = false;
					range.StartVisible = false;
				}
				if (range.Start < firstVisible)
				{
					range.StartPosition = firstVisiblePosition;
					range.StartVisible = false;
				}
				if (range.End > lastVisible)
				{
					range.EndPosition = lastVisiblePosition;
					range.EndVisible = false;
				}
				// Groups lying wholly before or after the window are zeroed and hidden, which
				// overrides the single-edge clipping above.
				if (range.End < firstVisible)
				{
					range.StartPosition = 0;
					range.StartVisible = false;
					range.EndPosition = 0;
					range.EndVisible = false;
				}
				if (range.Start > lastVisible)
				{
					range.StartPosition = 0;
					range.StartVisible = false;
					range.EndPosition = 0;
					range.EndVisible = false;
				}
			}
		}
	}

	private void SortRanges()
	{
		this.ranges.Sort(new RankComparer());
	}

	private int ComputeMaxLevel()
	{
		int num = -1;
		for (int i = 0; i < this.ranges.Count; i++)
		{
			OutlineRange range = this[i];
			if (range.Level > num)
			{
				num = range.Level;
			}
		}
		return num;
	}

	private ArrayList GetRangesAtLevel(int level)
	{
		ArrayList arrayList = new ArrayList();
		for (int i = 0; i < this.ranges.Count; i++)
		{
			OutlineRange range = this[i];
			if (range.Level == level)
			{
				arrayList.Add(range);
			}
		}
		return arrayList;
	}

	/// <summary>
	/// The parent is the first group one level up that spans the child; level 0 has no parent
	/// because no group has level -1.
	/// </summary>
	private OutlineRange FindParent(OutlineRange child)
	{
		ArrayList arrayList = this.GetRangesAtLevel(child.Level - 1);
		for (int i = 0; i < arrayList.Count; i++)
		{
			OutlineRange range = (OutlineRange)arrayList[i];
			if (range.Start <= child.Start && range.End >= child.End && range != child)
			{
				return range;
			}
		}
		return null;
	}

	/// <summary>
	/// Pushes the target and every group nested inside it one level deeper, recursively, so nesting
	/// stays one level per depth.
	/// </summary>
	private void IncreaseLevel(OutlineRange target)
	{
		ArrayList arrayList = this.GetRangesAtLevel(target.Level + 1);
		target.Level++;
		for (int i = 0; i < arrayList.Count; i++)
		{
			OutlineRange range = (OutlineRange)arrayList[i];
			if (range.Start >= target.Start && range.End <= target.End)
			{
				this.IncreaseLevel(range);
			}
		}
	}

	/// <summary>
	/// Within each level, overlapping or touching groups are folded into the earlier one and the
	/// later one is dropped; for example 2-5 and 4-8 at level 1 become 2-8.
	/// </summary>
	private void MergeOverlapping()
	{
		int num = this.ComputeMaxLevel();
		int level = 0;
		while (level <= num)
		{
			ArrayList arrayList = this.GetRangesAtLevel(level);
			bool[] merged = new bool[arrayList.Count];
			int i = 0;
			while (i < arrayList.Count - 1)
			{
				int j = 1;
				while (j < arrayList.Count)
				{
					if (!merged[i] && !merged[j] && i != j)
					{
						OutlineRange first = (OutlineRange)arrayList[i];
						OutlineRange second = (OutlineRange)arrayList[j];
						if (first.Start <= second.End && second.Start <= first.End)
						{
							if (first.Start > second.Start)
							{
								first.Start = second.Start;
							}
							if (first.End < second.End)
							{
								first.End = second.End;
							}
							merged[j] = true;
						}
					}
					j++;
				}
				i++;
			}
			for (int k = arrayList.Count - 1; k >= 0; k--)
			{
				if (merged[k])
				{
					this.ranges.Remove(arrayList[k]);
				}
			}
			level++;
		}
	}

	public void AddRange(int start, int end, int level, bool collapsed)
	{
		OutlineRange range = new OutlineRange(start, end, level, collapsed);
		this.ranges.Add(range);
	}

	/// <summary>
	/// Adds a group and fixes levels so that each group sits one level below the smallest group
	/// enclosing it. Levels are walked from the deepest upward, and the walk stops once the new
	/// group is placed inside or beside an existing one. Afterwards overlaps are merged and the
	/// list is re-sorted, so indexes into the list change.
	/// </summary>
	public void InsertWithLevel(int start, int end, bool collapsed)
	{
		int level = this.ComputeMaxLevel();
		if (level < 0)
		{
			OutlineRange range = new OutlineRange(start, end, 0, collapsed);
			this.ranges.Add(range);
			return;
		}
		bool searching = true;
		while (level >= 0 & searching)
		{
			ArrayList levelRanges = this.GetRangesAtLevel(level);
			for (int i = 0; i < levelRanges.Count; i++)
			{
				OutlineRange current = (OutlineRange)levelRanges[i];
				OutlineRange parent = this.FindParent(current);
				// The new group encloses the current one: insert it at the current level and push
				// the current group and its children one level down.
				if (current.Start >= start && current.End <= end)
				{
					if (parent != null)
					{
						if (parent.Start == start && parent.End == end)
						{
							OutlineRange sameAsParent = new OutlineRange(start, end, current.Level, collapsed);
							this.ranges.Add(sameAsParent);
							this.IncreaseLevel(current);
							searching = false;
							break;
						}
						if (parent.Start <= start && parent.End >= end)
						{
							OutlineRange insideParent = new OutlineRange(start, end, current.Level, collapsed);
							this.ranges.Add(insideParent);
							this.IncreaseLevel(current);
							continue;
						}
						current.Level++;
						continue;
					}
					OutlineRange enclosing = new OutlineRange(start, end, current.Level, collapsed);
					this.ranges.Add(enclosing);
					this.IncreaseLevel(current);
					continue;
				}
				if (current.Start <= start && current.End >= end)
				{
					OutlineRange nested = new OutlineRange(start, end, current.Level + 1, collapsed);
					this.ranges.Add(nested);
					searching = false;
					break;
				}
				// A gap of at least one line lies between the new group and the current one; a
				// top-level sibling is only added when this is the last group at the level.
				if (current.Start > end + 1)
				{
					if (parent != null || i != levelRanges.Count - 1)
					{
						continue;
					}
					OutlineRange sibling = new OutlineRange(start, end, current.Level, collapsed);
					this.ranges.Add(sibling);
					searching = false;
					break;
				}
				// A partial overlap from the left: the overlapped part becomes a deeper group, and
				// the current group is stretched to the new start, clamped to its parent.
				if (current.Start > start && current.Start <= end && current.End >= end)
				{
					OutlineRange overlap = new OutlineRange(current.Start, end, current.Level + 1, collapsed);
					this.ranges.Add(overlap);
					if (parent != null)
					{
						current.Start = ((start > parent.Start) ? start : parent.Start);
					}
					else
					{
						current.Start = start;
					}
				}
				else if (current.Start == end + 1)
				{
					if (parent != null)
					{
						current.Start = ((start > parent.Start) ? start : parent.Start);
					}
					else
					{
						current.Start = start;
					}
				}
				else
				{
					if (current.End < start - 1)
					{
						if (parent != null || i != levelRanges.Count - 1)
						{
							continue;
						}
						OutlineRange following = new OutlineRange(start, end, current.Level, collapsed);
						this.ranges.Add(following);
						searching = false;
						break;
					}
					if (current.End < end && current.Start < start && current.End >= start)
					{
						OutlineRange overlap = new OutlineRange(start, current.End, current.Level + 1, collapsed);
						this.ranges.Add(overlap);
						if (parent != null)
						{
							current.End = ((end <= parent.End) ? end : parent.End);
						}
						else
						{
							current.End = end;
						}
					}
					else if (current.End == start - 1)
					{
						if (parent != null)
						{
							current.End = ((end <= parent.End) ? end : parent.End);
						}
						else
						{
							current.End = end;
						}
					}
				}
			}
			level--;
		}
		this.MergeOverlapping();
		this.SortRanges();
	}

	/// <summary>
	/// Removes the lines start..end from every group, splitting groups that straddle the range,
	/// then rebuilds levels from the surviving pieces; collapsed state is kept per piece.
	/// </summary>
	public void ExcludeRange(int start, int end)
	{
		ArrayList exclusions = new ArrayList();
		exclusions.Add(new OutlineRange(start, end, 0, false));
		ArrayList result = new ArrayList();
		for (int i = 0; i < this.ranges.Count; i++)
		{
			OutlineRange range = this[i];
			this.SubtractRange(range, result, exclusions);
		}
		this.ranges.RemoveRange(0, this.ranges.Count);
		for (int j = 0; j < result.Count; j++)
		{
			OutlineRange range = (OutlineRange)result[j];
			this.InsertWithLevel(range.Start, range.End, range.Collapsed);
		}
	}

	/// <summary>
	/// Subtracts the pending exclusions from one group and adds the leftover pieces to result. The
	/// exclusion list is narrowed as it goes, so the order groups are passed in affects the
	/// outcome.
	/// </summary>
	private void SubtractRange(OutlineRange range, ArrayList result, ArrayList exclusions)
	{
		if (exclusions.Count == 0)
		{
			result.Add(range.Clone());
			return;
		}
		bool flag = false;
		for (int i = exclusions.Count - 1; i >= 0; i--)
		{
			OutlineRange exclusion = (OutlineRange)exclusions[i];
			int start = exclusion.Start;
			int end = exclusion.End;
			if (range.Start > start && range.End < end)
			{
				OutlineRange before = new OutlineRange(start, range.Start - 1, 0, false);
				OutlineRange after = new OutlineRange(range.End + 1, end, 0, false);
				exclusions.Remove(exclusion);
				exclusions.Add(before);
				exclusions.Add(after);
				flag = false;
			}
			else if (range.Start > end || range.End < start)
			{
				flag = true;
			}
			else if (range.Start >= start && range.Start <= end && range.End > end)
			{
				exclusion.End = range.Start - 1;
				OutlineRange tail = range.Clone();
				tail.Start = end + 1;
				result.Add(tail);
				flag = false;
			}
			else if (range.Start < start && range.End >= start && range.End <= end)
			{
				exclusion.Start = range.End + 1;
				OutlineRange head = range.Clone();
				head.End = start - 1;
				result.Add(head);
				flag = false;
			}
			else if (range.Start <= start && range.End >= end)
			{
				flag = false;
				exclusions.Remove(exclusion);
				if (range.Start != start || range.End != end)
				{
					if (range.Start != start)
					{
						OutlineRange head = range.Clone();
						head.End = start - 1;
						result.Add(head);
					}
					if (range.End != end)
					{
						OutlineRange tail = range.Clone();
						tail.Start = end + 1;
						result.Add(tail);
					}
				}
			}
		}
		if (flag)
		{
			result.Add(range.Clone());
		}
	}

	/// <summary>
	/// Makes room for a line inserted at position: later groups move down by one and a group
	/// containing the position grows by one.
	/// </summary>
	public void ShiftRangesRight(int position)
	{
		for (int i = 0; i < this.ranges.Count; i++)
		{
			OutlineRange range = this[i];
			if (position < range.Start)
			{
				range.Start++;
				range.End++;
			}
			else if (range.Start <= position && range.End >= position)
			{
				range.End++;
			}
		}
	}

	/// <summary>
	/// Removes the line at position: a one-line group on it is dropped, later groups move up,
	/// containing groups shrink; levels are then rebuilt from scratch.
	/// </summary>
	public void DeletePosition(int position)
	{
		for (int i = this.ranges.Count - 1; i >= 0; i--)
		{
			OutlineRange range = this[i];
			if (position == range.Start && position == range.End)
			{
				this.ranges.Remove(range);
			}
			else if (position < range.Start)
			{
				range.Start--;
				range.End--;
			}
			else if (range.Start <= position && range.End >= position)
			{
				range.End--;
			}
		}
		ArrayList arrayList = new ArrayList(this.ranges);
		this.ranges.RemoveRange(0, this.ranges.Count);
		for (int j = 0; j < arrayList.Count; j++)
		{
			OutlineRange range = (OutlineRange)arrayList[j];
			this.InsertWithLevel(range.Start, range.End, range.Collapsed);
		}
	}

	/// <summary>
	/// Keeps only the first count lines, clipping groups that cross the end and dropping those
	/// starting after it; zero clears all groups.
	/// </summary>
	public void TruncateAt(int count)
	{
		if (count == 0)
		{
			this.ranges.RemoveRange(0, this.ranges.Count);
			return;
		}
		int last = count - 1;
		for (int i = this.ranges.Count - 1; i >= 0; i--)
		{
			OutlineRange range = this[i];
			if (range.Start <= last)
			{
				if (range.End >= last)
				{
					range.End = last;
				}
			}
			else
			{
				this.ranges.Remove(range);
			}
		}
		ArrayList arrayList = new ArrayList(this.ranges);
		this.ranges.RemoveRange(0, this.ranges.Count);
		for (int j = 0; j < arrayList.Count; j++)
		{
			OutlineRange range = (OutlineRange)arrayList[j];
			this.InsertWithLevel(range.Start, range.End, range.Collapsed);
		}
	}

	private ArrayList ranges;

	internal Worksheet Worksheet;
}
