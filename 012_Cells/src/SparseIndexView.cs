/// <summary>
/// Presents a window of Length positions, starting at absolute index Offset, over sorted half-open
/// intervals [Starts[i], ends[i]). Covered positions read as FilledCell and the rest as EmptyCell.
/// Bounds computed at construction or in Rebuild fix the slot range and the first and last covered
/// window positions, clipped to the window. Besides random access through ElementAt, it acts as a
/// cursor: Rewind or SeekTo positions it, MoveNext walks covered positions slot by slot, and
/// CurrentValue reports the window-relative position.
/// </summary>
internal sealed class SparseIndexView : ArrayIndexView {
    private readonly int[] ends;

    private int rangeStart;

    private int rangeEnd;

    /// <summary>
    /// This is the exclusive window-relative end of the interval under the cursor, clipped to
    /// rangeEnd + 1.
    /// </summary>
    private int segmentEnd;

    private int current;

    public SparseIndexView(Cell2 emptyCell, Cell2 filledCell, ValueKind4 kind, int[] starts, int[] ends, int offset, int length, bool isTransposed, int sourceIndex, bool isStrict) : base(emptyCell, filledCell, kind, starts, isTransposed, offset, length, sourceIndex, isStrict, BuildBounds(starts, ends, offset, length)) {
        this.ends = ends;
    }

    public SparseIndexView(Cell2 emptyCell, Cell2 filledCell, ValueKind4 kind, int[] starts, int[] ends, int offset, int length, bool isTransposed, int sourceIndex, bool isStrict, int[] bounds) : base(emptyCell, filledCell, kind, starts, isTransposed, offset, length, sourceIndex, isStrict, bounds) {
        this.ends = ends;
    }

    /// <summary>
    /// Copies the cursor position too, and the ends array reference is shared.
    /// </summary>
    internal SparseIndexView(SparseIndexView other) : base(other) {
        ends = other.ends;
        rangeStart = other.rangeStart;
        rangeEnd = other.rangeEnd;
        current = other.current;
        segmentEnd = other.segmentEnd;
    }

    protected override void Rebuild() {
        SetBounds(BuildBounds(Starts, ends, Offset, Length));
    }

    protected override void SetBounds(int[] bounds) {
        base.SetBounds(bounds);
        rangeStart = bounds[2];
        rangeEnd = bounds[3];
        // Leaves the cursor exhausted until Rewind or SeekTo runs. The default segmentEnd is the
        // end used when only one slot exists.
        CurrentSlot = EndSlot;
        segmentEnd = rangeEnd + 1;
    }

    protected override ArrayIndexView Slice(int start, int length) {
        // The slice shares the interval arrays and recomputes bounds from the shifted offset.
        return new SparseIndexView(EmptyCell, FilledCell, Kind, Starts, ends, Offset + start, length, IsTransposed, SourceIndex, IsStrict);
    }

    public override ICursor Clone() {
        return new SparseIndexView(this);
    }

    public override ICursor CopyWith(EvalContext context) {
        return new SparseIndexView(this);
    }

    public override Cell2 ElementAt(int index) {
        // rangeEnd is -1 when no interval reaches into the window.
        if (rangeEnd < 0) {
            return EmptyCell;
        }
        index += Offset;
        if (index < rangeStart || index > rangeEnd) {
            return EmptyCell;
        }
        // With one slot the covered range is a single interval, so the range check above settles
        // it.
        if (FirstSlot + 1 == EndSlot) {
            return FilledCell;
        }
        // The search uses absolute indices, and a miss gives the complement of the next larger
        // start. For example, with Starts {2,10}, ends {5,14} and Offset 0, index 4 yields -2,
        // then slot 1, and ends[0]=5 > 4 gives filled. Index 7 meets 5 <= 7 and gives empty.
        int slot = System.Array.BinarySearch<int>(Starts, FirstSlot, EndSlot - FirstSlot, index);
        if (slot > -1) {
            return FilledCell;
        }
        slot = -slot - 1;
        if (slot <= FirstSlot || ends[slot - 1] <= index) {
            return EmptyCell;
        }
        return FilledCell;
    }

    public override void Rewind() {
        CurrentSlot = FirstSlot;
        if (rangeEnd < 0) {
            current = 0;
            return;
        }
        // One before rangeStart, so the first MoveNext lands on it.
        current = rangeStart - 1;
        if (FirstSlot + 1 < EndSlot) {
            // With several slots, the first interval ends before the range does.
            segmentEnd = ends[FirstSlot] - Offset;
        }
    }

    public override bool MoveNext() {
        current++;
        // For example, intervals [2,5) and [10,14) at Offset 0 yield 2, 3, 4, then 10 to 13.
        if (current < segmentEnd) {
            return true;
        }
        CurrentSlot++;
        if (CurrentSlot >= EndSlot) {
            return false;
        }
        current = Starts[CurrentSlot] - Offset;
        segmentEnd = System.Math.Min(ends[CurrentSlot] - Offset, rangeEnd + 1);
        return true;
    }

    /// <summary>
    /// Moves to the first covered position at or after index, returning false when none is left.
    /// </summary>
    public override bool SeekTo(int index) {
        if (index > rangeEnd) {
            CurrentSlot = EndSlot;
            return false;
        }
        if (FirstSlot + 1 == EndSlot) {
            CurrentSlot = FirstSlot;
            current = System.Math.Max(rangeStart, index);
            return true;
        }
        if (index <= rangeStart) {
            CurrentSlot = FirstSlot;
            current = rangeStart;
            segmentEnd = ends[CurrentSlot] - Offset;
            return true;
        }
        if (CurrentSlot < EndSlot) {
            // An index inside the current slot, or in the gap just before it, resolves without a
            // search. Otherwise only the earlier slots are searched.
            if (index < segmentEnd) {
                if (index >= Starts[CurrentSlot] - Offset) {
                    current = index;
                    return true;
                }
                if (CurrentSlot == FirstSlot || index >= ends[CurrentSlot - 1] - Offset) {
                    current = Starts[CurrentSlot] - Offset;
                    return true;
                }
                CurrentSlot = System.Array.BinarySearch<int>(Starts, FirstSlot, CurrentSlot - FirstSlot, index + Offset);
            } else {
                // index == segmentEnd can be no earlier than the next slot's start, so the cursor
                // steps to it. Larger indices search only the later slots.
                if (index == segmentEnd) {
                    CurrentSlot++;
                    if (CurrentSlot >= EndSlot) {
                        return false;
                    }
                    current = Starts[CurrentSlot] - Offset;
                    segmentEnd = System.Math.Min(ends[CurrentSlot] - Offset, rangeEnd + 1);
                    return true;
                }
                CurrentSlot++;
                if (CurrentSlot == EndSlot) {
                    return false;
                }
                CurrentSlot = System.Array.BinarySearch<int>(Starts, CurrentSlot, EndSlot - CurrentSlot, index + Offset);
            }
        } else {
            CurrentSlot = System.Array.BinarySearch<int>(Starts, FirstSlot, EndSlot - FirstSlot, index + Offset);
        }
        // An exact start match lands on that slot. Otherwise the insertion point is the next slot,
        // and the slot before it is tested for covering index.
        if (CurrentSlot > -1) {
            current = Starts[CurrentSlot] - Offset;
            segmentEnd = System.Math.Min(ends[CurrentSlot] - Offset, rangeEnd + 1);
            return true;
        }
        CurrentSlot = -CurrentSlot - 1;
        segmentEnd = System.Math.Min(ends[CurrentSlot - 1] - Offset, rangeEnd + 1);
        if (segmentEnd > index) {
            CurrentSlot--;
            current = index;
        } else {
            current = Starts[CurrentSlot] - Offset;
            segmentEnd = System.Math.Min(ends[CurrentSlot] - Offset, rangeEnd + 1);
        }
        return true;
    }

    public override int CurrentValue() {
        return current;
    }

    public override int RangeStart() {
        return rangeStart;
    }

    public override int RangeEnd() {
        return rangeEnd;
    }

    internal static int[] BuildBounds(int[] starts, int[] ends, int offset, int length) {
        // bounds holds the first slot, the end slot, and the first and last covered window
        // positions.
        int[] bounds = new int[4];
        FillBounds(starts, ends, offset, length, bounds);
        return bounds;
    }

    internal static void FillBounds(int[] starts, int[] ends, int offset, int length, int[] bounds) {
        ArrayIndexView.ComputeBounds(starts, offset, length, bounds);
        int first = bounds[0];
        // Even when the slot range is empty, an earlier interval may still reach past Offset. It
        // then becomes the only slot, covering 0 to its clipped end. Otherwise the range is -1,
        // -1.
        if (first == bounds[1]) {
            if (first > 0 && ends[first - 1] > offset) {
                first--;
                bounds[0]--;
                bounds[2] = 0;
                bounds[3] = System.Math.Min(ends[first] - offset, length) - 1;
                return;
            }
            bounds[2] = -1;
            bounds[3] = -1;
            return;
        }
        // The last covered position is the last slot's end clipped to length, minus one, because
        // the range is inclusive.
        bounds[3] = System.Math.Min(ends[bounds[1] - 1] - offset, length) - 1;
        // An interval that starts before the window but ends past Offset is pulled in, so coverage
        // starts at 0.
        if (first > 0 && ends[first - 1] > offset) {
            bounds[0]--;
            bounds[2] = 0;
            return;
        }
        bounds[2] = starts[first] - offset;
    }
}
