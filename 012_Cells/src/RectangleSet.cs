/*
 * Keeps a list of inclusive rectangles in three parallel int arrays: start X, end X, and one
 * packed int holding start Y in its high 16 bits and end Y in its low 16 bits. Lookups such as
 * IndexOfPoint scan the live slots from the last index down. The subtract, clip, shift and shrink
 * methods edit entries in their slots and cut leftovers into extra pieces. Those pieces are either
 * appended at once with AddRectangle, or staged in slots past Count, counted by a local tail, and
 * made live by FillTo after the loop. The virtual hooks IsReadOnly, CanModifyInPlace, AllowsSplit
 * and ContinueScan choose between these paths; in this class their fixed values select the plain
 * append path.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Text;

/// <summary>
/// Slots 0 to Count-1 hold the live entries. Slots from Count up to the array length are spare, and
/// the editing methods use them as a staging area. Every array is created with at least one slot,
/// so slot 0 always exists.
/// </summary>
internal class RectangleSet : IEnumerable
{
	/// <summary>
	/// Inclusive first X of each entry. Under IsReadOnly the X scans stop at the first StartX past
	/// the query's end, so in that mode they find every overlap only when later entries start no
	/// further left.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected int[] StartX;

	/// <summary>
	/// Inclusive last X of each entry, kept in the same slot as its StartX and PackedY; a
	/// one-column entry has EndX equal to StartX.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected int[] EndX;

	/// <summary>
	/// Start Y shifted into the high 16 bits, end Y in the low 16 bits. For start 3 and end 7 the
	/// slot holds 3 &lt;&lt; 16 | 7 = 196615, and HighPart gives back 3 while LowPart gives back 7.
	/// LowPart keeps only 16 bits, so an end Y round-trips only within 0 to 65535.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected int[] PackedY;

	/// <summary>
	/// Number of live entries. Slots at and past Count may still hold old or staged values; only
	/// FillTo, AppendEntry and the add methods bring them into range.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected int Count;

	/// <summary>
	/// A capacity below 1 is raised to 1, so AppendEntry can write slot 0 of an empty set without
	/// checking the length.
	/// </summary>
	internal RectangleSet(int capacity)
	{
		if (capacity < 1)
		{
			capacity = 1;
		}
		this.StartX = new int[capacity];
		this.EndX = new int[capacity];
		this.PackedY = new int[capacity];
		this.Count = 0;
	}

	/// <summary>
	/// With shareArrays both sets write to the same arrays but keep separate counts. Once either
	/// one grows it gets new arrays, and the two stop seeing each other's writes. Without
	/// shareArrays the copy is sized to Count, or 1 when empty, so its first add doubles it.
	/// </summary>
	internal RectangleSet(RectangleSet source, bool shareArrays)
	{
		this.Count = source.Count;
		if (shareArrays)
		{
			this.StartX = source.StartX;
			this.EndX = source.EndX;
			this.PackedY = source.PackedY;
			return;
		}
		this.StartX = new int[Math.Max(this.Count, 1)];
		this.EndX = new int[Math.Max(this.Count, 1)];
		this.PackedY = new int[Math.Max(this.Count, 1)];
		// Only the Count live entries are copied; staged values past Count in the source are left
		// behind.
		Array.Copy(source.StartX, 0, this.StartX, 0, this.Count);
		Array.Copy(source.EndX, 0, this.EndX, 0, this.Count);
		Array.Copy(source.PackedY, 0, this.PackedY, 0, this.Count);
	}

	/// <summary>
	/// Returns the highest index whose inclusive rectangle contains (x, y), because the scan runs
	/// from the last entry down, or -1. An entry X 2..4, Y 5..5 matches (3, 5) but not (3, 6).
	/// </summary>
	public virtual int IndexOfPoint(int x, int y)
	{
		if (this.Count < 1)
		{
			return -1;
		}
		for (int i = this.Count - 1; i > -1; i--)
		{
			int packed;
			if (this.StartX[i] <= x && this.EndX[i] >= x && HighPart(packed = this.PackedY[i]) <= y && LowPart(packed) >= y)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Reads bhlw and bhlx as start and end X and bhly and bhlz as start and end Y, the order
	/// IndexOfExact takes.
	/// </summary>
	public int IndexOfRect(CellRange6 range)
	{
		if (this.Count < 1)
		{
			return -1;
		}
		return this.IndexOfExact(range.bhlw, range.bhly, range.bhlx, range.bhlz);
	}

	/// <summary>
	/// Finds the highest index whose four bounds all equal the arguments. A miss returns -Count-1,
	/// so with four entries the result is -5 and with none it is -1; callers should test for any
	/// negative value, not for -1.
	/// </summary>
	public virtual int IndexOfExact(int startX, int startY, int endX, int endY)
	{
		if (this.Count < 1)
		{
			return -1;
		}
		for (int i = this.Count - 1; i > -1; i--)
		{
			if (this.StartX[i] == startX && this.EndX[i] == endX)
			{
				int packed = this.PackedY[i];
				if (HighPart(packed) == startY && LowPart(packed) == endY)
				{
					return i;
				}
			}
		}
		return -this.Count - 1;
	}

	/// <summary>
	/// Matches on the start corner only, StartX and start Y, and ignores both end bounds; a miss
	/// returns -Count-1 as in IndexOfExact.
	/// </summary>
	public virtual int IndexOfStartPoint(int startX, int startY)
	{
		if (this.Count < 1)
		{
			return -1;
		}
		for (int i = this.Count - 1; i > -1; i--)
		{
			if (this.StartX[i] == startX && HighPart(this.PackedY[i]) == startY)
			{
				return i;
			}
		}
		return -this.Count - 1;
	}

	/// <summary>
	/// Decides whether the subtract and point-removal loops keep scanning after a hit. In this
	/// class it is true. When it is false, RemovePoint stops at its first hit and SubtractRect
	/// shrinks its query by the part an entry covered, ending once nothing is left.
	/// </summary>
	public virtual bool ContinueScan()
	{
		return true;
	}

	/// <summary>
	/// False in this class. When true, the X scans stop at the first entry starting past the query,
	/// and in most branches new pieces are staged past Count instead of appended, so the running
	/// loop never sees them until FillTo makes them live.
	/// </summary>
	public virtual bool IsReadOnly()
	{
		return false;
	}

	/// <summary>
	/// False in this class. When true, the editing methods mostly pull an edited entry out with
	/// RemoveAt and write it into the slot freed just past the live entries, beside the staged
	/// pieces, so the loop does not revisit it and FillTo makes it live at the end.
	/// </summary>
	protected virtual bool CanModifyInPlace()
	{
		return false;
	}

	/// <summary>
	/// True in this class. When false, the subtract, move and shrink paths skip entries that only
	/// partly overlap the query instead of cutting them into pieces.
	/// </summary>
	protected virtual bool AllowsSplit()
	{
		return true;
	}

	/// <summary>
	/// Removes every entry equal to range, not just the first, and returns the lowest removed index
	/// because the scan runs downward, or -1 when nothing matched. RemoveAt shifts only higher
	/// slots, so walking down keeps the unvisited indices valid.
	/// </summary>
	public virtual int RemoveExact(CellRange6 range)
	{
		if (this.Count < 1)
		{
			return -1;
		}
		int result = -1;
		for (int i = this.Count - 1; i > -1; i--)
		{
			if (this.StartX[i] == range.bhlw && this.EndX[i] == range.bhlx)
			{
				int packed = this.PackedY[i];
				if (HighPart(packed) == range.bhly && LowPart(packed) == range.bhlz)
				{
					this.RemoveAt(i);
					result = i;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Returns the smallest start X and Y and the largest end X and Y over the live entries as one
	/// range, or CellRange6.bhlv when empty. Entries X 1..3, Y 4..6 and X 2..8, Y 0..5 give X 1..8,
	/// Y 0..6.
	/// </summary>
	internal virtual CellRange6 GetBounds()
	{
		if (this.Count < 1)
		{
			return CellRange6.bhlv;
		}
		int packed = this.PackedY[0];
		if (this.Count == 1)
		{
			return CellRange6.bhma(this.StartX[0], HighPart(packed), this.EndX[0], LowPart(packed));
		}
		int minStartX = this.StartX[0];
		int maxEndX = this.EndX[0];
		int minStartY = HighPart(packed);
		int maxEndY = LowPart(packed);
		// Slot 0 seeded the four extremes, so the loop only needs slots Count-1 down to 1.
		for (int i = this.Count - 1; i > 0; i--)
		{
			int value = this.StartX[i];
			if (value < minStartX)
			{
				minStartX = value;
			}
			value = this.EndX[i];
			if (value > maxEndX)
			{
				maxEndX = value;
			}
			packed = this.PackedY[i];
			value = HighPart(packed);
			if (value < minStartY)
			{
				minStartY = value;
			}
			value = LowPart(packed);
			if (value > maxEndY)
			{
				maxEndY = value;
			}
		}
		return CellRange6.bhma(minStartX, minStartY, maxEndX, maxEndY);
	}

	/// <summary>
	/// False in this class.
	/// </summary>
	internal virtual bool IsNormalized()
	{
		return false;
	}

	/// <summary>
	/// Writes one entry at slot Count and returns that index. The empty case skips the length check
	/// because slot 0 always exists; otherwise Grow doubles the arrays when they are full. FillTo
	/// relies on this writing exactly at Count, so a value already sitting in that slot is kept.
	/// </summary>
	protected virtual int AppendEntry(int startX, int endX, int packedY)
	{
		if (this.Count < 1)
		{
			this.StartX[0] = startX;
			this.EndX[0] = endX;
			this.PackedY[0] = packedY;
			this.Count = 1;
			return 0;
		}
		if (this.Count == this.StartX.Length)
		{
			this.Grow();
		}
		this.StartX[this.Count] = startX;
		this.EndX[this.Count] = endX;
		this.PackedY[this.Count] = packedY;
		return this.Count++;
	}

	/// <summary>
	/// Doubles the arrays to twice Count. It is only called when Count equals the length, which is
	/// at least 1, so the new size is at least 2. Only the first Count slots are copied, so values
	/// staged past Count would not survive it; the staging paths use EnsureRoom instead.
	/// </summary>
	protected void Grow()
	{
		int capacity = this.Count << 1;
		int[] array = new int[capacity];
		Array.Copy(this.StartX, 0, array, 0, this.Count);
		this.StartX = array;
		array = new int[capacity];
		Array.Copy(this.EndX, 0, array, 0, this.Count);
		this.EndX = array;
		array = new int[capacity];
		Array.Copy(this.PackedY, 0, array, 0, this.Count);
		this.PackedY = array;
	}

	/// <summary>
	/// Copies one entry across sets slot to slot, with no length check and no change to Count;
	/// targetIndex must already exist and the caller keeps Count right.
	/// </summary>
	internal void CopyEntry(RectangleSet source, int sourceIndex, int targetIndex)
	{
		this.StartX[targetIndex] = source.StartX[sourceIndex];
		this.EndX[targetIndex] = source.EndX[sourceIndex];
		this.PackedY[targetIndex] = source.PackedY[sourceIndex];
	}

	/// <summary>
	/// Compares range with the entry at index, packing its Y bounds with PackRange and comparing
	/// the whole int, so the Y bounds must pack exactly as they were stored.
	/// </summary>
	internal bool MatchesAt(int index, CellRange6 range)
	{
		if (range.bhlw == this.StartX[index] && range.bhlx == this.EndX[index])
		{
			return PackRange(range.bhly, range.bhlz) == this.PackedY[index];
		}
		return false;
	}

	/// <summary>
	/// True when range and the entry at index share at least one cell; range need not lie inside
	/// the entry. Entry X 0..4, Y 0..4 and range X 4..9, Y 3..3 share cell (4, 3) and give true.
	/// </summary>
	internal bool CoversAt(int index, CellRange6 range)
	{
		if (range.bhlx < this.StartX[index] || range.bhlw > this.EndX[index])
		{
			return false;
		}
		int packed = this.PackedY[index];
		if (range.bhlz >= HighPart(packed))
		{
			return range.bhly <= LowPart(packed);
		}
		return false;
	}

	/// <summary>
	/// Appends range as a new entry and returns its slot index; no search is made, so duplicates
	/// are allowed.
	/// </summary>
	public int IndexOfSpan(CellRange6 range)
	{
		return this.AppendEntry(range.bhlw, range.bhlx, PackRange(range.bhly, range.bhlz));
	}

	/// <summary>
	/// Appends the given bounds as a new entry and returns its slot index, as IndexOfSpan does.
	/// </summary>
	public int IndexOfPacked(int startX, int startY, int endX, int endY)
	{
		return this.AppendEntry(startX, endX, PackRange(startY, endY));
	}

	/// <summary>
	/// Appends every entry of other in order after a single EnsureCapacity call, so the loop never
	/// has to grow the arrays.
	/// </summary>
	public void AddAll(RectangleSet other)
	{
		this.EnsureCapacity(this.Count + other.Count);
		for (int i = 0; i < other.Count; i++)
		{
			this.AppendEntry(other.StartX[i], other.EndX[i], other.PackedY[i]);
		}
	}

	/// <summary>
	/// Appends entries from through to-1 of other, a half-open range; when to is not above from
	/// nothing is added.
	/// </summary>
	public void AddRange(RectangleSet other, int from, int to)
	{
		this.EnsureCapacity(this.Count + to - from);
		while (from < to)
		{
			this.AppendEntry(other.StartX[from], other.EndX[from], other.PackedY[from]);
			from++;
		}
	}

	/// <summary>
	/// Adds to target the clipped overlap of range with each intersecting entry and returns the
	/// lowest overlapping index, or -1. With a null target it returns that first index at once
	/// without copying anything.
	/// </summary>
	public int IntersectInto(CellRange6 range, RectangleSet target)
	{
		if (this.Count < 1)
		{
			return -1;
		}
		// When range.bhmb() holds, only the start point of range is looked up; on a hit the whole
		// range is appended to target, and the result is the highest containing index from
		// IndexOfPoint.
		if (range.bhmb())
		{
			int index;
			if ((index = this.IndexOfPoint(range.bhlw, range.bhly)) > -1 && target != null)
			{
				target.RemoveRect(range);
			}
			return index;
		}
		int result = -1;
		for (int i = 0; i < this.Count; i++)
		{
			int x0 = this.StartX[i];
			// Under IsReadOnly an entry starting past the query ends the scan; otherwise it is
			// only skipped.
			if (x0 > range.bhlx)
			{
				if (this.IsReadOnly())
				{
					break;
				}
				continue;
			}
			int x1 = this.EndX[i];
			if (x1 < range.bhlw)
			{
				continue;
			}
			int y0;
			int y1 = LowPart(y0 = this.PackedY[i]);
			if (y1 < range.bhly)
			{
				continue;
			}
			if ((y0 = HighPart(y0)) > range.bhlz)
			{
				continue;
			}
			if (result < 0)
			{
				if (target == null)
				{
					return i;
				}
				result = i;
			}
			// The overlap takes the larger starts and the smaller ends: entry X 2..9, Y 0..3 with
			// range X 5..12, Y 1..6 adds X 5..9, Y 1..3.
			target.AddRectangle(Math.Max(x0, range.bhlw), Math.Max(y0, range.bhly), Math.Min(x1, range.bhlx), Math.Min(y1, range.bhlz));
		}
		return result;
	}

	/// <summary>
	/// Removes the cells of the inclusive query rectangle from the set, cuts each partly covered
	/// entry into up to four leftover pieces, and returns the lowest index that overlapped, or -1.
	/// When removed is not null each overlap with an entry is added to it. The entry's slot keeps
	/// one leftover part, and the other pieces are appended or staged past Count.
	/// </summary>
	public int SubtractRect(int startX, int startY, int endX, int endY, RectangleSet removed)
	{
		if (this.Count < 1)
		{
			return -1;
		}
		// A one-cell query goes to RemovePoint; the removed cell is passed on as a single-cell
		// entry through AppendPair.
		if (startX == endX && startY == endY)
		{
			int index;
			if ((index = this.RemovePoint(startX, startY)) > -1 && removed != null)
			{
				removed.AppendPair(startX, startY);
			}
			return index;
		}
		bool collect = removed != null;
		int result = -1;
		// tail counts the live slots plus the pieces staged behind them. Staged writes go to
		// tail++ after EnsureRoom, deletions use tail-- with RemoveEntry so the staged block
		// slides down with the rest, and FillTo(tail) after the loop turns the block into live
		// entries.
		int tail = this.Count;
		for (int i = 0; i < this.Count; i++)
		{
			int x0;
			if ((x0 = this.StartX[i]) > endX)
			{
				if (this.IsReadOnly())
				{
					break;
				}
				continue;
			}
			int x1;
			if ((x1 = this.EndX[i]) < startX)
			{
				continue;
			}
			int y0 = this.PackedY[i];
			int y1 = LowPart(y0);
			if (y1 < startY)
			{
				continue;
			}
			if ((y0 = HighPart(y0)) > endY)
			{
				continue;
			}
			if (result < 0)
			{
				result = i;
			}
			// The branches sort the entry by which sides stick out of the query: x0 < startX, y0 <
			// startY, x1 > endX and y1 > endY. The strip before startX keeps the entry's full Y
			// range in the original slot, the parts before startY and after endY cover only the
			// query's X columns, and the strip after endX again takes the full Y range.
			if (x0 < startX)
			{
				if (!this.AllowsSplit())
				{
					continue;
				}
				if (y0 < startY)
				{
					if (x1 > endX)
					{
						if (y1 > endY)
						{
							// All four sides stick out. Entry X 0..9, Y 0..9 minus X 3..5, Y 3..5
							// leaves X 0..2 at full height in the slot, plus X 3..5, Y 0..2, then
							// X 3..5, Y 6..9 and X 6..9, Y 0..9: 30 + 9 + 12 + 40 = 91 cells, the
							// 100 less the 9 removed.
							if (collect)
							{
								removed.AddRectangle(startX, startY, endX, endY);
							}
							// In-place mode stages all three new pieces first, then moves the
							// shortened entry itself behind the live ones.
							if (this.CanModifyInPlace())
							{
								this.EnsureRoom(tail, 3);
								this.SetEntryFull(tail++, startX, y0, endX, startY - 1);
								this.SetEntryFull(tail++, startX, endY + 1, endX, y1);
								this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
								// When the entry is the last live one, lowering Count already
								// makes its slot the head of the staged block, so it is edited
								// where it lies and no live entry is left to scan.
								if (i + 1 == this.Count)
								{
									this.Count--;
									this.EndX[i] = startX - 1;
									break;
								}
								// Otherwise RemoveAt closes the gap, the shortened entry is
								// written into the slot freed at Count, and i-- makes the loop
								// read the entry that slid into slot i.
								this.RemoveAt(i);
								this.SetEntryFull(this.Count, x0, y0, startX - 1, y1);
								i--;
							}
							else
							{
								// Under IsReadOnly the pieces are staged so this scan does not
								// revisit them. In the plain path they are appended live and do
								// get visited, but each lies outside the query and fails the
								// overlap tests.
								if (this.IsReadOnly())
								{
									this.EnsureRoom(tail, 3);
									this.SetEntryFull(tail++, startX, y0, endX, startY - 1);
									this.SetEntryFull(tail++, startX, endY + 1, endX, y1);
									this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
								}
								else
								{
									this.AddRectangle(startX, y0, endX, startY - 1);
									this.AddRectangle(startX, endY + 1, endX, y1);
									this.AddRectangle(endX + 1, y0, x1, y1);
								}
								// The original slot keeps the strip before startX, X x0..startX-1
								// at full height.
								this.EndX[i] = startX - 1;
							}
							// The whole query lay inside this entry, so when ContinueScan is false
							// there is nothing left to look for and the loop ends.
							if (this.ContinueScan())
							{
								continue;
							}
							break;
						}
						if (collect)
						{
							removed.AddRectangle(startX, startY, endX, y1);
						}
						if (this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, 2);
							this.SetEntryFull(tail++, startX, y0, endX, startY - 1);
							this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.EndX[i] = startX - 1;
								break;
							}
							this.RemoveAt(i);
							this.SetEntryFull(this.Count, x0, y0, startX - 1, y1);
							i--;
						}
						else
						{
							if (this.IsReadOnly())
							{
								this.EnsureRoom(tail, 2);
								this.SetEntryFull(tail++, startX, y0, endX, startY - 1);
								this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
							}
							else
							{
								this.AddRectangle(startX, y0, endX, startY - 1);
								this.AddRectangle(endX + 1, y0, x1, y1);
							}
							this.EndX[i] = startX - 1;
						}
						// With ContinueScan false the query shrinks by what this entry covered:
						// the entry spanned every query column from startY through y1, so the rest
						// of the query starts at y1 + 1, and the loop ends when y1 already reached
						// endY.
						if (!this.ContinueScan())
						{
							if (y1 == endY)
							{
								break;
							}
							startY = y1 + 1;
						}
					}
					else if (y1 > endY)
					{
						if (collect)
						{
							removed.AddRectangle(startX, startY, x1, endY);
						}
						if (this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, 2);
							this.SetEntryFull(tail++, startX, y0, x1, startY - 1);
							this.SetEntryFull(tail++, startX, endY + 1, x1, y1);
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.EndX[i] = startX - 1;
								break;
							}
							this.RemoveAt(i);
							this.SetEntryFull(this.Count, x0, y0, startX - 1, y1);
							i--;
						}
						else
						{
							this.EndX[i] = startX - 1;
							if (this.IsReadOnly())
							{
								this.EnsureRoom(tail, 2);
								this.SetEntryFull(tail++, startX, y0, x1, startY - 1);
								this.SetEntryFull(tail++, startX, endY + 1, x1, y1);
							}
							else
							{
								this.AddRectangle(startX, y0, x1, startY - 1);
								this.AddRectangle(startX, endY + 1, x1, y1);
							}
						}
						if (!this.ContinueScan())
						{
							if (x1 == endX)
							{
								break;
							}
							startX = x1 + 1;
						}
					}
					else
					{
						if (collect)
						{
							removed.AddRectangle(startX, startY, x1, y1);
						}
						if (this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, startX, y0, x1, startY - 1);
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.EndX[i] = startX - 1;
								break;
							}
							this.RemoveAt(i);
							this.SetEntryFull(this.Count, x0, y0, startX - 1, y1);
							i--;
						}
						else
						{
							this.EndX[i] = startX - 1;
							if (this.IsReadOnly())
							{
								this.EnsureRoom(tail, 1);
								this.SetEntryFull(tail++, startX, y0, x1, startY - 1);
							}
							else
							{
								this.AddRectangle(startX, y0, x1, startY - 1);
							}
						}
						if (!this.ContinueScan())
						{
							if (x1 == endX)
							{
								if (y1 == endY)
								{
									break;
								}
								startY = y1 + 1;
							}
							else if (y1 == endY)
							{
								startX = x1 + 1;
							}
						}
					}
				}
				else if (x1 > endX)
				{
					// The entry sticks out before startX and after endX but starts at or after
					// startY, so no piece before startY is needed; the slot keeps X x0..startX-1
					// and the pieces after endY and after endX are made.
					if (y1 > endY)
					{
						if (collect)
						{
							removed.AddRectangle(startX, y0, endX, endY);
						}
						if (this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, 2);
							this.SetEntryFull(tail++, startX, endY + 1, endX, y1);
							this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.EndX[i] = startX - 1;
								break;
							}
							this.RemoveAt(i);
							this.SetEntryFull(this.Count, x0, y0, startX - 1, y1);
							i--;
						}
						else
						{
							this.EndX[i] = startX - 1;
							if (this.IsReadOnly())
							{
								this.EnsureRoom(tail, 2);
								this.SetEntryFull(tail++, startX, endY + 1, endX, y1);
								this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
							}
							else
							{
								this.AddRectangle(startX, endY + 1, endX, y1);
								this.AddRectangle(endX + 1, y0, x1, y1);
							}
						}
						if (!this.ContinueScan())
						{
							if (y0 == startY)
							{
								break;
							}
							endY = y0 - 1;
						}
					}
					else
					{
						if (collect)
						{
							removed.AddRectangle(startX, y0, endX, y1);
						}
						if (this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.EndX[i] = startX - 1;
								break;
							}
							this.RemoveAt(i);
							this.SetEntryFull(this.Count, x0, y0, startX - 1, y1);
							i--;
						}
						else
						{
							this.EndX[i] = startX - 1;
							if (this.IsReadOnly())
							{
								this.EnsureRoom(tail, 1);
								this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
							}
							else
							{
								this.AddRectangle(endX + 1, y0, x1, y1);
							}
						}
						if (!this.ContinueScan() && y0 == startY && y1 == endY)
						{
							if (y0 == startY)
							{
								if (y1 == endY)
								{
									break;
								}
								startY = y1 + 1;
							}
							else if (y1 == endY)
							{
								endY = y0 - 1;
							}
						}
					}
				}
				else
				{
					// Only the side before startX sticks out, maybe together with the side after
					// endY; the slot keeps X x0..startX-1 and at most one more piece, X startX..x1
					// after endY, is made.
					if (y1 > endY)
					{
						if (collect)
						{
							removed.AddRectangle(startX, y0, x1, endY);
						}
						if (this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, startX, endY + 1, x1, y1);
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.EndX[i] = startX - 1;
								break;
							}
							this.RemoveAt(i);
							this.SetEntryFull(this.Count, x0, y0, startX - 1, y1);
							i--;
						}
						else
						{
							this.EndX[i] = startX - 1;
							if (this.IsReadOnly())
							{
								this.EnsureRoom(tail, 1);
								this.SetEntryFull(tail++, startX, endY + 1, x1, y1);
							}
							else
							{
								this.AddRectangle(startX, endY + 1, x1, y1);
							}
						}
						if (this.ContinueScan() || x1 != endX)
						{
							continue;
						}
						break;
					}
					if (collect)
					{
						removed.AddRectangle(startX, y0, x1, y1);
					}
					if (this.CanModifyInPlace())
					{
						if (i + 1 == this.Count)
						{
							this.Count--;
							this.EndX[i] = startX - 1;
							break;
						}
						this.RemoveAt(i);
						this.SetEntryFull(this.Count, x0, y0, startX - 1, y1);
						i--;
					}
					else
					{
						this.EndX[i] = startX - 1;
					}
					if (!this.ContinueScan())
					{
						if (y0 == startY)
						{
							if (x1 == endX)
							{
								if (y1 == endY)
								{
									break;
								}
								startY = y1 + 1;
							}
							else if (y1 == endY)
							{
								startX = x1 + 1;
							}
						}
						else if (x1 == endX && y1 == endY)
						{
							endY = y0 - 1;
						}
					}
				}
			}
			else if (y0 < startY)
			{
				// The entry starts inside the query's X range but before startY. Its slot keeps Y
				// y0..startY-1 over X x0..x1, or over x0..endX when the entry also runs past endX,
				// in which case X endX+1..x1 becomes a full-height piece.
				if (!this.AllowsSplit())
				{
					continue;
				}
				if (x1 > endX)
				{
					if (y1 > endY)
					{
						if (collect)
						{
							removed.AddRectangle(x0, startY, endX, endY);
						}
						if (this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, 2);
							this.SetEntryFull(tail++, x0, endY + 1, endX, y1);
							this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.EndX[i] = endX;
								this.PackedY[i] = PackRange(y0, startY - 1);
								break;
							}
							this.RemoveAt(i);
							this.SetEntryFull(this.Count, x0, y0, endX, startY - 1);
							i--;
						}
						else
						{
							this.EndX[i] = endX;
							this.PackedY[i] = PackRange(y0, startY - 1);
							if (this.IsReadOnly())
							{
								this.EnsureRoom(tail, 2);
								this.SetEntryFull(tail++, x0, endY + 1, endX, y1);
								this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
							}
							else
							{
								this.AddRectangle(x0, endY + 1, endX, y1);
								this.AddRectangle(endX + 1, y0, x1, y1);
							}
						}
						if (!this.ContinueScan())
						{
							if (x0 == startX)
							{
								break;
							}
							endX = x0 - 1;
						}
					}
					else
					{
						if (collect)
						{
							removed.AddRectangle(x0, startY, endX, y1);
						}
						if (this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.EndX[i] = endX;
								this.PackedY[i] = PackRange(y0, startY - 1);
								break;
							}
							this.RemoveAt(i);
							this.SetEntryFull(this.Count, x0, y0, endX, startY - 1);
							i--;
						}
						else
						{
							this.EndX[i] = endX;
							this.PackedY[i] = PackRange(y0, startY - 1);
							if (this.IsReadOnly())
							{
								this.EnsureRoom(tail, 1);
								this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
							}
							else
							{
								this.AddRectangle(endX + 1, y0, x1, y1);
							}
						}
						if (!this.ContinueScan())
						{
							if (x0 == startX)
							{
								if (y1 == endY)
								{
									break;
								}
								startY = y1 + 1;
							}
							else if (y1 == endY)
							{
								endX = x0 - 1;
							}
						}
					}
				}
				else if (y1 > endY)
				{
					if (collect)
					{
						removed.AddRectangle(x0, startY, x1, endY);
					}
					if (this.CanModifyInPlace())
					{
						this.EnsureRoom(tail, 1);
						this.SetEntryFull(tail++, x0, endY + 1, x1, y1);
						if (i + 1 == this.Count)
						{
							this.Count--;
							this.PackedY[i] = PackRange(y0, startY - 1);
							break;
						}
						this.RemoveAt(i);
						this.SetEntryFull(this.Count, x0, y0, x1, startY - 1);
						i--;
					}
					else
					{
						this.PackedY[i] = PackRange(y0, startY - 1);
						if (this.IsReadOnly())
						{
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, x0, endY + 1, x1, y1);
						}
						else
						{
							this.AddRectangle(x0, endY + 1, x1, y1);
						}
					}
					if (!this.ContinueScan())
					{
						if (x0 == startX)
						{
							if (x1 == endX)
							{
								break;
							}
							startX = x1 + 1;
						}
						else if (x1 == endX)
						{
							endX = x0 - 1;
						}
					}
				}
				else
				{
					if (collect)
					{
						removed.AddRectangle(x0, startY, x1, y1);
					}
					if (this.CanModifyInPlace())
					{
						if (i + 1 == this.Count)
						{
							this.Count--;
							this.PackedY[i] = PackRange(y0, startY - 1);
							break;
						}
						this.RemoveAt(i);
						this.SetEntryFull(this.Count, x0, y0, x1, startY - 1);
						i--;
					}
					else
					{
						this.PackedY[i] = PackRange(y0, startY - 1);
					}
					if (!this.ContinueScan())
					{
						if (x0 == startX)
						{
							if (x1 == endX)
							{
								if (y1 == endY)
								{
									break;
								}
								startY = y1 + 1;
							}
							else if (y1 == endY)
							{
								startX = x1 + 1;
							}
						}
						else if (x1 == endX && y1 == endY)
						{
							endX = x0 - 1;
						}
					}
				}
			}
			else if (x1 > endX)
			{
				// The entry starts inside the query on both axes and sticks out after endX. Entry
				// X 4..9, Y 2..8 minus X 0..6, Y 0..5 keeps X 4..6, Y 6..8 in the slot and adds X
				// 7..9, Y 2..8.
				if (!this.AllowsSplit())
				{
					continue;
				}
				if (y1 > endY)
				{
					if (collect)
					{
						removed.AddRectangle(x0, y0, endX, endY);
					}
					if (this.IsReadOnly() || this.CanModifyInPlace())
					{
						this.EnsureRoom(tail, 1);
						this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
						if (i + 1 == this.Count)
						{
							this.Count--;
							this.EndX[i] = endX;
							this.PackedY[i] = PackRange(endY + 1, y1);
							break;
						}
						this.RemoveAt(i);
						this.SetEntryFull(this.Count, x0, endY + 1, endX, y1);
						i--;
					}
					else
					{
						this.EndX[i] = endX;
						this.PackedY[i] = PackRange(endY + 1, y1);
						this.AddRectangle(endX + 1, y0, x1, y1);
					}
					if (x0 == startX)
					{
						if (y0 == startY)
						{
							break;
						}
						endY = y0 - 1;
					}
					else if (y0 == startY)
					{
						endX = x0 - 1;
					}
				}
				else
				{
					if (collect)
					{
						removed.AddRectangle(x0, y0, endX, y1);
					}
					if (this.IsReadOnly() || this.CanModifyInPlace())
					{
						if (i + 1 == this.Count)
						{
							this.Count--;
							this.StartX[i] = endX + 1;
							break;
						}
						this.RemoveAt(i);
						this.SetEntryFull(this.Count, endX + 1, y0, x1, y1);
						i--;
					}
					else
					{
						this.StartX[i] = endX + 1;
					}
					if (!this.ContinueScan())
					{
						if (x0 == startX)
						{
							if (y0 == startY)
							{
								if (y1 != endY)
								{
									continue;
								}
								break;
							}
							if (y1 == endY)
							{
								endY = y0 - 1;
							}
						}
						else if (y0 == startY && y1 == endY)
						{
							endX = x0 - 1;
						}
					}
				}
			}
			else if (y1 > endY)
			{
				// Only the side after endY sticks out, so the entry keeps its own X range with Y
				// endY+1..y1.
				if (!this.AllowsSplit())
				{
					continue;
				}
				if (collect)
				{
					removed.AddRectangle(x0, y0, x1, endY);
				}
				if (this.IsReadOnly() || this.CanModifyInPlace())
				{
					if (i + 1 == this.Count)
					{
						this.Count--;
						this.PackedY[i] = PackRange(endY + 1, y1);
						break;
					}
					this.RemoveAt(i);
					this.SetEntryFull(this.Count, x0, endY + 1, x1, y1);
					i--;
				}
				else
				{
					this.PackedY[i] = PackRange(endY + 1, y1);
				}
				if (!this.ContinueScan())
				{
					if (x0 == startX)
					{
						if (y0 == startY)
						{
							if (x1 == endX)
							{
								break;
							}
							startX = x1 + 1;
						}
						else if (x1 == endX)
						{
							endY = y0 - 1;
						}
					}
					else if (y0 == startY && x1 == endX)
					{
						endX = x0 - 1;
					}
				}
			}
			else
			{
				// The entry lies wholly inside the query and is dropped. RemoveEntry(i, tail) with
				// tail already lowered slides the live entries after i and the staged block down
				// one slot, keeping the block right behind Count, and i-- rereads slot i.
				if (collect)
				{
					removed.AddRectangle(x0, y0, x1, y1);
				}
				tail--;
				this.RemoveEntry(i, tail);
				i--;
				if (!this.ContinueScan())
				{
					if (x0 == startX)
					{
						if (y0 == startY)
						{
							if (x1 == endX)
							{
								if (y1 == endY)
								{
									break;
								}
								startY = y1 + 1;
							}
							else if (y1 == endY)
							{
								startX = x1 + 1;
							}
						}
						else if (x1 == endX && y1 == endY)
						{
							endY = y0 - 1;
						}
					}
					else if (y0 == startY && x1 == endX && y1 == endY)
					{
						endX = x0 - 1;
					}
				}
			}
		}
		// With no overlap nothing was staged, so the result is returned without FillTo.
		if (result < 0)
		{
			return result;
		}
		// Makes the staged slots Count..tail-1 live in one pass.
		if (tail > this.Count)
		{
			this.FillTo(tail);
		}
		return result;
	}

	/// <summary>
	/// Same case split as SubtractRect, but when removed is null or is this set the overlap is not
	/// dropped: it is written back as its own entry beside the leftover pieces, so the set keeps
	/// its cells and every entry is cut along the query's edges. Entry X 0..9, Y 0..9 with query X
	/// 3..5, Y 3..5 and no removed set ends as five entries, one of them X 3..5, Y 3..5. With a
	/// separate removed set it behaves like SubtractRect.
	/// </summary>
	public int SubtractRectChecked(int startX, int startY, int endX, int endY, RectangleSet removed)
	{
		if (this.Count < 1)
		{
			return -1;
		}
		// The cell is cut out by RemovePoint and then appended again, to removed or, without one,
		// to this set, so it becomes a single-cell entry of its own.
		if (startX == endX && startY == endY)
		{
			int index;
			if ((index = this.RemovePoint(startX, startY)) > -1)
			{
				if (removed != null)
				{
					removed.AppendPair(startX, startY);
					return index;
				}
				this.AppendPair(startX, startY);
			}
			return index;
		}
		// collect is false for removed == this as well, so the overlap pieces go through the set's
		// own append or staging path rather than through removed.
		bool collect = removed != null && removed != this;
		int result = -1;
		int tail = this.Count;
		for (int i = 0; i < this.Count; i++)
		{
			int x0;
			if ((x0 = this.StartX[i]) > endX)
			{
				if (this.IsReadOnly())
				{
					break;
				}
				continue;
			}
			int x1;
			if ((x1 = this.EndX[i]) < startX)
			{
				continue;
			}
			int y0 = this.PackedY[i];
			int y1 = LowPart(y0);
			if (y1 < startY)
			{
				continue;
			}
			if ((y0 = HighPart(y0)) > endY)
			{
				continue;
			}
			if (result < 0)
			{
				result = i;
			}
			if (x0 < startX)
			{
				if (!this.AllowsSplit())
				{
					continue;
				}
				if (y0 < startY)
				{
					if (x1 > endX)
					{
						if (y1 > endY)
						{
							if (collect)
							{
								removed.AddRectangle(startX, startY, endX, endY);
							}
							if (this.CanModifyInPlace())
							{
								// Room for three pieces, or four when the overlap itself stays in
								// this set.
								this.EnsureRoom(tail, collect ? 3 : 4);
								this.SetEntryFull(tail++, startX, y0, endX, startY - 1);
								if (!collect)
								{
									this.SetEntryFull(tail++, startX, startY, endX, endY);
								}
								this.SetEntryFull(tail++, startX, endY + 1, endX, y1);
								this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
								if (i + 1 == this.Count)
								{
									this.Count--;
									this.EndX[i] = startX - 1;
									break;
								}
								this.RemoveAt(i);
								this.SetEntryFull(this.Count, x0, y0, startX - 1, y1);
								i--;
							}
							else
							{
								if (this.IsReadOnly())
								{
									this.EnsureRoom(tail, collect ? 3 : 4);
									this.SetEntryFull(tail++, startX, y0, endX, startY - 1);
									if (!collect)
									{
										this.SetEntryFull(tail++, startX, startY, endX, endY);
									}
									this.SetEntryFull(tail++, startX, endY + 1, endX, y1);
									this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
								}
								else
								{
									this.AddRectangle(startX, y0, endX, startY - 1);
									if (!collect)
									{
										this.AddRectangle(startX, startY, endX, endY);
									}
									this.AddRectangle(startX, endY + 1, endX, y1);
									this.AddRectangle(endX + 1, y0, x1, y1);
								}
								this.EndX[i] = startX - 1;
							}
							if (this.ContinueScan())
							{
								continue;
							}
							break;
						}
						if (collect)
						{
							removed.AddRectangle(startX, startY, endX, y1);
						}
						if (this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, collect ? 2 : 3);
							this.SetEntryFull(tail++, startX, y0, endX, startY - 1);
							if (!collect)
							{
								this.SetEntryFull(tail++, startX, startY, endX, y1);
							}
							this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.EndX[i] = startX - 1;
								break;
							}
							this.RemoveAt(i);
							this.SetEntryFull(this.Count, x0, y0, startX - 1, y1);
							i--;
						}
						else
						{
							if (this.IsReadOnly())
							{
								this.EnsureRoom(tail, collect ? 2 : 3);
								this.SetEntryFull(tail++, startX, y0, endX, startY - 1);
								if (!collect)
								{
									this.SetEntryFull(tail++, startX, startY, endX, y1);
								}
								this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
							}
							else
							{
								this.AddRectangle(startX, y0, endX, startY - 1);
								if (!collect)
								{
									this.AddRectangle(startX, startY, endX, y1);
								}
								this.AddRectangle(endX + 1, y0, x1, y1);
							}
							this.EndX[i] = startX - 1;
						}
						if (!this.ContinueScan())
						{
							if (y1 == endY)
							{
								break;
							}
							startY = y1 + 1;
						}
					}
					else if (y1 > endY)
					{
						if (collect)
						{
							removed.AddRectangle(startX, startY, x1, endY);
						}
						if (this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, collect ? 2 : 3);
							this.SetEntryFull(tail++, startX, y0, x1, startY - 1);
							if (!collect)
							{
								this.SetEntryFull(tail++, startX, startY, x1, endY);
							}
							this.SetEntryFull(tail++, startX, endY + 1, x1, y1);
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.EndX[i] = startX - 1;
								break;
							}
							this.RemoveAt(i);
							this.SetEntryFull(this.Count, x0, y0, startX - 1, y1);
							i--;
						}
						else
						{
							this.EndX[i] = startX - 1;
							if (this.IsReadOnly())
							{
								this.EnsureRoom(tail, collect ? 2 : 3);
								this.SetEntryFull(tail++, startX, y0, x1, startY - 1);
								if (!collect)
								{
									this.SetEntryFull(tail++, startX, startY, x1, endY);
								}
								this.SetEntryFull(tail++, startX, endY + 1, x1, y1);
							}
							else
							{
								this.AddRectangle(startX, y0, x1, startY - 1);
								if (!collect)
								{
									this.AddRectangle(startX, startY, x1, endY);
								}
								this.AddRectangle(startX, endY + 1, x1, y1);
							}
						}
						if (!this.ContinueScan())
						{
							if (x1 == endX)
							{
								break;
							}
							startX = x1 + 1;
						}
					}
					else
					{
						if (collect)
						{
							removed.AddRectangle(startX, startY, x1, y1);
						}
						if (this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, collect ? 1 : 2);
							this.SetEntryFull(tail++, startX, y0, x1, startY - 1);
							if (!collect)
							{
								this.SetEntryFull(tail++, startX, startY, x1, y1);
							}
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.EndX[i] = startX - 1;
								break;
							}
							this.RemoveAt(i);
							this.SetEntryFull(this.Count, x0, y0, startX - 1, y1);
							i--;
						}
						else
						{
							this.EndX[i] = startX - 1;
							if (this.IsReadOnly())
							{
								this.EnsureRoom(tail, collect ? 1 : 2);
								this.SetEntryFull(tail++, startX, y0, x1, startY - 1);
								if (!collect)
								{
									this.SetEntryFull(tail++, startX, startY, x1, y1);
								}
							}
							else
							{
								this.AddRectangle(startX, y0, x1, startY - 1);
								if (!collect)
								{
									this.AddRectangle(startX, startY, x1, y1);
								}
							}
						}
						if (!this.ContinueScan())
						{
							if (x1 == endX)
							{
								if (y1 == endY)
								{
									break;
								}
								startY = y1 + 1;
							}
							else if (y1 == endY)
							{
								startX = x1 + 1;
							}
						}
					}
				}
				else if (x1 > endX)
				{
					if (y1 > endY)
					{
						if (collect)
						{
							removed.AddRectangle(startX, y0, endX, endY);
						}
						if (this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, collect ? 2 : 3);
							if (!collect)
							{
								this.SetEntryFull(tail++, startX, y0, endX, endY);
							}
							this.SetEntryFull(tail++, startX, endY + 1, endX, y1);
							this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.EndX[i] = startX - 1;
								break;
							}
							this.RemoveAt(i);
							this.SetEntryFull(this.Count, x0, y0, startX - 1, y1);
							i--;
						}
						else
						{
							this.EndX[i] = startX - 1;
							if (this.IsReadOnly())
							{
								this.EnsureRoom(tail, collect ? 2 : 3);
								if (!collect)
								{
									this.SetEntryFull(tail++, startX, y0, endX, endY);
								}
								this.SetEntryFull(tail++, startX, endY + 1, endX, y1);
								this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
							}
							else
							{
								if (!collect)
								{
									this.AddRectangle(startX, y0, endX, endY);
								}
								this.AddRectangle(startX, endY + 1, endX, y1);
								this.AddRectangle(endX + 1, y0, x1, y1);
							}
						}
						if (!this.ContinueScan())
						{
							if (y0 == startY)
							{
								break;
							}
							endY = y0 - 1;
						}
					}
					else
					{
						if (collect)
						{
							removed.AddRectangle(startX, y0, endX, y1);
						}
						if (this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, collect ? 1 : 2);
							if (!collect)
							{
								this.SetEntryFull(tail++, startX, y0, endX, y1);
							}
							this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.EndX[i] = startX - 1;
								break;
							}
							this.RemoveAt(i);
							this.SetEntryFull(this.Count, x0, y0, startX - 1, y1);
							i--;
						}
						else
						{
							this.EndX[i] = startX - 1;
							if (this.IsReadOnly())
							{
								this.EnsureRoom(tail, collect ? 1 : 2);
								if (!collect)
								{
									this.SetEntryFull(tail++, startX, y0, endX, y1);
								}
								this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
							}
							else
							{
								if (!collect)
								{
									this.AddRectangle(startX, y0, endX, y1);
								}
								this.AddRectangle(endX + 1, y0, x1, y1);
							}
						}
						if (!this.ContinueScan() && y0 == startY && y1 == endY)
						{
							if (y0 == startY)
							{
								if (y1 == endY)
								{
									break;
								}
								startY = y1 + 1;
							}
							else if (y1 == endY)
							{
								endY = y0 - 1;
							}
						}
					}
				}
				else
				{
					if (y1 > endY)
					{
						if (collect)
						{
							removed.AddRectangle(startX, y0, x1, endY);
						}
						if (this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, collect ? 1 : 2);
							if (!collect)
							{
								this.SetEntryFull(tail++, startX, y0, x1, endY);
							}
							this.SetEntryFull(tail++, startX, endY + 1, x1, y1);
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.EndX[i] = startX - 1;
								break;
							}
							this.RemoveAt(i);
							this.SetEntryFull(this.Count, x0, y0, startX - 1, y1);
							i--;
						}
						else
						{
							this.EndX[i] = startX - 1;
							if (this.IsReadOnly())
							{
								this.EnsureRoom(tail, collect ? 1 : 2);
								if (!collect)
								{
									this.SetEntryFull(tail++, startX, y0, x1, endY);
								}
								this.SetEntryFull(tail++, startX, endY + 1, x1, y1);
							}
							else
							{
								if (!collect)
								{
									this.AddRectangle(startX, y0, x1, endY);
								}
								this.AddRectangle(startX, endY + 1, x1, y1);
							}
						}
						if (this.ContinueScan() || x1 != endX)
						{
							continue;
						}
						break;
					}
					if (collect)
					{
						removed.AddRectangle(startX, y0, x1, y1);
					}
					// Only the side before startX sticks out: without collect the overlap X
					// startX..x1 is kept as its own entry next to the shortened slot.
					if (this.CanModifyInPlace())
					{
						if (!collect)
						{
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, startX, y0, x1, y1);
						}
						if (i + 1 == this.Count)
						{
							this.Count--;
							this.EndX[i] = startX - 1;
							break;
						}
						this.RemoveAt(i);
						this.SetEntryFull(this.Count, x0, y0, startX - 1, y1);
						i--;
					}
					else
					{
						this.EndX[i] = startX - 1;
						if (!collect)
						{
							if (this.IsReadOnly())
							{
								this.EnsureRoom(tail, 1);
								this.SetEntryFull(tail++, startX, y0, x1, y1);
							}
							else
							{
								this.AddRectangle(startX, y0, x1, y1);
							}
						}
					}
					if (!this.ContinueScan())
					{
						if (y0 == startY)
						{
							if (x1 == endX)
							{
								if (y1 == endY)
								{
									break;
								}
								startY = y1 + 1;
							}
							else if (y1 == endY)
							{
								startX = x1 + 1;
							}
						}
						else if (x1 == endX && y1 == endY)
						{
							endY = y0 - 1;
						}
					}
				}
			}
			else if (y0 < startY)
			{
				if (!this.AllowsSplit())
				{
					continue;
				}
				if (x1 > endX)
				{
					if (y1 > endY)
					{
						if (collect)
						{
							removed.AddRectangle(x0, startY, endX, endY);
						}
						if (this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, collect ? 2 : 3);
							if (!collect)
							{
								this.SetEntryFull(tail++, x0, startY, endX, endY);
							}
							this.SetEntryFull(tail++, x0, endY + 1, endX, y1);
							this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.EndX[i] = endX;
								this.PackedY[i] = PackRange(y0, startY - 1);
								break;
							}
							this.RemoveAt(i);
							this.SetEntryFull(this.Count, x0, y0, endX, startY - 1);
							i--;
						}
						else
						{
							this.EndX[i] = endX;
							this.PackedY[i] = PackRange(y0, startY - 1);
							if (this.IsReadOnly())
							{
								this.EnsureRoom(tail, collect ? 2 : 3);
								if (!collect)
								{
									this.SetEntryFull(tail++, x0, startY, endX, endY);
								}
								this.SetEntryFull(tail++, x0, endY + 1, endX, y1);
								this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
							}
							else
							{
								if (!collect)
								{
									this.AddRectangle(x0, startY, endX, endY);
								}
								this.AddRectangle(x0, endY + 1, endX, y1);
								this.AddRectangle(endX + 1, y0, x1, y1);
							}
						}
						if (!this.ContinueScan())
						{
							if (x0 == startX)
							{
								break;
							}
							endX = x0 - 1;
						}
					}
					else
					{
						if (collect)
						{
							removed.AddRectangle(x0, startY, endX, y1);
						}
						if (this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, collect ? 1 : 2);
							if (!collect)
							{
								this.SetEntryFull(tail++, x0, startY, endX, y1);
							}
							this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.EndX[i] = endX;
								this.PackedY[i] = PackRange(y0, startY - 1);
								break;
							}
							this.RemoveAt(i);
							this.SetEntryFull(this.Count, x0, y0, endX, startY - 1);
							i--;
						}
						else
						{
							this.EndX[i] = endX;
							this.PackedY[i] = PackRange(y0, startY - 1);
							if (this.IsReadOnly())
							{
								this.EnsureRoom(tail, collect ? 1 : 2);
								if (!collect)
								{
									this.SetEntryFull(tail++, x0, startY, endX, y1);
								}
								this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
							}
							else
							{
								if (!collect)
								{
									this.AddRectangle(x0, startY, endX, y1);
								}
								this.AddRectangle(endX + 1, y0, x1, y1);
							}
						}
						if (!this.ContinueScan())
						{
							if (x0 == startX)
							{
								if (y1 == endY)
								{
									break;
								}
								startY = y1 + 1;
							}
							else if (y1 == endY)
							{
								endX = x0 - 1;
							}
						}
					}
				}
				else if (y1 > endY)
				{
					if (collect)
					{
						removed.AddRectangle(x0, startY, x1, endY);
					}
					if (this.CanModifyInPlace())
					{
						this.EnsureRoom(tail, collect ? 1 : 2);
						if (!collect)
						{
							this.SetEntryFull(tail++, x0, startY, x1, endY);
						}
						this.SetEntryFull(tail++, x0, endY + 1, x1, y1);
						if (i + 1 == this.Count)
						{
							this.Count--;
							this.PackedY[i] = PackRange(y0, startY - 1);
							break;
						}
						this.RemoveAt(i);
						this.SetEntryFull(this.Count, x0, y0, x1, startY - 1);
						i--;
					}
					else
					{
						this.PackedY[i] = PackRange(y0, startY - 1);
						if (this.IsReadOnly())
						{
							this.EnsureRoom(tail, collect ? 1 : 2);
							if (!collect)
							{
								this.SetEntryFull(tail++, x0, startY, x1, endY);
							}
							this.SetEntryFull(tail++, x0, endY + 1, x1, y1);
						}
						else
						{
							if (!collect)
							{
								this.AddRectangle(x0, startY, x1, endY);
							}
							this.AddRectangle(x0, endY + 1, x1, y1);
						}
					}
					if (!this.ContinueScan())
					{
						if (x0 == startX)
						{
							if (x1 == endX)
							{
								break;
							}
							startX = x1 + 1;
						}
						else if (x1 == endX)
						{
							endX = x0 - 1;
						}
					}
				}
				else
				{
					if (collect)
					{
						removed.AddRectangle(x0, startY, x1, y1);
					}
					if (this.CanModifyInPlace())
					{
						if (!collect)
						{
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, x0, startY, x1, y1);
						}
						if (i + 1 == this.Count)
						{
							this.Count--;
							this.PackedY[i] = PackRange(y0, startY - 1);
							break;
						}
						this.RemoveAt(i);
						this.SetEntryFull(this.Count, x0, y0, x1, startY - 1);
						i--;
					}
					else
					{
						if (!collect)
						{
							if (this.IsReadOnly())
							{
								this.EnsureRoom(tail, 1);
								this.SetEntryFull(tail++, x0, startY, x1, y1);
							}
							else
							{
								this.AddRectangle(x0, startY, x1, y1);
							}
						}
						this.PackedY[i] = PackRange(y0, startY - 1);
					}
					if (!this.ContinueScan())
					{
						if (x0 == startX)
						{
							if (x1 == endX)
							{
								if (y1 == endY)
								{
									break;
								}
								startY = y1 + 1;
							}
							else if (y1 == endY)
							{
								startX = x1 + 1;
							}
						}
						else if (x1 == endX && y1 == endY)
						{
							endX = x0 - 1;
						}
					}
				}
			}
			else if (x1 > endX)
			{
				if (!this.AllowsSplit())
				{
					continue;
				}
				if (y1 > endY)
				{
					if (collect)
					{
						removed.AddRectangle(x0, y0, endX, endY);
					}
					if (this.IsReadOnly() || this.CanModifyInPlace())
					{
						this.EnsureRoom(tail, collect ? 1 : 2);
						if (!collect)
						{
							this.SetEntryFull(tail++, x0, y0, endX, endY);
						}
						this.SetEntryFull(tail++, endX + 1, y0, x1, y1);
						if (i + 1 == this.Count)
						{
							this.Count--;
							this.EndX[i] = endX;
							this.PackedY[i] = PackRange(endY + 1, y1);
							break;
						}
						this.RemoveAt(i);
						this.SetEntryFull(this.Count, x0, endY + 1, endX, y1);
						i--;
					}
					else
					{
						if (!collect)
						{
							this.AddRectangle(x0, y0, endX, endY);
						}
						this.EndX[i] = endX;
						this.PackedY[i] = PackRange(endY + 1, y1);
						this.AddRectangle(endX + 1, y0, x1, y1);
					}
					if (x0 == startX)
					{
						if (y0 == startY)
						{
							break;
						}
						endY = y0 - 1;
					}
					else if (y0 == startY)
					{
						endX = x0 - 1;
					}
				}
				else
				{
					if (collect)
					{
						removed.AddRectangle(x0, y0, endX, y1);
					}
					if (this.IsReadOnly() || this.CanModifyInPlace())
					{
						if (!collect)
						{
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, x0, y0, endX, y1);
						}
						if (i + 1 == this.Count)
						{
							this.Count--;
							this.StartX[i] = endX + 1;
							break;
						}
						this.RemoveAt(i);
						this.SetEntryFull(this.Count, endX + 1, y0, x1, y1);
						i--;
					}
					else
					{
						if (!collect)
						{
							this.AddRectangle(x0, y0, endX, y1);
						}
						this.StartX[i] = endX + 1;
					}
					if (!this.ContinueScan())
					{
						if (x0 == startX)
						{
							if (y0 == startY)
							{
								if (y1 != endY)
								{
									continue;
								}
								break;
							}
							if (y1 == endY)
							{
								endY = y0 - 1;
							}
						}
						else if (y0 == startY && y1 == endY)
						{
							endX = x0 - 1;
						}
					}
				}
			}
			else if (y1 > endY)
			{
				if (!this.AllowsSplit())
				{
					continue;
				}
				if (collect)
				{
					removed.AddRectangle(x0, y0, x1, endY);
				}
				if (this.IsReadOnly() || this.CanModifyInPlace())
				{
					if (!collect)
					{
						this.EnsureRoom(tail, 1);
						this.SetEntryFull(tail++, x0, y0, x1, endY);
					}
					if (i + 1 == this.Count)
					{
						this.Count--;
						this.PackedY[i] = PackRange(endY + 1, y1);
						break;
					}
					this.RemoveAt(i);
					this.SetEntryFull(this.Count, x0, endY + 1, x1, y1);
					i--;
				}
				else
				{
					if (!collect)
					{
						this.AddRectangle(x0, y0, x1, endY);
					}
					this.PackedY[i] = PackRange(endY + 1, y1);
				}
				if (!this.ContinueScan())
				{
					if (x0 == startX)
					{
						if (y0 == startY)
						{
							if (x1 == endX)
							{
								break;
							}
							startX = x1 + 1;
						}
						else if (x1 == endX)
						{
							endY = y0 - 1;
						}
					}
					else if (y0 == startY && x1 == endX)
					{
						endX = x0 - 1;
					}
				}
			}
			else
			{
				// An entry wholly inside the query is already cut along its edges, so it stays
				// unless it is handed over to removed and deleted here.
				if (collect)
				{
					removed.AddRectangle(x0, y0, x1, y1);
					tail--;
					this.RemoveEntry(i, tail);
					i--;
				}
				if (!this.ContinueScan())
				{
					if (x0 == startX)
					{
						if (y0 == startY)
						{
							if (x1 == endX)
							{
								if (y1 == endY)
								{
									break;
								}
								startY = y1 + 1;
							}
							else if (y1 == endY)
							{
								startX = x1 + 1;
							}
						}
						else if (x1 == endX && y1 == endY)
						{
							endY = y0 - 1;
						}
					}
					else if (y0 == startY && x1 == endX && y1 == endY)
					{
						endX = x0 - 1;
					}
				}
			}
		}
		if (result < 0)
		{
			return result;
		}
		if (tail > this.Count)
		{
			this.FillTo(tail);
		}
		return result;
	}

	/// <summary>
	/// Adds to target, for each entry overlapping X startX..endX, the clipped X part with the
	/// entry's Y range copied as the packed int; returns the lowest overlapping index or -1. Entry
	/// X 2..9 with band 5..12 adds X 5..9.
	/// </summary>
	public int CopyOverlapRows(int startX, int endX, RectangleSet target)
	{
		if (this.Count < 1)
		{
			return -1;
		}
		int result = -1;
		for (int i = 0; i < this.Count; i++)
		{
			int x0 = this.StartX[i];
			if (x0 > endX)
			{
				if (this.IsReadOnly())
				{
					break;
				}
				continue;
			}
			int x1 = this.EndX[i];
			if (x1 < startX)
			{
				continue;
			}
			if (result < 0)
			{
				result = i;
			}
			target.SetEntry(Math.Max(x0, startX), Math.Min(x1, endX), this.PackedY[i]);
		}
		return result;
	}

	/// <summary>
	/// Removes the X band startX..endX from every entry at full height, leaving at most a piece
	/// before and a piece after the band per entry; removed, when not null, receives each cut-out
	/// part with its packed Y. Returns the lowest overlapping index or -1. Entry X 0..9 with band
	/// 3..5 becomes X 0..2 plus a new X 6..9.
	/// </summary>
	public int ExcludeRows(int startX, int endX, RectangleSet removed)
	{
		if (this.Count < 1)
		{
			return -1;
		}
		bool collect = removed != null;
		int result = -1;
		int tail = this.Count;
		for (int i = 0; i < this.Count; i++)
		{
			int x0;
			if ((x0 = this.StartX[i]) > endX)
			{
				if (this.IsReadOnly())
				{
					break;
				}
				continue;
			}
			int x1;
			if ((x1 = this.EndX[i]) < startX)
			{
				continue;
			}
			if (result < 0)
			{
				result = i;
			}
			if (x0 < startX)
			{
				if (x1 > endX)
				{
					// Both X ends stick out: the slot keeps X x0..startX-1 and X endX+1..x1
					// becomes a new entry with the same packed Y.
					int packed = this.PackedY[i];
					if (collect)
					{
						removed.SetEntry(startX, endX, packed);
					}
					if (this.CanModifyInPlace())
					{
						this.EnsureRoom(tail, 1);
						this.WriteEntry(tail++, endX + 1, x1, packed);
						if (i + 1 == this.Count)
						{
							this.Count--;
							this.EndX[i] = startX - 1;
							break;
						}
						this.RemoveAt(i);
						this.WriteEntry(this.Count, x0, startX - 1, packed);
						i--;
					}
					else
					{
						this.EndX[i] = startX - 1;
						if (this.IsReadOnly())
						{
							this.EnsureRoom(tail, 1);
							this.WriteEntry(tail++, endX + 1, x1, packed);
						}
						else
						{
							this.SetEntry(endX + 1, x1, packed);
						}
					}
				}
				else
				{
					// Only the side before startX sticks out, so the slot simply ends at startX -
					// 1.
					if (collect)
					{
						removed.SetEntry(startX, x1, this.PackedY[i]);
					}
					if (this.CanModifyInPlace())
					{
						if (i + 1 == this.Count)
						{
							this.Count--;
							this.EndX[i] = startX - 1;
							break;
						}
						int packed = this.PackedY[i];
						this.RemoveAt(i);
						this.WriteEntry(this.Count, x0, startX - 1, packed);
						i--;
					}
					else
					{
						this.EndX[i] = startX - 1;
					}
				}
			}
			else if (x1 > endX)
			{
				if (collect)
				{
					removed.SetEntry(x0, endX, this.PackedY[i]);
				}
				// Only the end sticks out, so the plain path sets StartX to endX + 1 in the slot;
				// under IsReadOnly or CanModifyInPlace the changed entry is moved behind the live
				// entries instead.
				if (!this.IsReadOnly() && !this.CanModifyInPlace())
				{
					this.StartX[i] = endX + 1;
				}
				else
				{
					if (i + 1 == this.Count)
					{
						this.Count--;
						this.StartX[i] = endX + 1;
						break;
					}
					int packed = this.PackedY[i];
					this.RemoveAt(i);
					this.WriteEntry(this.Count, endX + 1, x1, packed);
					i--;
				}
			}
			else
			{
				// Wholly inside the band: the entry is deleted and the staged block slides down
				// with it.
				if (collect)
				{
					removed.SetEntry(x0, x1, this.PackedY[i]);
				}
				tail--;
				this.RemoveEntry(i, tail);
				i--;
			}
		}
		if (result < 0)
		{
			return result;
		}
		if (tail > this.Count)
		{
			this.FillTo(tail);
		}
		return result;
	}

	/// <summary>
	/// Adds to target, for each entry overlapping Y startY..endY, the entry's full X range with the
	/// clipped Y range. The scan runs downward, so the returned index is the highest overlapping
	/// one, or -1.
	/// </summary>
	public int CopyRangeTo(int startY, int endY, RectangleSet target)
	{
		if (this.Count < 1)
		{
			return -1;
		}
		int result = -1;
		for (int i = this.Count - 1; i > -1; i--)
		{
			int y0 = this.PackedY[i];
			int y1 = LowPart(y0);
			if (y1 < startY)
			{
				continue;
			}
			if ((y0 = HighPart(y0)) > endY)
			{
				continue;
			}
			if (result < 0)
			{
				result = i;
			}
			target.AddRectangle(this.StartX[i], Math.Max(y0, startY), this.EndX[i], Math.Min(y1, endY));
		}
		return result;
	}

	/// <summary>
	/// Removes the Y band startY..endY from every entry at full width, leaving the part before
	/// startY in the slot and the part after endY as a new piece; removed, when not null, gets each
	/// cut-out part. Returns the highest overlapping index, or -1. Entry Y 0..9 with band 3..5
	/// becomes Y 0..2 plus Y 6..9.
	/// </summary>
	public int ClipRange(int startY, int endY, RectangleSet removed)
	{
		if (this.Count < 1)
		{
			return -1;
		}
		bool collect = removed != null;
		int result = -1;
		int tail = this.Count;
		for (int i = this.Count - 1; i > -1; i--)
		{
			int y0 = this.PackedY[i];
			int y1 = LowPart(y0);
			if (y1 < startY)
			{
				continue;
			}
			if ((y0 = HighPart(y0)) > endY)
			{
				continue;
			}
			if (result < 0)
			{
				result = i;
			}
			if (y0 < startY)
			{
				if (y1 > endY)
				{
					int x0 = this.StartX[i];
					int x1 = this.EndX[i];
					if (collect)
					{
						removed.AddRectangle(x0, startY, x1, endY);
					}
					if (this.CanModifyInPlace())
					{
						this.EnsureRoom(tail, 1);
						this.SetEntryFull(tail++, x0, endY + 1, x1, y1);
						if (i + 1 == this.Count)
						{
							this.Count--;
							this.PackedY[i] = PackRange(y0, startY - 1);
							break;
						}
						this.RemoveAt(i);
						this.SetEntryFull(this.Count, x0, y0, x1, startY - 1);
						i--;
					}
					else
					{
						this.PackedY[i] = PackRange(y0, startY - 1);
						if (this.IsReadOnly())
						{
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, x0, endY + 1, x1, y1);
						}
						else
						{
							this.AddRectangle(x0, endY + 1, x1, y1);
						}
					}
				}
				else
				{
					if (collect)
					{
						removed.AddRectangle(this.StartX[i], startY, this.EndX[i], y1);
					}
					if (this.CanModifyInPlace())
					{
						if (i + 1 == this.Count)
						{
							this.Count--;
							this.PackedY[i] = PackRange(y0, startY - 1);
							break;
						}
						int x0 = this.StartX[i];
						int x1 = this.EndX[i];
						this.RemoveAt(i);
						this.SetEntryFull(this.Count, x0, y0, x1, startY - 1);
						i--;
					}
					else
					{
						this.PackedY[i] = PackRange(y0, startY - 1);
					}
				}
			}
			else if (y1 > endY)
			{
				if (collect)
				{
					removed.AddRectangle(this.StartX[i], y0, this.EndX[i], endY);
				}
				if (this.IsReadOnly() || this.CanModifyInPlace())
				{
					if (i + 1 == this.Count)
					{
						this.Count--;
						this.PackedY[i] = PackRange(endY + 1, y1);
						break;
					}
					int x0 = this.StartX[i];
					int x1 = this.EndX[i];
					this.RemoveAt(i);
					this.SetEntryFull(this.Count, x0, endY + 1, x1, y1);
					i--;
				}
				else
				{
					this.PackedY[i] = PackRange(endY + 1, y1);
				}
			}
			else
			{
				if (collect)
				{
					removed.SetEntry(this.StartX[i], this.EndX[i], this.PackedY[i]);
				}
				tail--;
				this.RemoveEntry(i, tail);
				i--;
			}
		}
		if (result < 0)
		{
			return result;
		}
		if (tail > this.Count)
		{
			this.FillTo(tail);
		}
		return result;
	}

	/// <summary>
	/// Removes the single cell (x, y) from every entry containing it. The part before x stays in
	/// the slot at full height, column x before y and column x after y become pieces, and X x+1..x1
	/// at full height becomes another. Nothing is collected; the lowest containing index or -1 is
	/// returned. Entry X 0..4, Y 0..4 minus (2, 2) gives X 0..1, X 2 Y 0..1, X 2 Y 3..4 and X 3..4:
	/// 10 + 2 + 2 + 10 = 24 cells.
	/// </summary>
	public virtual int RemovePoint(int x, int y)
	{
		if (this.Count < 1)
		{
			return -1;
		}
		int result = -1;
		int tail = this.Count;
		for (int i = 0; i < this.Count; i++)
		{
			int x0;
			if ((x0 = this.StartX[i]) > x)
			{
				if (this.IsReadOnly())
				{
					break;
				}
				continue;
			}
			int x1;
			if ((x1 = this.EndX[i]) < x)
			{
				continue;
			}
			int y0 = this.PackedY[i];
			int y1 = LowPart(y0);
			if (y1 < y)
			{
				continue;
			}
			if ((y0 = HighPart(y0)) > y)
			{
				continue;
			}
			if (result < 0)
			{
				result = i;
			}
			// The nested tests on x0 == x, y0 == y, x1 == x and y1 == y pick which of those pieces
			// would be empty, and those are not made.
			if (x0 == x)
			{
				if (y0 == y)
				{
					if (x1 == x)
					{
						// A single-cell entry at (x, y) is deleted outright, sliding the staged
						// block down.
						if (y1 == y)
						{
							tail--;
							this.RemoveEntry(i, tail);
							i--;
						}
						else if (this.IsReadOnly() || this.CanModifyInPlace())
						{
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.PackedY[i] = PackRange(y + 1, y1);
								break;
							}
							this.RemoveAt(i);
							this.SetEntryFull(this.Count, x, y + 1, x, y1);
							i--;
						}
						else
						{
							this.PackedY[i] = PackRange(y + 1, y1);
						}
					}
					else if (y1 == y)
					{
						if (this.IsReadOnly() || this.CanModifyInPlace())
						{
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.StartX[i] = x + 1;
								break;
							}
							this.RemoveAt(i);
							this.SetEntryFull(this.Count, x + 1, y, x1, y1);
							i--;
						}
						else
						{
							this.StartX[i] = x + 1;
						}
					}
					else if (this.IsReadOnly() || this.CanModifyInPlace())
					{
						// The cell is the entry's start corner: the slot shrinks to column x after
						// y, and X x+1..x1 at full height becomes a new piece.
						this.EnsureRoom(tail, 1);
						this.SetEntryFull(tail++, x + 1, y0, x1, y1);
						if (i + 1 == this.Count)
						{
							this.Count--;
							this.EndX[i] = x;
							this.PackedY[i] = PackRange(y + 1, y1);
							break;
						}
						this.RemoveAt(i);
						this.SetEntryFull(this.Count, x, y + 1, x, y1);
						i--;
					}
					else
					{
						this.EndX[i] = x;
						this.PackedY[i] = PackRange(y + 1, y1);
						this.AddRectangle(x + 1, y0, x1, y1);
					}
				}
				else if (x1 == x)
				{
					if (y1 == y)
					{
						if (this.CanModifyInPlace())
						{
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.PackedY[i] = PackRange(y0, y - 1);
								break;
							}
							this.RemoveAt(i);
							this.SetEntryFull(this.Count, x, y0, x, y - 1);
							i--;
						}
						else
						{
							this.PackedY[i] = PackRange(y0, y - 1);
						}
					}
					else if (this.CanModifyInPlace())
					{
						this.EnsureRoom(tail, 1);
						this.SetEntryFull(tail++, x, y + 1, x, y1);
						if (i + 1 == this.Count)
						{
							this.Count--;
							this.PackedY[i] = PackRange(y0, y - 1);
							break;
						}
						this.RemoveAt(i);
						this.SetEntryFull(this.Count, x, y0, x, y - 1);
						i--;
					}
					else
					{
						this.PackedY[i] = PackRange(y0, y - 1);
						if (this.IsReadOnly())
						{
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, x, y + 1, x, y1);
						}
						else
						{
							this.AddRectangle(x, y + 1, x, y1);
						}
					}
				}
				else if (y1 == y)
				{
					if (this.CanModifyInPlace())
					{
						this.EnsureRoom(tail, 1);
						this.SetEntryFull(tail++, x + 1, y0, x1, y1);
						if (i + 1 == this.Count)
						{
							this.Count--;
							this.EndX[i] = x;
							this.PackedY[i] = PackRange(y0, y - 1);
							break;
						}
						this.RemoveAt(i);
						this.SetEntryFull(this.Count, x, y0, x, y - 1);
						i--;
					}
					else
					{
						this.EndX[i] = x;
						this.PackedY[i] = PackRange(y0, y - 1);
						if (this.IsReadOnly())
						{
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, x + 1, y0, x1, y1);
						}
						else
						{
							this.AddRectangle(x + 1, y0, x1, y1);
						}
					}
				}
				else if (this.CanModifyInPlace())
				{
					this.EnsureRoom(tail, 2);
					this.SetEntryFull(tail++, x, y + 1, x, y1);
					this.SetEntryFull(tail++, x + 1, y0, x1, y1);
					if (i + 1 == this.Count)
					{
						this.Count--;
						this.EndX[i] = x;
						this.PackedY[i] = PackRange(y0, y - 1);
						break;
					}
					this.RemoveAt(i);
					this.SetEntryFull(this.Count, x, y0, x, y - 1);
					i--;
				}
				else
				{
					this.EndX[i] = x;
					this.PackedY[i] = PackRange(y0, y - 1);
					if (this.IsReadOnly())
					{
						this.EnsureRoom(tail, 2);
						this.SetEntryFull(tail++, x, y + 1, x, y1);
						this.SetEntryFull(tail++, x + 1, y0, x1, y1);
					}
					else
					{
						this.AddRectangle(x, y + 1, x, y1);
						this.AddRectangle(x + 1, y0, x1, y1);
					}
				}
			}
			else if (x1 == x)
			{
				if (y0 == y)
				{
					if (y1 == y)
					{
						if (this.CanModifyInPlace())
						{
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.EndX[i] = x - 1;
								break;
							}
							this.RemoveAt(i);
							this.SetEntryFull(this.Count, x0, y0, x - 1, y1);
							i--;
						}
						else
						{
							this.EndX[i] = x - 1;
						}
					}
					else if (this.CanModifyInPlace())
					{
						this.EnsureRoom(tail, 1);
						this.SetEntryFull(tail++, x, y + 1, x, y1);
						if (i + 1 == this.Count)
						{
							this.Count--;
							this.EndX[i] = x - 1;
							break;
						}
						this.RemoveAt(i);
						this.SetEntryFull(this.Count, x0, y0, x - 1, y1);
						i--;
					}
					else
					{
						this.EndX[i] = x - 1;
						if (this.IsReadOnly())
						{
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, x, y + 1, x, y1);
						}
						else
						{
							this.AddRectangle(x, y + 1, x, y1);
						}
					}
				}
				else if (y1 == y)
				{
					if (this.CanModifyInPlace())
					{
						this.EnsureRoom(tail, 1);
						this.SetEntryFull(tail++, x, y0, x, y - 1);
						if (i + 1 == this.Count)
						{
							this.Count--;
							this.EndX[i] = x - 1;
							break;
						}
						this.RemoveAt(i);
						this.SetEntryFull(this.Count, x0, y0, x - 1, y1);
						i--;
					}
					else
					{
						this.EndX[i] = x - 1;
						if (this.IsReadOnly())
						{
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, x, y0, x, y - 1);
						}
						else
						{
							this.AddRectangle(x, y0, x, y - 1);
						}
					}
				}
				else if (this.CanModifyInPlace())
				{
					this.EnsureRoom(tail, 2);
					this.SetEntryFull(tail++, x, y0, x, y - 1);
					this.SetEntryFull(tail++, x, y + 1, x, y1);
					if (i + 1 == this.Count)
					{
						this.Count--;
						this.EndX[i] = x - 1;
						break;
					}
					this.RemoveAt(i);
					this.SetEntryFull(this.Count, x0, y0, x - 1, y1);
					i--;
				}
				else
				{
					this.EndX[i] = x - 1;
					if (this.IsReadOnly())
					{
						this.EnsureRoom(tail, 2);
						this.SetEntryFull(tail++, x, y0, x, y - 1);
						this.SetEntryFull(tail++, x, y + 1, x, y1);
					}
					else
					{
						this.AddRectangle(x, y0, x, y - 1);
						this.AddRectangle(x, y + 1, x, y1);
					}
				}
			}
			else if (y0 == y)
			{
				if (y1 == y)
				{
					if (this.CanModifyInPlace())
					{
						this.EnsureRoom(tail, 1);
						this.SetEntryFull(tail++, x + 1, y0, x1, y1);
						if (i + 1 == this.Count)
						{
							this.Count--;
							this.EndX[i] = x - 1;
							break;
						}
						this.RemoveAt(i);
						this.SetEntryFull(this.Count, x0, y0, x - 1, y1);
						i--;
					}
					else
					{
						this.EndX[i] = x - 1;
						if (this.IsReadOnly())
						{
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, x + 1, y0, x1, y1);
						}
						else
						{
							this.AddRectangle(x + 1, y0, x1, y1);
						}
					}
				}
				else if (this.CanModifyInPlace())
				{
					this.EnsureRoom(tail, 2);
					this.SetEntryFull(tail++, x, y + 1, x, y1);
					this.SetEntryFull(tail++, x + 1, y0, x1, y1);
					if (i + 1 == this.Count)
					{
						this.Count--;
						this.EndX[i] = x - 1;
						break;
					}
					this.RemoveAt(i);
					this.SetEntryFull(this.Count, x0, y0, x - 1, y1);
					i--;
				}
				else
				{
					this.EndX[i] = x - 1;
					if (this.IsReadOnly())
					{
						this.EnsureRoom(tail, 2);
						this.SetEntryFull(tail++, x, y + 1, x, y1);
						this.SetEntryFull(tail++, x + 1, y0, x1, y1);
					}
					else
					{
						this.AddRectangle(x, y + 1, x, y1);
						this.AddRectangle(x + 1, y0, x1, y1);
					}
				}
			}
			else if (y1 == y)
			{
				if (this.CanModifyInPlace())
				{
					this.EnsureRoom(tail, 2);
					this.SetEntryFull(tail++, x, y0, x, y - 1);
					this.SetEntryFull(tail++, x + 1, y0, x1, y1);
					if (i + 1 == this.Count)
					{
						this.Count--;
						this.EndX[i] = x - 1;
						break;
					}
					this.RemoveAt(i);
					this.SetEntryFull(this.Count, x0, y0, x - 1, y1);
					i--;
				}
				else
				{
					this.EndX[i] = x - 1;
					if (this.IsReadOnly())
					{
						this.EnsureRoom(tail, 2);
						this.SetEntryFull(tail++, x, y0, x, y - 1);
						this.SetEntryFull(tail++, x + 1, y0, x1, y1);
					}
					else
					{
						this.AddRectangle(x, y0, x, y - 1);
						this.AddRectangle(x + 1, y0, x1, y1);
					}
				}
			}
			else if (this.CanModifyInPlace())
			{
				this.EnsureRoom(tail, 3);
				this.SetEntryFull(tail++, x, y0, x, y - 1);
				this.SetEntryFull(tail++, x, y + 1, x, y1);
				this.SetEntryFull(tail++, x + 1, y0, x1, y1);
				if (i + 1 == this.Count)
				{
					this.Count--;
					this.EndX[i] = x - 1;
					break;
				}
				this.RemoveAt(i);
				this.SetEntryFull(this.Count, x0, y0, x - 1, y1);
				i--;
			}
			else
			{
				this.EndX[i] = x - 1;
				if (this.IsReadOnly())
				{
					this.EnsureRoom(tail, 3);
					this.SetEntryFull(tail++, x, y0, x, y - 1);
					this.SetEntryFull(tail++, x, y + 1, x, y1);
					this.SetEntryFull(tail++, x + 1, y0, x1, y1);
				}
				else
				{
					this.AddRectangle(x, y0, x, y - 1);
					this.AddRectangle(x, y + 1, x, y1);
					this.AddRectangle(x + 1, y0, x1, y1);
				}
			}
			// With ContinueScan false only the first containing entry is cut.
			if (!this.ContinueScan())
			{
				break;
			}
		}
		if (result < 0)
		{
			return result;
		}
		if (tail > this.Count)
		{
			this.FillTo(tail);
		}
		return result;
	}

	/// <summary>
	/// Moves X positions by delta, capping ends at limit and deleting entries whose new start
	/// passes limit. Entries starting at or after from shift as a whole, and an entry starting
	/// before from whose end is at least from - 1 and below limit has only its end stretched. With
	/// from 5, delta 2 and limit 100, X 5..8 becomes 7..10, X 2..4 becomes 2..6 and X 1..2 is left
	/// alone.
	/// </summary>
	public bool ShiftRows(int from, int delta, int limit)
	{
		if (this.Count < 1)
		{
			return false;
		}
		bool changed = false;
		// With from below 1 every entry shifts whole, except one starting at 0 and already
		// reaching limit.
		if (from < 1)
		{
			for (int i = this.Count - 1; i > -1; i--)
			{
				int start = this.StartX[i];
				int end = this.EndX[i];
				// With limit 100, X 0..100 keeps its bounds, while X 4..98 with delta 3 becomes
				// 7..100, its end capped.
				if (start != 0 || end < limit)
				{
					changed = true;
					if ((start += delta) > limit)
					{
						this.RemoveAt(i);
					}
					else
					{
						this.StartX[i] = start;
						this.EndX[i] = Math.Min(end + delta, limit);
					}
				}
			}
			return changed;
		}
		// Only entries whose start moved or which were deleted set the result; a stretched end
		// alone leaves it false.
		for (int i = this.Count - 1; i > -1; i--)
		{
			int start;
			if ((start = this.StartX[i]) >= from)
			{
				changed = true;
				if ((start += delta) > limit)
				{
					this.RemoveAt(i);
				}
				else
				{
					this.StartX[i] = start;
					int end;
					// An end already at or past limit stays where it is, so an entry reaching
					// limit is not pushed beyond it.
					if ((end = this.EndX[i]) < limit)
					{
						this.EndX[i] = Math.Min(end + delta, limit);
					}
				}
			}
			else
			{
				// For from 5, X 2..4 passes since 4 + 1 >= 5, while X 2..3 does not and keeps its
				// end.
				int end = this.EndX[i];
				if (end + 1 >= from && end < limit)
				{
					this.EndX[i] = Math.Min(end + delta, limit);
				}
			}
		}
		return changed;
	}

	/// <summary>
	/// Applies the X move of ShiftRows only inside the Y band startY..endY, cutting entries that
	/// cross the band's edges so their parts outside keep their X bounds. Returns true when
	/// anything changed. With from 5, delta 2, band Y 10..20 and limit 100, X 6..8, Y 12..15
	/// becomes X 8..10, while X 6..8, Y 15..25 adds X 8..10, Y 15..20 and keeps X 6..8, Y 21..25.
	/// </summary>
	public bool MoveRange(int from, int delta, int startY, int endY, int limit)
	{
		if (this.Count < 1)
		{
			return false;
		}
		bool changed = false;
		int tail = this.Count;
		// The loop runs downward from the last live entry, so pieces appended or staged during it
		// lie above i and are never visited.
		for (int i = tail - 1; i > -1; i--)
		{
			int packed = this.PackedY[i];
			int y1 = LowPart(packed);
			if (y1 < startY)
			{
				continue;
			}
			int y0;
			if ((y0 = HighPart(packed)) > endY)
			{
				continue;
			}
			int x0 = this.StartX[i];
			int x1 = this.EndX[i];
			// The entry starts inside the band; the first branch handles one lying wholly in it,
			// the second one running past endY.
			if (y0 >= startY)
			{
				if (y1 <= endY)
				{
					if (x0 >= from)
					{
						x0 += delta;
						// The new start passes limit, so the whole entry is deleted along with a
						// slide of the staged block.
						if (x0 > limit)
						{
							changed = true;
							tail--;
							this.RemoveEntry(i, tail);
							continue;
						}
						changed = true;
						if (this.IsReadOnly() || this.CanModifyInPlace())
						{
							if (i + 1 < this.Count)
							{
								this.RemoveAt(i);
								this.WriteEntry(this.Count, x0, Math.Min(x1 + delta, limit), packed);
								continue;
							}
							this.Count--;
						}
						this.StartX[i] = x0;
					}
					else
					{
						// The entry starts before from: only one whose end reaches from - 1 and is
						// below limit is stretched, to min(x1 + delta, limit).
						if (x1 + 1 < from || x1 >= limit)
						{
							continue;
						}
						if (this.CanModifyInPlace())
						{
							changed = true;
							this.RemoveAt(i);
							this.WriteEntry(this.Count, x0, Math.Min(x1 + delta, limit), packed);
							continue;
						}
					}
					changed = true;
					this.EndX[i] = Math.Min(x1 + delta, limit);
				}
				else if (this.AllowsSplit())
				{
					// The entry runs past endY: its band part, shifted in X, becomes a new piece,
					// and the slot keeps Y endY+1..y1 at the old X. An entry that starts before
					// from but reaches it instead gets an added piece X x1+1..min(x1 + delta,
					// limit) over its band rows.
					if (x0 >= from)
					{
						changed = true;
						if (x0 + delta <= limit)
						{
							if (this.IsReadOnly() || this.CanModifyInPlace())
							{
								this.EnsureRoom(tail, 1);
								this.SetEntryFull(tail++, x0 + delta, y0, Math.Min(x1 + delta, limit), endY);
								if (i + 1 < this.Count)
								{
									this.RemoveAt(i);
									this.SetEntryFull(this.Count, x0, endY + 1, x1, y1);
									continue;
								}
								this.Count--;
							}
							else
							{
								this.AddRectangle(x0 + delta, y0, Math.Min(x1 + delta, limit), endY);
							}
						}
						else if (this.IsReadOnly() || this.CanModifyInPlace())
						{
							if (i + 1 < this.Count)
							{
								this.RemoveAt(i);
								this.SetEntryFull(this.Count, x0, endY + 1, x1, y1);
								continue;
							}
							this.Count--;
						}
						this.PackedY[i] = PackRange(endY + 1, y1);
					}
					else if (x1 >= from && x1 < limit)
					{
						changed = true;
						if (this.IsReadOnly() || this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, x1 + 1, y0, Math.Min(x1 + delta, limit), endY);
						}
						else
						{
							this.AddRectangle(x1 + 1, y0, Math.Min(x1 + delta, limit), endY);
						}
					}
				}
			}
			else if (this.AllowsSplit())
			{
				// The entry starts before startY: the slot keeps Y y0..startY-1 at the old X, the
				// band part is shifted into a new piece, and when the entry also runs past endY
				// the part after endY is kept unshifted as another.
				if (y1 > endY)
				{
					if (x0 >= from)
					{
						changed = true;
						if (x0 + delta <= limit)
						{
							if (this.IsReadOnly() || this.CanModifyInPlace())
							{
								this.EnsureRoom(tail, 2);
								this.SetEntryFull(tail++, x0, endY + 1, x1, y1);
								this.SetEntryFull(tail++, x0 + delta, startY, Math.Min(x1 + delta, limit), endY);
							}
							else
							{
								this.AddRectangle(x0, endY + 1, x1, y1);
								this.AddRectangle(x0 + delta, startY, Math.Min(x1 + delta, limit), endY);
							}
						}
						else if (this.IsReadOnly() || this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, x0, endY + 1, x1, y1);
						}
						else
						{
							this.AddRectangle(x0, endY + 1, x1, y1);
						}
						if (this.CanModifyInPlace())
						{
							if (i + 1 < this.Count)
							{
								this.RemoveAt(i);
								this.SetEntryFull(this.Count, x0, y0, x1, startY - 1);
								continue;
							}
							this.Count--;
						}
						this.PackedY[i] = PackRange(y0, startY - 1);
					}
					else if (x1 >= from && x1 < limit)
					{
						changed = true;
						if (this.IsReadOnly() || this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, x1 + 1, startY, Math.Min(x1 + delta, limit), endY);
						}
						else
						{
							this.AddRectangle(x1 + 1, startY, Math.Min(x1 + delta, limit), endY);
						}
					}
				}
				else if (x0 >= from)
				{
					changed = true;
					if (x0 + delta <= limit)
					{
						if (this.IsReadOnly() || this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, x0 + delta, startY, Math.Min(x1 + delta, limit), y1);
						}
						else
						{
							this.AddRectangle(x0 + delta, startY, Math.Min(x1 + delta, limit), y1);
						}
					}
					if (this.CanModifyInPlace())
					{
						if (i + 1 < this.Count)
						{
							this.RemoveAt(i);
							this.SetEntryFull(this.Count, x0, y0, x1, startY - 1);
							continue;
						}
						this.Count--;
					}
					this.PackedY[i] = PackRange(y0, startY - 1);
				}
				else if (x1 >= from && x1 < limit)
				{
					changed = true;
					if (this.IsReadOnly() || this.CanModifyInPlace())
					{
						this.EnsureRoom(tail, 1);
						this.SetEntryFull(tail++, x1 + 1, startY, Math.Min(x1 + delta, limit), y1);
					}
					else
					{
						this.AddRectangle(x1 + 1, startY, Math.Min(x1 + delta, limit), y1);
					}
				}
			}
		}
		if (!changed)
		{
			return false;
		}
		if (tail > this.Count)
		{
			this.FillTo(tail);
		}
		return true;
	}

	/// <summary>
	/// The Y counterpart of ShiftRows, working on the packed bounds. With from 3, delta 2 and limit
	/// 50, Y 4..6 becomes 6..8, Y 1..2 is stretched to 1..4 and Y 1..1 is left alone; a new start
	/// past limit deletes the entry.
	/// </summary>
	public bool ShiftColumns(int from, int delta, int limit)
	{
		if (this.Count < 1)
		{
			return false;
		}
		bool changed = false;
		if (from < 1)
		{
			for (int i = this.Count - 1; i > -1; i--)
			{
				int packed = this.PackedY[i];
				int end = LowPart(packed);
				int start = HighPart(packed);
				if (start != 0 || end < limit)
				{
					changed = true;
					if ((start += delta) > limit)
					{
						this.RemoveAt(i);
					}
					else
					{
						this.PackedY[i] = PackRange(start, Math.Min(end + delta, limit));
					}
				}
			}
			return changed;
		}
		for (int i = this.Count - 1; i > -1; i--)
		{
			int packed = this.PackedY[i];
			int end = LowPart(packed);
			int start = HighPart(packed);
			// A moved start always has its end recomputed as min(end + delta, limit), even when
			// the end already reached limit.
			if (start >= from)
			{
				start += delta;
				if (start > limit)
				{
					this.RemoveAt(i);
					changed = true;
					continue;
				}
			}
			else if (end + 1 < from || end >= limit)
			{
				continue;
			}
			changed = true;
			this.PackedY[i] = PackRange(start, Math.Min(end + delta, limit));
		}
		return changed;
	}

	/// <summary>
	/// The Y counterpart of MoveRange: shifts Y by delta only for the parts of entries inside the X
	/// band startX..endX, cutting entries that cross the band's edges so their parts outside keep
	/// their Y bounds. Entries starting before from and reaching it are stretched in Y within the
	/// band. The scan runs forward and, under IsReadOnly, stops at the first entry starting past
	/// endX. Returns true when anything changed.
	/// </summary>
	public bool ShiftBlock(int from, int delta, int startX, int endX, int limit)
	{
		if (this.Count < 1)
		{
			return false;
		}
		bool changed = false;
		int tail = this.Count;
		for (int i = 0; i < this.Count; i++)
		{
			int x0 = this.StartX[i];
			if (x0 > endX)
			{
				if (this.IsReadOnly())
				{
					break;
				}
				continue;
			}
			int x1 = this.EndX[i];
			if (x1 < startX)
			{
				continue;
			}
			int packed = this.PackedY[i];
			int y1 = LowPart(packed);
			int y0 = HighPart(packed);
			if (x0 >= startX)
			{
				if (x1 <= endX)
				{
					// Under IsReadOnly an entry whose start Y moves is taken out and rewritten
					// behind the live entries rather than edited in its slot.
					bool moveToEnd = false;
					if (y0 >= from)
					{
						y0 += delta;
						if (y0 > limit)
						{
							changed = true;
							tail--;
							this.RemoveEntry(i, tail);
							i--;
							continue;
						}
						moveToEnd = this.IsReadOnly();
					}
					else if (y1 + 1 < from || y1 >= limit)
					{
						continue;
					}
					changed = true;
					if (moveToEnd || this.CanModifyInPlace())
					{
						if (i + 1 < this.Count)
						{
							this.RemoveAt(i);
							this.SetEntryFull(this.Count, x0, y0, x1, Math.Min(y1 + delta, limit));
							i--;
							continue;
						}
						this.Count--;
					}
					this.PackedY[i] = PackRange(y0, Math.Min(y1 + delta, limit));
				}
				else if (this.AllowsSplit())
				{
					// The entry starts inside the band but runs past endX: the part X x0..endX
					// shifted in Y becomes a new piece, and the slot keeps X endX+1..x1 with the
					// old Y.
					if (y0 >= from)
					{
						changed = true;
						if (y0 + delta <= limit)
						{
							if (this.IsReadOnly() || this.CanModifyInPlace())
							{
								this.EnsureRoom(tail, 1);
								this.SetEntryFull(tail++, x0, y0 + delta, endX, Math.Min(y1 + delta, limit));
								if (i + 1 < this.Count)
								{
									this.RemoveAt(i);
									this.WriteEntry(this.Count, endX + 1, x1, packed);
									i--;
									continue;
								}
								this.Count--;
							}
							else
							{
								this.AddRectangle(x0, y0 + delta, endX, Math.Min(y1 + delta, limit));
							}
						}
						else if (this.IsReadOnly() || this.CanModifyInPlace())
						{
							if (i + 1 < this.Count)
							{
								this.RemoveAt(i);
								this.WriteEntry(this.Count, endX + 1, x1, packed);
								i--;
								continue;
							}
							this.Count--;
						}
						this.StartX[i] = endX + 1;
					}
					else if (y1 >= from && y1 < limit)
					{
						changed = true;
						if (this.IsReadOnly() || this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, x0, y1 + 1, endX, Math.Min(y1 + delta, limit));
						}
						else
						{
							this.AddRectangle(x0, y1 + 1, endX, Math.Min(y1 + delta, limit));
						}
					}
				}
			}
			else if (this.AllowsSplit())
			{
				// The entry starts before startX. When its start Y is at or after from, the slot
				// keeps X x0..startX-1, the band part shifted in Y becomes a piece, and when the
				// entry runs past endX, X endX+1..x1 with the old Y becomes another.
				if (x1 > endX)
				{
					if (y0 >= from)
					{
						changed = true;
						if (y0 + delta <= limit)
						{
							if (this.IsReadOnly() || this.CanModifyInPlace())
							{
								this.EnsureRoom(tail, 2);
								this.SetEntryFull(tail++, startX, y0 + delta, endX, Math.Min(y1 + delta, limit));
								this.WriteEntry(tail++, endX + 1, x1, packed);
							}
							else
							{
								this.AddRectangle(startX, y0 + delta, endX, Math.Min(y1 + delta, limit));
								this.SetEntry(endX + 1, x1, packed);
							}
						}
						if (this.CanModifyInPlace())
						{
							if (i + 1 < this.Count)
							{
								this.RemoveAt(i);
								this.WriteEntry(this.Count, x0, startX - 1, packed);
								i--;
								continue;
							}
							this.Count--;
						}
						this.EndX[i] = startX - 1;
					}
					else if (y1 >= from && y1 < limit)
					{
						changed = true;
						if (this.IsReadOnly() || this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, startX, y1 + 1, endX, Math.Min(y1 + delta, limit));
						}
						else
						{
							this.AddRectangle(startX, y1 + 1, endX, Math.Min(y1 + delta, limit));
						}
					}
				}
				else if (y0 >= from)
				{
					changed = true;
					if (y0 + delta <= limit)
					{
						if (this.IsReadOnly() || this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, startX, y0 + delta, x1, Math.Min(y1 + delta, limit));
						}
						else
						{
							this.AddRectangle(startX, y0 + delta, x1, Math.Min(y1 + delta, limit));
						}
					}
					if (this.CanModifyInPlace())
					{
						if (i + 1 < this.Count)
						{
							this.RemoveAt(i);
							this.WriteEntry(this.Count, x0, startX - 1, packed);
							i--;
							continue;
						}
						this.Count--;
					}
					this.EndX[i] = startX - 1;
				}
				else if (y1 >= from && y1 < limit)
				{
					changed = true;
					if (this.IsReadOnly() || this.CanModifyInPlace())
					{
						this.EnsureRoom(tail, 1);
						this.SetEntryFull(tail++, startX, y1 + 1, x1, Math.Min(y1 + delta, limit));
					}
					else
					{
						this.AddRectangle(startX, y1 + 1, x1, Math.Min(y1 + delta, limit));
					}
				}
			}
		}
		if (!changed)
		{
			return false;
		}
		if (tail > this.Count)
		{
			this.FillTo(tail);
		}
		return true;
	}

	/// <summary>
	/// Closes a gap of count X positions at from in every entry except one starting at 0 and
	/// reaching limit. Entries past the gap move back by count, entries inside it are deleted, and
	/// entries around it lose the gap. With from 10 and count 3, X 20..25 becomes 17..22, X 11..12
	/// is deleted, X 12..20 becomes 10..17 and X 5..30 becomes 5..27. Returns true when anything
	/// changed.
	/// </summary>
	public bool ShrinkRange(int from, int count, int limit)
	{
		if (this.Count < 1)
		{
			return false;
		}
		bool changed = false;
		int tail = this.Count;
		int end = from + count;
		for (int i = tail - 1; i > -1; i--)
		{
			int x1;
			if ((x1 = this.EndX[i]) < from)
			{
				continue;
			}
			int x0;
			// An entry starting at 0 and reaching limit is left untouched.
			if ((x0 = this.StartX[i]) == 0 && x1 >= limit)
			{
				continue;
			}
			changed = true;
			if (x0 > end)
			{
				this.StartX[i] = x0 - count;
				this.EndX[i] = x1 - count;
			}
			else if (x0 > from)
			{
				// The entry starts after from: it is deleted when it also ends before end, and
				// otherwise starts again at from with its end moved back by count.
				if (x1 < end)
				{
					tail--;
					this.RemoveEntry(i, tail);
				}
				else if (this.IsReadOnly() || this.CanModifyInPlace())
				{
					if (i + 1 == this.Count)
					{
						this.Count--;
						this.StartX[i] = from;
						this.EndX[i] = x1 - count;
					}
					else
					{
						int packed = this.PackedY[i];
						this.RemoveAt(i);
						this.WriteEntry(this.Count, from, x1 - count, packed);
					}
				}
				else
				{
					this.StartX[i] = from;
					this.EndX[i] = x1 - count;
				}
			}
			else if (x0 == from && x1 < end)
			{
				// An entry starting at from and ending before end lies inside the gap and is
				// deleted.
				tail--;
				this.RemoveEntry(i, tail);
			}
			else if (this.CanModifyInPlace())
			{
				if (i + 1 == this.Count)
				{
					this.Count--;
					this.EndX[i] = (x1 > end) ? (x1 - count) : from;
				}
				else
				{
					int packed = this.PackedY[i];
					this.RemoveAt(i);
					this.WriteEntry(this.Count, x0, (x1 > end) ? (x1 - count) : from, packed);
				}
			}
			else
			{
				// The entry starts at or before from and reaches it: its end moves back by count
				// when it passes end, or is set to from.
				this.EndX[i] = (x1 > end) ? (x1 - count) : from;
			}
		}
		if (!changed)
		{
			return false;
		}
		if (tail > this.Count)
		{
			this.FillTo(tail);
		}
		return true;
	}

	/// <summary>
	/// The banded form of ShrinkRange: the count X positions at from are closed only within Y
	/// startY..endY. Entries wholly inside the band shrink as in ShrinkRange; entries crossing the
	/// band's edges keep their parts outside the band unchanged and get a shrunk band part, or lose
	/// it when it lay in the gap. With from 10, count 3 and band Y 0..5, X 20..25, Y 0..9 gives X
	/// 17..22, Y 0..5 and keeps X 20..25, Y 6..9. Returns true when any entry overlapped.
	/// </summary>
	public bool ShrinkBlock(int from, int count, int startY, int endY, int limit)
	{
		if (this.Count < 1)
		{
			return false;
		}
		bool changed = false;
		int end = from + count;
		int tail = this.Count;
		for (int i = tail - 1; i > -1; i--)
		{
			int x1 = this.EndX[i];
			if (x1 < from)
			{
				continue;
			}
			int packed = this.PackedY[i];
			int y1 = LowPart(packed);
			if (y1 < startY)
			{
				continue;
			}
			int y0 = HighPart(packed);
			if (y0 > endY)
			{
				continue;
			}
			int x0 = this.StartX[i];
			changed = true;
			// The entry starts inside the band; the first branch handles one lying wholly in it,
			// the others one running past endY.
			if (y0 >= startY)
			{
				if (y1 <= endY)
				{
					if (x0 > from)
					{
						if (x1 < end)
						{
							tail--;
							this.RemoveEntry(i, tail);
						}
						else if (this.IsReadOnly() || this.CanModifyInPlace())
						{
							if (i + 1 == this.Count)
							{
								this.Count--;
							}
							else
							{
								this.RemoveAt(i);
								this.PackedY[this.Count] = packed;
							}
							this.StartX[this.Count] = (x0 > end) ? (x0 - count) : from;
							this.EndX[this.Count] = x1 - count;
						}
						else
						{
							this.StartX[i] = (x0 > end) ? (x0 - count) : from;
							this.EndX[i] = x1 - count;
						}
					}
					else if (x0 == from && x1 < end)
					{
						tail--;
						this.RemoveEntry(i, tail);
					}
					else if (this.CanModifyInPlace())
					{
						if (i + 1 == this.Count)
						{
							this.Count--;
						}
						else
						{
							this.RemoveAt(i);
							this.PackedY[this.Count] = packed;
						}
						this.EndX[this.Count] = (x1 > end) ? (x1 - count) : from;
					}
					else
					{
						this.EndX[i] = (x1 > end) ? (x1 - count) : from;
					}
				}
				else if (x0 < from)
				{
					// The entry runs past endY and starts before from: the band part keeps x0 and
					// ends at from - 1 or x1 - count, and Y endY+1..y1 keeps the old X.
					if (this.CanModifyInPlace())
					{
						this.RemoveAt(i);
						this.EndX[this.Count] = (x1 < end) ? (from - 1) : (x1 - count);
						this.PackedY[this.Count] = PackRange(y0, endY);
						if (i < this.Count)
						{
							this.StartX[this.Count] = x0;
						}
						this.EnsureRoom(tail, 1);
						this.SetEntryFull(tail++, x0, endY + 1, x1, y1);
					}
					else if (this.IsReadOnly())
					{
						this.EndX[i] = (x1 < end) ? (from - 1) : (x1 - count);
						this.PackedY[i] = PackRange(y0, endY);
						this.EnsureRoom(tail, 1);
						this.SetEntryFull(tail++, x0, endY + 1, x1, y1);
					}
					else
					{
						this.AddRectangle(x0, y0, (x1 < end) ? (from - 1) : (x1 - count), endY);
						this.PackedY[i] = PackRange(endY + 1, y1);
					}
				}
				else if (x1 >= end)
				{
					if (this.IsReadOnly() || this.CanModifyInPlace())
					{
						this.RemoveAt(i);
						this.SetEntryFull(this.Count, (x0 >= end) ? (x0 - count) : from, y0, x1 - count, endY);
						this.EnsureRoom(tail, 1);
						this.SetEntryFull(tail++, x0, endY + 1, x1, y1);
					}
					else
					{
						this.AddRectangle((x0 >= end) ? (x0 - count) : from, y0, x1 - count, endY);
						this.PackedY[i] = PackRange(endY + 1, y1);
					}
				}
				else if (this.IsReadOnly() || this.CanModifyInPlace())
				{
					this.RemoveAt(i);
					this.PackedY[this.Count] = PackRange(endY + 1, y1);
					if (i < this.Count)
					{
						this.StartX[this.Count] = x0;
						this.EndX[this.Count] = x1;
					}
				}
				else
				{
					this.PackedY[i] = PackRange(endY + 1, y1);
				}
			}
			else
			{
				// newStart and newEnd hold the shrunk X span of the band part, with -1 meaning
				// that part lay wholly in the gap and is dropped. For X 5..20 with from 10 and
				// count 3 they are 5 and 17.
				int newStart = -1;
				int newEnd = -1;
				if (x0 < from)
				{
					newStart = x0;
					newEnd = (x1 < end) ? (from - 1) : (x1 - count);
				}
				else if (x0 >= end)
				{
					newStart = x0 - count;
					newEnd = x1 - count;
				}
				else if (x1 >= end)
				{
					newStart = from;
					newEnd = x1 - count;
				}
				// The slot keeps Y y0..startY-1 at the old X, the shrunk band part covers
				// startY..endY, and when the entry runs past endY the rest, Y endY+1..y1, keeps
				// the old X as well.
				if (y1 > endY)
				{
					if (newStart > -1)
					{
						if (this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, 2);
							if (newStart < x0)
							{
								this.RemoveAt(i);
								this.SetEntryFull(this.Count, newStart, startY, newEnd, endY);
								this.SetEntryFull(tail++, x0, y0, x1, startY - 1);
							}
							else
							{
								if (i + 1 == this.Count)
								{
									this.Count--;
									this.PackedY[i] = PackRange(y0, startY - 1);
								}
								else
								{
									this.RemoveAt(i);
									this.SetEntryFull(this.Count, x0, y0, x1, startY - 1);
								}
								this.SetEntryFull(tail++, newStart, startY, newEnd, endY);
							}
							this.SetEntryFull(tail++, x0, endY + 1, x1, y1);
						}
						else
						{
							this.PackedY[i] = PackRange(y0, startY - 1);
							if (this.IsReadOnly())
							{
								this.EnsureRoom(tail, 2);
								this.SetEntryFull(tail++, newStart, startY, newEnd, endY);
								this.SetEntryFull(tail++, x0, endY + 1, x1, y1);
							}
							else
							{
								this.AddRectangle(newStart, startY, newEnd, endY);
								this.AddRectangle(x0, endY + 1, x1, y1);
							}
						}
					}
					else if (this.CanModifyInPlace())
					{
						if (i + 1 == this.Count)
						{
							this.Count--;
							this.PackedY[i] = PackRange(y0, startY - 1);
						}
						else
						{
							this.RemoveAt(i);
							this.SetEntryFull(this.Count, x0, y0, x1, startY - 1);
						}
					}
					else
					{
						this.PackedY[i] = PackRange(y0, startY - 1);
					}
				}
				else if (newStart > -1)
				{
					if (this.CanModifyInPlace())
					{
						if (newStart < x0)
						{
							this.RemoveAt(i);
							this.SetEntryFull(this.Count, newStart, startY, newEnd, y1);
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, x0, y0, x1, startY - 1);
						}
						else
						{
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.PackedY[i] = PackRange(y0, startY - 1);
							}
							else
							{
								this.RemoveAt(i);
								this.SetEntryFull(this.Count, x0, y0, x1, startY - 1);
							}
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, newStart, startY, newEnd, y1);
						}
					}
					else
					{
						if (this.IsReadOnly())
						{
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, newStart, startY, newEnd, y1);
						}
						else
						{
							this.AddRectangle(newStart, startY, newEnd, y1);
						}
						this.PackedY[i] = PackRange(y0, startY - 1);
					}
				}
				else if (this.CanModifyInPlace())
				{
					if (i + 1 == this.Count)
					{
						this.Count--;
						this.PackedY[i] = PackRange(y0, startY - 1);
					}
					else
					{
						this.RemoveAt(i);
						this.SetEntryFull(this.Count, x0, y0, x1, startY - 1);
					}
				}
				else
				{
					this.PackedY[i] = PackRange(y0, startY - 1);
				}
			}
		}
		if (!changed)
		{
			return false;
		}
		if (tail > this.Count)
		{
			this.FillTo(tail);
		}
		return true;
	}

	/// <summary>
	/// The Y counterpart of ShrinkRange, closing a gap of count Y positions at from. With from 10
	/// and count 3, Y 20..25 becomes 17..22, Y 11..12 is deleted and Y 5..30 becomes 5..27. Returns
	/// true when anything changed.
	/// </summary>
	public bool MoveRows(int from, int count, int limit)
	{
		if (this.Count < 1)
		{
			return false;
		}
		bool changed = false;
		int tail = this.Count;
		int end = from + count;
		for (int i = tail - 1; i > -1; i--)
		{
			int packed = this.PackedY[i];
			int y1 = LowPart(packed);
			if (y1 < from)
			{
				continue;
			}
			int y0 = HighPart(packed);
			// An entry starting at Y 0 and reaching limit is skipped.
			if (y0 == 0 && y1 >= limit)
			{
				continue;
			}
			changed = true;
			// Past the gap both Y bounds move back by count.
			if (y0 > end)
			{
				this.PackedY[i] = PackRange(y0 - count, y1 - count);
			}
			else if (y0 > from)
			{
				if (y1 < end)
				{
					tail--;
					this.RemoveEntry(i, tail);
				}
				else if (this.IsReadOnly() || this.CanModifyInPlace())
				{
					if (i + 1 == this.Count)
					{
						this.Count--;
						this.PackedY[i] = PackRange(from, y1 - count);
					}
					else
					{
						int x0 = this.StartX[i];
						int x1 = this.EndX[i];
						this.RemoveAt(i);
						this.SetEntryFull(this.Count, x0, from, x1, y1 - count);
					}
				}
				else
				{
					this.PackedY[i] = PackRange(from, y1 - count);
				}
			}
			else if (y0 == from && y1 < end)
			{
				tail--;
				this.RemoveEntry(i, tail);
			}
			else if (this.CanModifyInPlace())
			{
				if (i + 1 == this.Count)
				{
					this.Count--;
					this.PackedY[i] = PackRange(y0, (y1 > end) ? (y1 - count) : from);
				}
				else
				{
					int x0 = this.StartX[i];
					int x1 = this.EndX[i];
					this.RemoveAt(i);
					this.SetEntryFull(this.Count, x0, y0, x1, (y1 > end) ? (y1 - count) : from);
				}
			}
			else
			{
				this.PackedY[i] = PackRange(y0, (y1 > end) ? (y1 - count) : from);
			}
		}
		if (!changed)
		{
			return false;
		}
		if (tail > this.Count)
		{
			this.FillTo(tail);
		}
		return true;
	}

	/// <summary>
	/// The banded form of MoveRows: count Y positions at from are closed only within X
	/// startX..endX. Entries wholly inside the band shrink as in MoveRows; entries crossing the
	/// band's edges are cut so their parts outside keep their Y bounds. The scan runs forward and,
	/// under IsReadOnly, stops at the first entry starting past endX. Returns true when any entry
	/// was touched.
	/// </summary>
	public bool ShrinkRows(int from, int count, int startX, int endX, int limit)
	{
		if (this.Count < 1)
		{
			return false;
		}
		bool changed = false;
		int end = from + count;
		int tail = this.Count;
		for (int i = 0; i < this.Count; i++)
		{
			int x0;
			if ((x0 = this.StartX[i]) > endX)
			{
				if (this.IsReadOnly())
				{
					break;
				}
				continue;
			}
			int x1;
			if ((x1 = this.EndX[i]) < startX)
			{
				continue;
			}
			int packed = this.PackedY[i];
			int y1 = LowPart(packed);
			if (y1 < from)
			{
				continue;
			}
			int y0 = HighPart(packed);
			if (y0 == 0 && y1 >= limit)
			{
				continue;
			}
			changed = true;
			if (x0 >= startX)
			{
				if (x1 <= endX)
				{
					if (y0 > end)
					{
						this.PackedY[i] = PackRange(y0 - count, y1 - count);
					}
					else if (y0 > from)
					{
						if (y1 < end)
						{
							tail--;
							this.RemoveEntry(i, tail);
							i--;
						}
						else if (this.IsReadOnly() || this.CanModifyInPlace())
						{
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.PackedY[i] = PackRange(from, y1 - count);
								break;
							}
							this.RemoveAt(i);
							i--;
							this.SetEntryFull(this.Count, x0, from, x1, y1 - count);
						}
						else
						{
							this.PackedY[i] = PackRange(from, y1 - count);
						}
					}
					else if (y0 == from && y1 < end)
					{
						tail--;
						this.RemoveEntry(i, tail);
						i--;
					}
					else if (this.CanModifyInPlace())
					{
						if (i == this.Count)
						{
							this.Count--;
							this.PackedY[i] = PackRange(y0, (y1 > end) ? (y1 - count) : from);
							break;
						}
						this.RemoveAt(i);
						i--;
						this.SetEntryFull(this.Count, x0, y0, x1, (y1 > end) ? (y1 - count) : from);
					}
					else
					{
						this.PackedY[i] = PackRange(y0, (y1 > end) ? (y1 - count) : from);
					}
				}
				else if (this.AllowsSplit())
				{
					// The entry starts inside the band but runs past endX: the band part X
					// x0..endX gets the shrunk Y, or vanishes when it lay in the gap, and the slot
					// keeps X endX+1..x1 with the old Y.
					if (y0 < from)
					{
						if (this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, 1);
							this.WriteEntry(tail++, endX + 1, x1, packed);
							if (i == this.Count)
							{
								this.Count--;
								this.EndX[i] = endX;
								this.PackedY[i] = PackRange(y0, (y1 < end) ? (from - 1) : (y1 - count));
								break;
							}
							this.RemoveAt(i);
							i--;
							this.SetEntryFull(this.Count, x0, y0, endX, (y1 < end) ? (from - 1) : (y1 - count));
						}
						else if (this.IsReadOnly())
						{
							this.EndX[i] = endX;
							this.PackedY[i] = PackRange(y0, (y1 < end) ? (from - 1) : (y1 - count));
							this.EnsureRoom(tail, 1);
							this.WriteEntry(tail++, endX + 1, x1, packed);
						}
						else
						{
							this.AddRectangle(x0, y0, endX, (y1 < end) ? (from - 1) : (y1 - count));
							this.StartX[i] = endX + 1;
						}
					}
					else if (y1 >= end)
					{
						if (this.IsReadOnly() || this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, 1);
							this.WriteEntry(tail++, endX + 1, x1, this.PackedY[i]);
							if (i == this.Count)
							{
								this.Count--;
								this.EndX[i] = endX;
								this.PackedY[i] = PackRange((y0 >= end) ? (y0 - count) : from, y1 - count);
								break;
							}
							this.RemoveAt(i);
							i--;
							this.SetEntryFull(this.Count, x0, (y0 >= end) ? (y0 - count) : from, endX, y1 - count);
						}
						else
						{
							this.AddRectangle(x0, (y0 >= end) ? (y0 - count) : from, endX, y1 - count);
							this.StartX[i] = endX + 1;
						}
					}
					else if (this.IsReadOnly() || this.CanModifyInPlace())
					{
						if (i == this.Count)
						{
							this.Count--;
							this.StartX[i] = endX + 1;
							break;
						}
						this.RemoveAt(i);
						i--;
						this.WriteEntry(this.Count, endX + 1, x1, packed);
					}
					else
					{
						this.StartX[i] = endX + 1;
					}
				}
			}
			else if (this.AllowsSplit())
			{
				// newStart and newEnd are the shrunk Y span of the band part, with -1 when it lay
				// in the gap. The slot keeps X x0..startX-1 and, when the entry runs past endX, X
				// endX+1..x1 becomes its own piece with the old Y.
				int newStart = -1;
				int newEnd = -1;
				if (y0 < from)
				{
					newStart = y0;
					newEnd = (y1 < end) ? (from - 1) : (y1 - count);
				}
				else if (y0 >= end)
				{
					newStart = y0 - count;
					newEnd = y1 - count;
				}
				else if (y1 >= end)
				{
					newStart = from;
					newEnd = y1 - count;
				}
				if (x1 > endX)
				{
					if (newStart > -1)
					{
						if (this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, 2);
							this.SetEntryFull(tail++, startX, newStart, endX, newEnd);
							this.WriteEntry(tail++, endX + 1, x1, packed);
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.EndX[i] = startX - 1;
								break;
							}
							this.RemoveAt(i);
							i--;
							this.WriteEntry(this.Count, x0, startX - 1, packed);
							continue;
						}
						if (this.IsReadOnly())
						{
							this.EnsureRoom(tail, 2);
							this.SetEntryFull(tail++, startX, newStart, endX, newEnd);
							this.WriteEntry(tail++, endX + 1, x1, packed);
						}
						else
						{
							this.AddRectangle(startX, newStart, endX, newEnd);
							this.SetEntry(endX + 1, x1, packed);
						}
					}
					else
					{
						if (this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, 1);
							this.WriteEntry(tail++, endX + 1, x1, packed);
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.EndX[i] = startX - 1;
								break;
							}
							this.RemoveAt(i);
							i--;
							this.WriteEntry(this.Count, x0, startX - 1, packed);
							continue;
						}
						if (this.IsReadOnly())
						{
							this.EnsureRoom(tail, 1);
							this.WriteEntry(tail++, endX + 1, x1, packed);
						}
						else
						{
							this.SetEntry(endX + 1, x1, packed);
						}
					}
					this.EndX[i] = startX - 1;
				}
				else
				{
					if (newStart > -1)
					{
						if (this.CanModifyInPlace())
						{
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, startX, newStart, x1, newEnd);
							if (i + 1 == this.Count)
							{
								this.Count--;
								this.EndX[i] = startX - 1;
								break;
							}
							this.RemoveAt(i);
							i--;
							this.WriteEntry(this.Count, x0, startX - 1, packed);
							continue;
						}
						if (this.IsReadOnly())
						{
							this.EnsureRoom(tail, 1);
							this.SetEntryFull(tail++, startX, newStart, x1, newEnd);
						}
						else
						{
							this.AddRectangle(startX, newStart, x1, newEnd);
						}
					}
					else if (this.CanModifyInPlace())
					{
						if (i + 1 == this.Count)
						{
							this.Count--;
							this.EndX[i] = startX - 1;
							break;
						}
						this.RemoveAt(i);
						i--;
						this.WriteEntry(this.Count, x0, startX - 1, packed);
						continue;
					}
					this.EndX[i] = startX - 1;
				}
			}
		}
		if (!changed)
		{
			return false;
		}
		if (tail > this.Count)
		{
			this.FillTo(tail);
		}
		return true;
	}

	/// <summary>
	/// Appends range as a new entry through AddRectangle; nothing is taken out of the set.
	/// </summary>
	public void RemoveRect(CellRange6 range)
	{
		this.AddRectangle(range.bhlw, range.bhly, range.bhlx, range.bhlz);
	}

	/// <summary>
	/// Appends the single cell (x, y) as an entry whose start and end are equal, growing first when
	/// full.
	/// </summary>
	public void AppendPair(int x, int y)
	{
		if (this.Count == this.StartX.Length)
		{
			this.Grow();
		}
		this.SetEntryAt(this.Count, x, y);
		this.Count++;
	}

	/// <summary>
	/// Appends one rectangle at slot Count, doubling the arrays first when they are full.
	/// </summary>
	public void AddRectangle(int startX, int startY, int endX, int endY)
	{
		if (this.Count == this.StartX.Length)
		{
			this.Grow();
		}
		this.SetEntryFull(this.Count, startX, startY, endX, endY);
		this.Count++;
	}

	/// <summary>
	/// Empties the set. New arrays are made only for a positive capacity that differs from the
	/// current length; otherwise the old arrays are reused, so a zero or negative capacity just
	/// clears.
	/// </summary>
	public void ResetCapacity(int capacity)
	{
		this.Count = 0;
		if (capacity > 0 && capacity != this.StartX.Length)
		{
			this.StartX = new int[capacity];
			this.EndX = new int[capacity];
			this.PackedY = new int[capacity];
		}
	}

	/// <summary>
	/// Number of live entries.
	/// </summary>
	public int Size()
	{
		return this.Count;
	}

	/// <summary>
	/// Reading decodes slot index with the same shifts as HighPart and LowPart. Writing goes
	/// through SetRectAt and leaves Count alone, so the slot must already exist.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public CellRange6 this[int index]
	{
		get
		{
			int packed = this.PackedY[index];
			return CellRange6.bhma(this.StartX[index], packed >> 16, this.EndX[index], packed & 0xFFFF);
		}
		set
		{
			this.SetRectAt(index, value);
		}
	}

	/// <summary>
	/// Inserts range as a new entry at index, moving entries index..Count-1 up one slot; an index
	/// equal to Count appends.
	/// </summary>
	public void SetRect(int index, CellRange6 range)
	{
		this.InsertEntry(index, range.bhlw, range.bhlx, PackRange(range.bhly, range.bhlz));
	}

	/// <summary>
	/// Inserts the given bounds as a new entry at index, as SetRect does.
	/// </summary>
	public void SetPacked(int index, int startX, int startY, int endX, int endY)
	{
		this.InsertEntry(index, startX, endX, PackRange(startY, endY));
	}

	/// <summary>
	/// Deletes slot index by sliding the higher live entries down one and lowering Count. Slots
	/// past Count are not moved, which the editing loops rely on when they rewrite the freed slot
	/// at Count.
	/// </summary>
	public void RemoveAt(int index)
	{
		this.Count--;
		if (index != this.Count)
		{
			Array.Copy(this.StartX, index + 1, this.StartX, index, this.Count - index);
			Array.Copy(this.EndX, index + 1, this.EndX, index, this.Count - index);
			Array.Copy(this.PackedY, index + 1, this.PackedY, index, this.Count - index);
		}
	}

	/// <summary>
	/// Deletes length entries from index. When they reach the end the set is simply cut at index,
	/// and an index at or past Count does nothing. With 10 entries, index 3 and length 4, entries
	/// 7..9 move to 3..5 and Count becomes 6.
	/// </summary>
	public void RemoveSpan(int index, int length)
	{
		if (index >= this.Count)
		{
			return;
		}
		int next = index + length;
		if (next >= this.Count)
		{
			this.Count = index;
			return;
		}
		this.Count -= length;
		Array.Copy(this.StartX, next, this.StartX, index, this.Count - index);
		Array.Copy(this.EndX, next, this.EndX, index, this.Count - index);
		Array.Copy(this.PackedY, next, this.PackedY, index, this.Count - index);
	}

	/// <summary>
	/// Grows to the larger of 2 * Count and capacity when capacity exceeds the length, copying the
	/// live entries; 5 entries in 8 slots asked for 9 get 10 slots.
	/// </summary>
	public void EnsureCapacity(int capacity)
	{
		if (capacity <= this.StartX.Length)
		{
			return;
		}
		int size = Math.Max(this.Count << 1, capacity);
		int[] array = new int[size];
		Array.Copy(this.StartX, 0, array, 0, this.Count);
		this.StartX = array;
		array = new int[size];
		Array.Copy(this.EndX, 0, array, 0, this.Count);
		this.EndX = array;
		array = new int[size];
		Array.Copy(this.PackedY, 0, array, 0, this.Count);
		this.PackedY = array;
	}

	/// <summary>
	/// Entry-by-entry equality in slot order, comparing packed Y whole; the same rectangles in
	/// another order count as different.
	/// </summary>
	public bool ContentEquals(RectangleSet other)
	{
		if (this.Count != other.Count)
		{
			return false;
		}
		for (int i = this.Count - 1; i > -1; i--)
		{
			if (this.StartX[i] != other.StartX[i] || this.EndX[i] != other.EndX[i] || this.PackedY[i] != other.PackedY[i])
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Cuts the entry at index down to its overlap with range and appends the cut-off parts as new
	/// entries, returning true when the entry changed. The X strips take the full height, then the
	/// Y parts take the narrowed width. Entry X 0..9, Y 0..9 with range X 3..5, Y 3..5 appends X
	/// 0..2, X 6..9, X 3..5 Y 0..2 and X 3..5 Y 6..9, leaving X 3..5, Y 3..5 in the slot. No
	/// overlap, or an entry already inside range, returns false.
	/// </summary>
	internal bool SubtractFromEntry(int index, CellRange6 range)
	{
		int x0 = this.StartX[index];
		if (range.bhlx < x0)
		{
			return false;
		}
		int x1 = this.EndX[index];
		if (range.bhlw > x1)
		{
			return false;
		}
		int y0 = this.PackedY[index];
		int y1 = LowPart(y0);
		if (range.bhly > y1)
		{
			return false;
		}
		y0 = HighPart(y0);
		if (range.bhlz < y0)
		{
			return false;
		}
		bool result = false;
		if (range.bhlw > x0)
		{
			result = true;
			this.AddRectangle(x0, y0, range.bhlw - 1, y1);
			this.StartX[index] = range.bhlw;
		}
		if (range.bhlx < x1)
		{
			result = true;
			this.AddRectangle(range.bhlx + 1, y0, x1, y1);
			this.EndX[index] = range.bhlx;
		}
		// The width is read again because the X strips may have narrowed it; AddRectangle may also
		// have grown the arrays, but index still names the same slot.
		x0 = this.StartX[index];
		x1 = this.EndX[index];
		if (range.bhly > y0)
		{
			result = true;
			this.AddRectangle(x0, y0, x1, range.bhly - 1);
			if (range.bhlz < y1)
			{
				this.AddRectangle(x0, range.bhlz + 1, x1, y1);
				this.PackedY[index] = PackRange(range.bhly, range.bhlz);
			}
			else
			{
				this.PackedY[index] = PackRange(range.bhly, y1);
			}
		}
		else if (range.bhlz < y1)
		{
			result = true;
			// RemoveRect appends here, just as AddRectangle does.
			this.RemoveRect(CellRange6.bhma(x0, range.bhlz + 1, x1, y1));
			this.PackedY[index] = PackRange(y0, range.bhlz);
		}
		return result;
	}

	/// <summary>
	/// Appends an entry whose Y bounds are already packed, growing first when full.
	/// </summary>
	protected void SetEntry(int startX, int endX, int packedY)
	{
		if (this.Count == this.StartX.Length)
		{
			this.Grow();
		}
		this.WriteEntry(this.Count, startX, endX, packedY);
		this.Count++;
	}

	/// <summary>
	/// Inserts at index. When the arrays are full they are doubled and the entries before and after
	/// index are copied straight to their final places, leaving the gap in one pass; otherwise the
	/// higher entries are shifted up in place.
	/// </summary>
	protected void InsertEntry(int index, int startX, int endX, int packedY)
	{
		if (this.Count == this.StartX.Length)
		{
			int size = this.Count << 1;
			int[] newStartX = new int[size];
			int[] newEndX = new int[size];
			int[] newPackedY = new int[size];
			if (index > 0)
			{
				Array.Copy(this.StartX, 0, newStartX, 0, index);
				Array.Copy(this.EndX, 0, newEndX, 0, index);
				Array.Copy(this.PackedY, 0, newPackedY, 0, index);
			}
			if (index < this.Count)
			{
				size = this.Count - index;
				Array.Copy(this.StartX, index, newStartX, index + 1, size);
				Array.Copy(this.EndX, index, newEndX, index + 1, size);
				Array.Copy(this.PackedY, index, newPackedY, index + 1, size);
			}
			this.StartX = newStartX;
			this.EndX = newEndX;
			this.PackedY = newPackedY;
		}
		else if (index < this.Count)
		{
			int length = this.Count - index;
			Array.Copy(this.StartX, index, this.StartX, index + 1, length);
			Array.Copy(this.EndX, index, this.EndX, index + 1, length);
			Array.Copy(this.PackedY, index, this.PackedY, index + 1, length);
		}
		this.Count++;
		this.WriteEntry(index, startX, endX, packedY);
	}

	/// <summary>
	/// Swaps the values of two slots in all three arrays.
	/// </summary>
	protected void SwapEntries(int first, int second)
	{
		int value = this.StartX[second];
		this.StartX[second] = this.StartX[first];
		this.StartX[first] = value;
		value = this.EndX[second];
		this.EndX[second] = this.EndX[first];
		this.EndX[first] = value;
		value = this.PackedY[second];
		this.PackedY[second] = this.PackedY[first];
		this.PackedY[first] = value;
	}

	/// <summary>
	/// Makes sure the arrays hold used + extra slots, growing to the larger of 2 * Count and that
	/// sum. It copies used slots, not Count, so pieces already staged between Count and tail
	/// survive the growth; the loops pass tail as used.
	/// </summary>
	protected void EnsureRoom(int used, int extra)
	{
		extra += used;
		if (extra <= this.StartX.Length)
		{
			return;
		}
		extra = Math.Max(this.Count << 1, extra);
		int[] array = new int[extra];
		Array.Copy(this.StartX, 0, array, 0, used);
		this.StartX = array;
		array = new int[extra];
		Array.Copy(this.EndX, 0, array, 0, used);
		this.EndX = array;
		array = new int[extra];
		Array.Copy(this.PackedY, 0, array, 0, used);
		this.PackedY = array;
	}

	/// <summary>
	/// Overwrites slot index from range with the same packing as PackRange, leaving Count alone.
	/// </summary>
	protected void SetRectAt(int index, CellRange6 range)
	{
		this.StartX[index] = range.bhlw;
		this.EndX[index] = range.bhlx;
		this.PackedY[index] = range.bhly << 16 | range.bhlz;
	}

	/// <summary>
	/// Writes the single cell (x, y) at index without changing Count.
	/// </summary>
	protected void SetEntryAt(int index, int x, int y)
	{
		this.StartX[index] = x;
		this.EndX[index] = x;
		this.PackedY[index] = y << 16 | y;
	}

	/// <summary>
	/// Writes a full entry at index and packs its Y bounds; Count is not changed, so the slot can
	/// be a staged one.
	/// </summary>
	protected void SetEntryFull(int index, int startX, int startY, int endX, int endY)
	{
		this.StartX[index] = startX;
		this.EndX[index] = endX;
		this.PackedY[index] = PackRange(startY, endY);
	}

	/// <summary>
	/// Writes an entry with an already packed Y value at index without touching Count.
	/// </summary>
	protected void WriteEntry(int index, int startX, int endX, int packedY)
	{
		this.StartX[index] = startX;
		this.EndX[index] = endX;
		this.PackedY[index] = packedY;
	}

	/// <summary>
	/// Deletes slot index and lowers Count, sliding slots index+1..last down one. Passing the last
	/// staged slot as last moves the staged block with the live entries, so it stays right behind
	/// Count.
	/// </summary>
	protected void RemoveEntry(int index, int last)
	{
		this.Count--;
		if (index != last)
		{
			Array.Copy(this.StartX, index + 1, this.StartX, index, last - index);
			Array.Copy(this.EndX, index + 1, this.EndX, index, last - index);
			Array.Copy(this.PackedY, index + 1, this.PackedY, index, last - index);
		}
	}

	/// <summary>
	/// Turns the staged slots Count..end-1 into live entries: each AppendEntry call reads slot
	/// Count and writes it back to the same slot before raising Count. Every staged slot already
	/// exists, so no growth happens here.
	/// </summary>
	protected void FillTo(int end)
	{
		for (int i = this.Count; i < end; i++)
		{
			this.AppendEntry(this.StartX[i], this.EndX[i], this.PackedY[i]);
		}
	}

	/// <summary>
	/// Puts high in the upper 16 bits and ORs in low unmasked: PackRange(3, 7) is 196615. A low
	/// value outside 0..65535 would spill into the high half.
	/// </summary>
	protected static int PackRange(int high, int low)
	{
		return high << 16 | low;
	}

	/// <summary>
	/// Packs value as both start and end: PackSingle(5) is 327685.
	/// </summary>
	protected static int PackSingle(int value)
	{
		return value << 16 | value;
	}

	/// <summary>
	/// Takes low first, and masks it to 16 bits before the OR.
	/// </summary>
	protected static int PackWithLow(int low, int high)
	{
		return high << 16 | (low & 0xFFFF);
	}

	/// <summary>
	/// Keeps the upper 16 bits, -65536 being the mask 0xFFFF0000, and ORs in a new low value that
	/// is not masked.
	/// </summary>
	protected static int ReplaceLow(int packed, int low)
	{
		return (packed & -65536) | low;
	}

	/// <summary>
	/// Arithmetic shift, so a negative start comes back negative.
	/// </summary>
	protected static int HighPart(int packed)
	{
		return packed >> 16;
	}

	/// <summary>
	/// Masks to 16 bits, so the result is always in 0..65535.
	/// </summary>
	protected static int LowPart(int packed)
	{
		return packed & 0xFFFF;
	}

	/// <summary>
	/// Enumerates through an AllEnumerator over this set, wrapped in an EnumeratorAdapter.
	/// </summary>
	public IEnumerator GetEnumerator()
	{
		return new EnumeratorAdapter(new AllEnumerator(this));
	}

	/// <summary>
	/// Enumerates through an OverlapEnumerator for range, wrapped in an EnumeratorAdapter.
	/// </summary>
	public IEnumerator EnumerateIntersecting(CellRange6 range)
	{
		return new EnumeratorAdapter(new OverlapEnumerator(this, range));
	}

	/// <summary>
	/// Writes the start corner with DateConverter3.bbyy and, for an entry larger than one cell, a
	/// colon and the end corner.
	/// </summary>
	private void AppendEntryText(int index, StringBuilder builder)
	{
		int x0 = this.StartX[index];
		int x1 = this.EndX[index];
		int y0 = this.PackedY[index];
		int y1 = LowPart(y0);
		y0 = HighPart(y0);
		DateConverter3.bbyy(builder, x0, y0);
		if (x0 != x1 || y0 != y1)
		{
			builder.Append(':');
			DateConverter3.bbyy(builder, x1, y1);
		}
	}

	/// <summary>
	/// Holds the set and a position that starts at -1.
	/// </summary>
	private sealed class AllEnumerator : StepBase
	{
		private readonly RectangleSet set;

		private int index = -1;

		internal AllEnumerator(RectangleSet set)
		{
			this.set = set;
		}
	}

	/// <summary>
	/// Holds the set, the range and a position that starts at -1.
	/// </summary>
	private sealed class OverlapEnumerator : StepBase
	{
		private readonly RectangleSet set;

		private readonly CellRange6 range;

		private int index = -1;

		internal OverlapEnumerator(RectangleSet set, CellRange6 range)
		{
			this.set = set;
			this.range = range;
		}
	}
}
