/*
 * Keeps rectangles in parallel arrays, with x running from StartX to EndX and a top-to-bottom y
 * range packed into PackedY, and joins entries that line up edge to edge. A new rectangle waits in
 * the spare slot at Count, and any pieces it splits into follow it up to a limit. ClipAgainst cuts
 * each overlap that base.FindIndex reports, and MergeWithNeighbour joins touching entries.
 * TryMergeRuns replays the stored entries through the same steps. Checked blocks turn index or
 * size overflow into OverflowException.
 */
using System;

internal class SequenceMatcher : MatcherBase
{
	/// <summary>
	/// An empty list just stores the rectangle at slot 0. Otherwise, a base result r below zero is
	/// read as an overlap with entry -r-1, and r of zero or more goes straight to merging. If a
	/// merge happens, its final index k comes back as -k-1; otherwise the base index is returned.
	/// </summary>
	protected override int FindIndex(int startX, int endX, int packedY)
	{
		checked
		{
			int result;
			if (this.Count < 1)
			{
				this.SetEntry(startX, endX, packedY);
				this.Count = 1;
				result = 0;
			}
			else
			{
				int index = base.FindIndex(startX, endX, packedY);
				if (index > -1)
				{
					int merged = this.MergeRepeatedly(index, this.Count);
					if (merged >= 0)
					{
						index = -merged - 1;
					}
					result = index;
				}
				else
				{
					// The new rectangle goes into the spare slot at Count, growing the arrays
					// first when they are full. Slots from Count up to limit hold the pending
					// pieces.
					if (this.Count == this.StartX.Length)
					{
						this.Grow();
					}
					this.WriteEntry(this.Count, startX, endX, packedY);
					int limit = this.Count + 1;
					int notFound = -index - 1;
					for (;;)
					{
						// Each pass clips the piece at Count against the overlapped entry. A limit
						// at or below Count means no pieces are left, and the first overlapped
						// index is returned.
						limit = this.ClipAgainst(-index - 1, limit);
						if (limit <= this.Count)
						{
							break;
						}
						for (;;)
						{
							// The piece at Count is looked up again. A further overlap sends it
							// back to clipping; otherwise it is merged, and the search ends when
							// no pieces remain. If pieces remain, limit moves by however much
							// Count changed.
							index = base.FindIndex(this.StartX[this.Count], this.EndX[this.Count], this.PackedY[this.Count]);
							if (index < 0)
							{
								break;
							}
							if (limit <= this.Count)
							{
								int merged = this.MergeRepeatedly(index, limit);
								if (merged >= 0)
								{
									return -merged - 1;
								}
								return merged;
							}
							int before = this.Count;
							this.MergeRepeatedly(index, limit);
							limit += this.Count - before;
						}
					}
					result = notFound;
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Replays entries 1 up to the old Count through the same lookup, clip and merge steps,
	/// starting from a list of one. Fewer than two entries return false. Otherwise the result is
	/// true if any clip or merge happened, and also whenever clipping leaves nothing pending.
	/// </summary>
	internal override bool TryMergeRuns()
	{
		checked
		{
			bool result;
			if (this.Count < 2)
			{
				result = false;
			}
			else
			{
				int limit = this.Count;
				this.Count = 1;
				bool changed = false;
				while (this.Count <= limit)
				{
					int index = base.FindIndex(this.StartX[this.Count], this.EndX[this.Count], this.PackedY[this.Count]);
					if (index < 0)
					{
						limit = this.ClipAgainst(-index - 1, limit);
						if (limit <= this.Count)
						{
							result = true;
							return result;
						}
						changed = true;
					}
					else
					{
						int before = this.Count;
						if (this.MergeRepeatedly(index, limit) > -1)
						{
							changed = true;
						}
						limit += this.Count - before;
						if (limit <= this.Count)
						{
							break;
						}
					}
				}
				result = changed;
			}
			return result;
		}
	}

	protected override bool SupportsDuplicates
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// Cuts the overlap between the pending rectangle cur, in slot Count, and the existing entry
	/// other out of one of them, and returns the new pending limit. The cases split on where
	/// other's four edges fall relative to cur's. Cur may be shortened, dropped, or split in two
	/// with the second piece in a slot opened after Count. Other may be shortened and re-merged, or
	/// removed.
	/// </summary>
	private int ClipAgainst(int otherIndex, int limit)
	{
		int curStart = this.StartX[this.Count];
		int curEnd = this.EndX[this.Count];
		int curPacked = this.PackedY[this.Count];
		int curBottom = RectangleSet.LowPart(curPacked);
		int curTop = RectangleSet.HighPart(curPacked);
		int otherStart = this.StartX[otherIndex];
		int otherEnd = this.EndX[otherIndex];
		int otherPacked = this.PackedY[otherIndex];
		int otherBottom = RectangleSet.LowPart(otherPacked);
		int otherTop = RectangleSet.HighPart(otherPacked);
		int result;
		checked
		{
			if (otherStart > curStart)
			{
				if (otherTop > curTop)
				{
					if (otherBottom > curBottom)
					{
						if (otherEnd <= curEnd)
						{
							// Count is raised by one around RemoveAt and SetEntryFull and then
							// restored. Here other is replaced by its part below cur: x
							// otherStart..otherEnd, y curBottom+1..otherBottom.
							this.Count++;
							this.RemoveAt(otherIndex);
							this.SetEntryFull(this.Count, otherStart, curBottom + 1, otherEnd, otherBottom);
							this.Count--;
							result = limit;
						}
						else
						{
							// Cur keeps only its columns left of other. The rest of cur above
							// other's top, x otherStart..curEnd, goes into a newly opened slot, so
							// limit grows by one.
							this.EndX[this.Count] = otherStart - 1;
							this.OpenGap(limit, 1);
							this.SetEntryFull(this.Count + 1, otherStart, curTop, curEnd, otherTop - 1);
							result = limit + 1;
						}
					}
					else if (otherEnd <= curEnd)
					{
						limit--;
						this.RemoveEntry(otherIndex, limit);
						result = limit;
					}
					else
					{
						this.Count++;
						this.RemoveAt(otherIndex);
						this.SetEntryFull(this.Count, curEnd + 1, otherTop, otherEnd, otherBottom);
						this.Count--;
						result = limit;
					}
				}
				else if (otherBottom <= curBottom)
				{
					if (otherTop == curTop)
					{
						if (otherEnd <= curEnd)
						{
							limit--;
							this.RemoveEntry(otherIndex, limit);
							result = limit;
						}
						else
						{
							this.Count++;
							this.RemoveAt(otherIndex);
							this.SetEntryFull(this.Count, curEnd + 1, otherTop, otherEnd, otherBottom);
							this.Count--;
							result = limit;
						}
					}
					else if (otherEnd <= curEnd)
					{
						// Other is cut to the rows above cur's top. Its shape changed, so it is
						// merged again and limit follows the change in Count.
						this.PackedY[otherIndex] = RectangleSet.PackRange(otherTop, curTop - 1);
						result = this.MergeAndShift(otherIndex, limit);
					}
					else if (otherBottom == curBottom)
					{
						this.EndX[this.Count] = otherStart - 1;
						result = limit;
					}
					else
					{
						this.EndX[this.Count] = otherStart - 1;
						this.OpenGap(limit, 1);
						this.SetEntryFull(this.Count + 1, otherStart, otherBottom + 1, curEnd, curBottom);
						result = limit + 1;
					}
				}
				else if (otherEnd < curEnd)
				{
					// Other spans cur's full height inside cur's x range, so cur splits around it.
					// For example, cur x 0..9 against other x 3..5 leaves 0..2 at Count and 6..9
					// in the opened slot.
					this.OpenGap(limit, 1);
					this.SetEntryFull(this.Count, curStart, curTop, otherStart - 1, curBottom);
					this.SetEntryFull(this.Count + 1, otherEnd + 1, curTop, curEnd, curBottom);
					result = limit + 1;
				}
				else
				{
					this.EndX[this.Count] = otherStart - 1;
					result = limit;
				}
			}
			else if (otherTop > curTop)
			{
				if (otherBottom > curBottom)
				{
					if (otherEnd <= curEnd)
					{
						if (otherStart == curStart)
						{
							this.Count++;
							this.RemoveAt(otherIndex);
							this.SetEntryFull(this.Count, otherStart, curBottom + 1, otherEnd, otherBottom);
							this.Count--;
							result = limit;
						}
						else if (otherEnd == curEnd)
						{
							this.PackedY[this.Count] = RectangleSet.PackRange(curTop, otherTop - 1);
							result = limit;
						}
						else
						{
							this.PackedY[this.Count] = RectangleSet.PackRange(curTop, otherTop - 1);
							this.EndX[this.Count] = otherEnd;
							this.OpenGap(limit, 1);
							this.SetEntryFull(this.Count + 1, otherEnd + 1, curTop, curEnd, curBottom);
							result = limit + 1;
						}
					}
					else
					{
						this.PackedY[this.Count] = RectangleSet.PackRange(curTop, otherTop - 1);
						result = limit;
					}
				}
				else if (otherEnd <= curEnd)
				{
					if (otherStart == curStart)
					{
						limit--;
						this.RemoveEntry(otherIndex, limit);
						result = limit;
					}
					else
					{
						this.EndX[otherIndex] = curStart - 1;
						result = this.MergeAndShift(otherIndex, limit);
					}
				}
				else if (otherStart == curStart)
				{
					this.Count++;
					this.RemoveAt(otherIndex);
					this.SetEntryFull(this.Count, curEnd + 1, otherTop, otherEnd, otherBottom);
					this.Count--;
					result = limit;
				}
				else if (otherBottom == curBottom)
				{
					this.PackedY[this.Count] = RectangleSet.PackRange(curTop, otherTop - 1);
					result = limit;
				}
				else
				{
					this.OpenGap(limit, 1);
					this.SetEntryFull(this.Count + 1, curEnd + 1, otherTop, otherEnd, otherBottom);
					this.EndX[otherIndex] = curStart - 1;
					result = this.MergeAndShift(otherIndex, limit + 1);
				}
			}
			else if (otherBottom < curBottom)
			{
				if (otherStart == curStart)
				{
					if (otherEnd == curEnd)
					{
						limit--;
						this.RemoveEntry(otherIndex, limit);
						this.PackedY[this.Count] = RectangleSet.PackRange(otherTop, curBottom);
						result = limit;
					}
					else if (otherTop == curTop)
					{
						if (otherEnd < curEnd)
						{
							limit--;
							this.RemoveEntry(otherIndex, limit);
							result = limit;
						}
						else
						{
							this.Count++;
							this.RemoveAt(otherIndex);
							this.SetEntryFull(this.Count, curEnd + 1, otherTop, otherEnd, otherBottom);
							this.Count--;
							result = limit;
						}
					}
					else if (otherEnd < curEnd)
					{
						this.PackedY[otherIndex] = RectangleSet.PackRange(otherTop, curTop - 1);
						result = this.MergeAndShift(otherIndex, limit);
					}
					else
					{
						this.PackedY[this.Count] = RectangleSet.PackRange(otherBottom + 1, curBottom);
						result = limit;
					}
				}
				else if (otherTop == curTop)
				{
					if (otherEnd <= curEnd)
					{
						this.EndX[otherIndex] = curStart - 1;
						result = this.MergeAndShift(otherIndex, limit);
					}
					else
					{
						this.PackedY[this.Count] = RectangleSet.PackRange(otherBottom + 1, curBottom);
						result = limit;
					}
				}
				else if (otherEnd < curEnd)
				{
					this.OpenGap(limit, 1);
					this.EndX[this.Count] = otherEnd;
					this.PackedY[this.Count] = RectangleSet.PackRange(otherBottom + 1, curBottom);
					this.SetEntryFull(this.Count + 1, otherEnd + 1, curTop, curEnd, curBottom);
					result = limit + 1;
				}
				else
				{
					this.PackedY[this.Count] = RectangleSet.PackRange(otherBottom + 1, curBottom);
					result = limit;
				}
			}
			else if (otherEnd < curEnd)
			{
				// Other covers cur's full height from cur's left edge and ends first, so cur now
				// starts just after other.
				this.StartX[this.Count] = otherEnd + 1;
				result = limit;
			}
			else
			{
				// Other covers cur completely, so the piece is dropped by shifting the later
				// pending pieces down one slot and lowering limit by one.
				if (this.Count + 1 < limit)
				{
					int nextIndex = this.Count + 1;
					Array.Copy(this.StartX, nextIndex, this.StartX, this.Count, limit - nextIndex);
					Array.Copy(this.EndX, nextIndex, this.EndX, this.Count, limit - nextIndex);
					Array.Copy(this.PackedY, nextIndex, this.PackedY, this.Count, limit - nextIndex);
				}
				result = limit - 1;
			}
			return result;
		}
	}

	/// <summary>
	/// Returns limit moved by the change in Count that the merge causes.
	/// </summary>
	private int MergeAndShift(int index, int limit)
	{
		int before = this.Count;
		this.MergeRepeatedly(index, limit);
		return checked(limit + (this.Count - before));
	}

	/// <summary>
	/// Moves the pending entries from Count+1 up to limit along by gapSize, leaving slot Count in
	/// place and slots from Count+1 free. For example, Count 4, limit 7 and gap 1 move slots 5 and
	/// 6 to 6 and 7. When capacity is short, new arrays sized at the larger of twice Count and
	/// limit+gapSize are filled around the gap.
	/// </summary>
	private void OpenGap(int limit, int gapSize)
	{
		int firstIndex = this.Count + 1;
		int newLength;
		checked
		{
			if (limit + gapSize <= this.StartX.Length)
			{
				if (limit > firstIndex)
				{
					Array.Copy(this.StartX, firstIndex, this.StartX, firstIndex + gapSize, limit - firstIndex);
					Array.Copy(this.EndX, firstIndex, this.EndX, firstIndex + gapSize, limit - firstIndex);
					Array.Copy(this.PackedY, firstIndex, this.PackedY, firstIndex + gapSize, limit - firstIndex);
				}
				return;
			}
			newLength = Math.Max(this.Count << 1, limit + gapSize);
		}
		int[] array = new int[newLength];
		checked
		{
			Array.Copy(this.StartX, 0, array, 0, firstIndex);
			Array.Copy(this.StartX, firstIndex, array, firstIndex + gapSize, limit - firstIndex);
			this.StartX = array;
			array = new int[array.Length];
			Array.Copy(this.EndX, 0, array, 0, firstIndex);
			Array.Copy(this.EndX, firstIndex, array, firstIndex + gapSize, limit - firstIndex);
			this.EndX = array;
			array = new int[array.Length];
			Array.Copy(this.PackedY, 0, array, 0, firstIndex);
			Array.Copy(this.PackedY, firstIndex, array, firstIndex + gapSize, limit - firstIndex);
			this.PackedY = array;
		}
	}

	/// <summary>
	/// Keeps merging the surviving entry until nothing more joins, and returns its index, or
	/// -index-1 if no merge happened. Limit is re-derived from changes in Count, because
	/// MergeWithNeighbour only lowers its own copy.
	/// </summary>
	private int MergeRepeatedly(int index, int limit)
	{
		int before = this.Count;
		int merged = this.MergeWithNeighbour(index, limit);
		checked
		{
			int result;
			if (merged < 0)
			{
				result = -index - 1;
			}
			else
			{
				int next;
				do
				{
					index = merged;
					limit += this.Count - before;
					before = this.Count;
					next = this.MergeWithNeighbour(index, limit);
					merged = next;
				}
				while (next >= 0);
				result = index;
			}
			return result;
		}
	}

	/// <summary>
	/// Tries four joins in this order: the previous entry with the same columns directly above, an
	/// earlier entry with the same rows ending at start-1, the next entry with the same columns
	/// directly below, then a later entry with the same rows. Returns the index of the entry that
	/// absorbed the other, or -1.
	/// </summary>
	private int MergeWithNeighbour(int index, int limit)
	{
		int start = this.StartX[index];
		int end = this.EndX[index];
		int packed = this.PackedY[index];
		int bottom = RectangleSet.LowPart(packed);
		int top = RectangleSet.HighPart(packed);
		checked
		{
			if (index > 0)
			{
				int i = index - 1;
				int otherEnd = this.EndX[i];
				int otherPacked = this.PackedY[i];
				int otherBottom = RectangleSet.LowPart(otherPacked);
				int otherTop = RectangleSet.HighPart(otherPacked);
				if (this.StartX[i] == start)
				{
					if (otherEnd == end && otherBottom == top - 1)
					{
						// Example: an entry above at y 1..3 and this entry at y 4..6, with equal
						// columns, become one entry at y 1..6, and this one is removed.
						this.PackedY[i] = RectangleSet.PackRange(otherTop, bottom);
						limit--;
						this.RemoveEntry(index, limit);
						return i;
					}
					i--;
				}
				if (i > -1 && start > 0)
				{
					int previousEnd = start - 1;
					while (i > -1)
					{
						otherEnd = this.EndX[i];
						otherPacked = this.PackedY[i];
						otherBottom = RectangleSet.LowPart(otherPacked);
						otherTop = RectangleSet.HighPart(otherPacked);
						if (otherEnd == previousEnd && otherTop == top && otherBottom == bottom)
						{
							this.EndX[i] = end;
							limit--;
							this.RemoveEntry(index, limit);
							return i;
						}
						i--;
					}
				}
			}
			if (index + 1 < this.Count)
			{
				int j = index + 1;
				int nextEnd = this.EndX[j];
				int nextPacked = this.PackedY[j];
				int nextBottom = RectangleSet.LowPart(nextPacked);
				int nextTop = RectangleSet.HighPart(nextPacked);
				if (this.StartX[j] == start)
				{
					if (nextEnd == end && nextTop == bottom + 1)
					{
						this.PackedY[index] = RectangleSet.PackRange(top, nextBottom);
						limit--;
						this.RemoveEntry(j, limit);
						return index;
					}
					j++;
				}
				if (j < this.Count && start < 1048575)
				{
					int followingStart = end + 1;
					// The scan stops at the first entry starting past end+1, so it relies on the
					// entries being ordered by StartX.
					while (j < this.Count)
					{
						int nextStart = this.StartX[j];
						nextEnd = this.EndX[j];
						nextPacked = this.PackedY[j];
						nextBottom = RectangleSet.LowPart(nextPacked);
						nextTop = RectangleSet.HighPart(nextPacked);
						if (nextStart > followingStart)
						{
							break;
						}
						if (nextTop == top && nextBottom == bottom)
						{
							this.EndX[index] = nextEnd;
							limit--;
							this.RemoveEntry(j, limit);
							return index;
						}
						j++;
					}
				}
			}
			return -1;
		}
	}

	protected override bool SupportsMultiple
	{
		get
		{
			return true;
		}
	}
}
