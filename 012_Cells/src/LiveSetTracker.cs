/*
 * Tracks, during recursive formula evaluation, which cells evaluated successfully, which cells
 * each depends on, and which cells form reference cycles. NameIds, from the base, maps each cell
 * key to one state: a shared unsatisfied or satisfied marker, a {flags, frame index} pair while
 * the cell is on the evaluation stack, or a flag word followed by its sorted dependency keys. Its
 * empty-string key holds a count of successful evaluations. frames is the stack of open
 * evaluations, and cycleKeys collects the members of a detected cycle until the cell at its head
 * finishes and settles them all at once.
 */
using System;
using System.Collections;

internal sealed class LiveSetTracker : FormulaEvaluatorBase
{
    private int depth;
    private long[] pendingKeys;
    /// <summary>
    /// Stack of open evaluations. Frame 0 only collects keys found at the top level. Each deeper
    /// frame holds its flag word at index 0, its own key at index 1, then the keys of reached cells
    /// that evaluated true. Flag bits: 1 on stack, 2 in a cycle, 4 satisfied.
    /// </summary>
    private ChangeBitSet[] frames = new ChangeBitSet[8];
    /// <summary>
    /// Keys of cells in the current cycle; index 0 is kept as the member in the shallowest frame,
    /// whose finish settles the cycle.
    /// </summary>
    private ChangeBitSet cycleKeys = new ChangeBitSet(8);

    /// <summary>
    /// Compared by reference, not by content, so each empty array acts as a distinct marker.
    /// </summary>
    internal static readonly long[] UnsatisfiedMarker = new long[0];
    internal static readonly long[] SatisfiedMarker = new long[0];
    internal static readonly long[] SentinelMarker = new long[0];

    internal LiveSetTracker(int first, int second, int third, EvalContext context)
        : base(first, second, third, context)
    {
        frames[0] = new ChangeBitSet(8);
    }

    internal LiveSetTracker(int first, int second, int third, EvalContext context, Hashtable table)
        : base(first, second, third, context, table)
    {
        frames[0] = new ChangeBitSet(8);
    }

    /// <summary>
    /// Copies the state table without the counter entry and without unsatisfied cells, or returns
    /// null when the counter shows no successful evaluation. The empty-string key is skipped by
    /// reference comparison.
    /// </summary>
    internal static Hashtable CopyTable(Hashtable table)
    {
        int count = (int)table[string.Empty];
        if (count < 1)
        {
            return null;
        }
        Hashtable copy = new Hashtable(count + 4);
        foreach (object key in table.Keys)
        {
            if (key != (object)string.Empty)
            {
                object value = table[key];
                if (value != UnsatisfiedMarker)
                {
                    copy.Add(key, value);
                }
            }
        }
        return copy;
    }

    /// <summary>
    /// Resets only the root frame and the depth; NameIds entries stay.
    /// </summary>
    internal void ClearFrames()
    {
        ChangeBitSet root = frames[0];
        root.RemoveRange(0, root.Count());
        depth = 0;
    }

    /// <summary>
    /// Returns the keys collected at the top level, sorted, or null when none were collected.
    /// </summary>
    internal long[] DrainFrame()
    {
        ChangeBitSet root = frames[0];
        if (root.Count() > 0)
        {
            root.Sort(0, false);
            return root.ToArray(false);
        }
        return null;
    }

    internal override bool EvaluateAt(int sheetIndex, FormulaCell2 cell)
    {
        // Packs sheet index and cell id into the one key used in NameIds and in frames.
        long key = FormulaCell2.MakeKey(sheetIndex, cell.Id);
        long flags;
        object state = NameIds[key];
        if (state != null)
        {
            if (state == UnsatisfiedMarker)
            {
                return false;
            }
            // A known result is recorded in the caller's frame, so the caller lists this cell as a
            // dependency.
            if (state == SatisfiedMarker)
            {
                frames[depth].Add(key);
                return true;
            }
            flags = ((long[])state)[0];
            if ((flags & 4L) != 0L)
            {
                frames[depth].Add(key);
                return true;
            }
            // Flag 1 means the cell is still being evaluated further up the stack, so reaching it
            // again closes a cycle.
            if ((flags & 1L) != 0L)
            {
                // A cell that reaches itself directly is not treated as a cycle; the visit simply
                // fails.
                if (frames[depth][1] == key)
                {
                    return false;
                }
                long[] entry = (long[])NameIds[key];
                int frameIndex = (int)entry[1];
                ChangeBitSet frame = frames[frameIndex];
                flags = frame[0];
                // Marks the frame that opened this cell as cyclic, once, and records the key. It
                // goes to the front when the current head has left the stack or sits in a deeper
                // frame, so the head stays the outermost member.
                if ((flags & 2L) == 0L)
                {
                    flags |= 2L;
                    frame[0] = flags;
                    entry[0] = flags;
                    if (cycleKeys.Count() > 0)
                    {
                        entry = (long[])NameIds[cycleKeys[0]];
                        if ((entry[0] & 1L) == 0L || entry[1] > frameIndex)
                        {
                            cycleKeys.Insert(key, 0);
                        }
                        else
                        {
                            cycleKeys.Add(key);
                        }
                    }
                    else
                    {
                        cycleKeys.Add(key);
                    }
                }
                // Every frame between that one and the top lies on the cycle path, so each is
                // flagged and its key added.
                for (frameIndex++; frameIndex <= depth; frameIndex++)
                {
                    frame = frames[frameIndex];
                    flags = frame[0];
                    if ((flags & 2L) == 0L)
                    {
                        flags |= 2L;
                        frame[0] = flags;
                        ((long[])NameIds[frame[1]])[0] = flags;
                        cycleKeys.Add(frame[1]);
                    }
                }
                return false;
            }
            return false;
        }

        // A cell with a pending entry in the base is not evaluated and counts as false.
        if (HasPendingEntry(sheetIndex, cell.Row, (int)cell.Column))
        {
            return false;
        }

        depth++;
        // Doubles the frame array when it is full, e.g. from 8 to 16 slots when depth reaches 8.
        if (depth == frames.Length)
        {
            ChangeBitSet[] grown = new ChangeBitSet[depth << 1];
            Array.Copy(frames, 0, grown, 0, depth);
            frames = grown;
        }

        ChangeBitSet current = new ChangeBitSet(8);
        current.Add(1L);
        current.Add(key);
        frames[depth] = current;
        // Registers the cell as on the stack at this depth before evaluating, so a reentrant visit
        // finds flag 1.
        NameIds.Add(key, new long[] { 1L, depth });

        if (EvaluateSubFormula(sheetIndex, cell))
        {
            // Increments the success counter stored under the empty-string key.
            int evaluated = (int)NameIds[string.Empty];
            NameIds[string.Empty] = evaluated + 1;
            flags = current[0];
            if ((flags & 2L) != 0L)
            {
                int cycleCount = cycleKeys.Count();
                long[] cycleItems = cycleKeys.Items();
                for (int i = 0; i < cycleCount; i++)
                {
                    long cycleKey = cycleItems[i];
                    long[] cycleEntry = (long[])NameIds[cycleKey];
                    flags = cycleEntry[0];
                    // Clears the cycle bit and sets the satisfied bit; mask 253 also drops any
                    // bits above the low byte. Members still open in a lower frame keep their
                    // entry and finish normally, and the others become the satisfied marker.
                    cycleEntry[0] = flags & 253L | 4L;
                    int cycleFrame = (int)cycleEntry[1];
                    if (cycleFrame < depth && frames[cycleFrame][1] == cycleKey)
                    {
                        flags = frames[cycleFrame][0];
                        frames[cycleFrame][0] = flags & 253L | 4L;
                    }
                    else
                    {
                        NameIds[cycleKey] = SatisfiedMarker;
                    }
                }
                cycleKeys.RemoveRange(0, cycleCount);
            }
            else if (current.Count() > 2)
            {
                current.Sort(2, false);
                long[] dependencies = current.Slice(1, current.Count() - 1);
                dependencies[0] = 4L;
                NameIds[key] = dependencies;
            }
            else
            {
                NameIds[key] = SatisfiedMarker;
            }
            // Popping before adding puts the key in the caller's frame, not in its own.
            depth--;
            frames[depth].Add(key);
            if (pendingKeys != null)
            {
                ApplyPending(key);
            }
            return true;
        }

        flags = current[0];
        if ((flags & 2L) != 0L)
        {
            // Only the cycle head settles all members, using its own satisfied bit; any other
            // member just leaves the stack by clearing flag 1.
            if (key == cycleKeys[0])
            {
                long[] marker = (flags & 4L) == 0L ? UnsatisfiedMarker : SatisfiedMarker;
                int cycleCount = cycleKeys.Count();
                long[] cycleItems = cycleKeys.Items();
                for (int i = 0; i < cycleCount; i++)
                {
                    NameIds[cycleItems[i]] = marker;
                }
                cycleKeys.RemoveRange(0, cycleCount);
            }
            else
            {
                ((long[])NameIds[key])[0] &= 254L;
            }
        }
        else
        {
            // A failed cell counts as satisfied only if its frame was flagged 4 earlier, otherwise
            // as unsatisfied, and it is not added to the caller's frame.
            NameIds[key] = (flags & 4L) == 0L ? UnsatisfiedMarker : SatisfiedMarker;
        }
        depth--;
        if (pendingKeys != null)
        {
            ApplyPending(key);
        }
        return false;
    }

    /// <summary>
    /// Marks the given keys as on the stack at the current depth, creating entries for unseen keys,
    /// so later visits treat them as in progress.
    /// </summary>
    protected override void StoreResults(long[] keys)
    {
        foreach (long key in keys)
        {
            object entry = NameIds[key];
            if (entry == null)
            {
                NameIds.Add(key, new long[] { 1L, depth });
            }
            else
            {
                ((long[])entry)[0] |= 1L;
            }
        }
    }

    /// <summary>
    /// Holds keys that take the outcome of the next cell finishing EvaluateAt; the flag argument is
    /// not read.
    /// </summary>
    protected override void StoreResults(long[] keys, bool pending)
    {
        pendingKeys = keys;
    }

    /// <summary>
    /// Gives every pending key the same state object as key, so they share one array or marker,
    /// then clears the list.
    /// </summary>
    private void ApplyPending(long key)
    {
        object state = NameIds[key];
        foreach (long pendingKey in pendingKeys)
        {
            NameIds[pendingKey] = state;
        }
        pendingKeys = null;
    }

    /// <summary>
    /// The snapshot is the current frame's length, marking where later additions start.
    /// </summary>
    protected override object SnapshotState()
    {
        return frames[depth].Count();
    }

    /// <summary>
    /// Returns the keys added to the current frame since the snapshot, or null if none were added.
    /// </summary>
    protected override object CompactSnapshot(object snapshot)
    {
        int start = (int)snapshot;
        ChangeBitSet frame = frames[depth];
        if (frame.Count() > start)
        {
            long[] tail = new long[frame.Count() - start];
            Array.Copy(frame.Items(), start, tail, 0, tail.Length);
            return tail;
        }
        return null;
    }

    protected override void RestoreState(object snapshot)
    {
        long[] keys = (long[])snapshot;
        frames[depth].AddRange(keys, 0, keys.Length);
    }

    /// <summary>
    /// Re-adds only the keys whose cell lies in range, looking each cell up by the sheet and cell
    /// indexes packed in the key.
    /// </summary>
    protected override void RestoreStateFor(object snapshot, CellRange6 range)
    {
        long[] keys = (long[])snapshot;
        Workbook3 workbook = Context.Owner.Workbook;
        ChangeBitSet frame = frames[depth];
        foreach (long key in keys)
        {
            FormulaCell2 cell = workbook[FormulaCell2.GetSheetIndex(key)].GetFormulas().Cells[FormulaCell2.GetCellIndex(key)];
            if (range.ContainsRow(cell.Row) && range.ContainsColumn((int)cell.Column))
            {
                frame.Add(key);
            }
        }
    }
}
