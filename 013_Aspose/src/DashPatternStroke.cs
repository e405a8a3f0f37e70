/// <summary>
/// Cuts a path into dashes using an even-length list of alternating dash and gap lengths, starting
/// part way into the list by an offset. The constructor checks and copies the list, and SetOffset
/// turns the offset into a start index plus the length left in that entry. EmitStroke walks each
/// figure of the flattened path from that state and sends each dash to DrawSegment, which trims the
/// ends for non-solid kinds before drawing.
/// </summary>
internal sealed class DashPatternStroke : DashPatternBase
{
    /// <summary>
    /// Copy of the first patternCount entries: even indices are dashes and odd indices are gaps.
    /// </summary>
    private float[] pattern;
    private int patternCount;
    private float offset;
    /// <summary>
    /// Sum of all entries, which is the length of one full cycle.
    /// </summary>
    private float patternLength;
    /// <summary>
    /// Length left in entry firstIndex after the offset is consumed; every figure starts from here.
    /// </summary>
    private float firstDashLength;
    private int firstIndex;
    /// <summary>
    /// An inset only trims when it is negative, and then by its magnitude.
    /// </summary>
    private float? startInset;
    private float? endInset;

    public DashPatternStroke(float[] pattern, int count, float offset, float? startInset = null, float? endInset = null)
    {
        if (pattern == null)
        {
            throw new System.ArgumentNullException(StringTable.d(2013503097), StringTable.d(2013503084));
        }

        // Count must be even and at least 2 so dashes and gaps pair up: 2 passes, while 1 or 3
        // throws.
        if (count <= 1 || (count & 1) != 0 || count > pattern.Length)
        {
            throw new System.ArgumentException(StringTable.d(2013503024), StringTable.d(2013502981));
        }
        this.startInset = startInset;
        this.endInset = endInset;
        this.pattern = new float[count];
        this.patternCount = count;

        float total = 0f;
        for (int index = 0; index < count; index++)
        {
            if (pattern[index] < 0)
            {
                throw new System.ArgumentException(StringTable.d(2013502984), StringTable.d(2013503210));
            }
            this.pattern[index] = pattern[index];
            total += pattern[index];
        }
        if (total <= 0f || !ColorMath.jla(offset) || !ColorMath.jla(total))
        {
            throw new System.ArgumentException(StringTable.d(2013503185));
        }
        this.SetOffset(offset, total);
    }

    public override bool EmitStroke(IPathSink sink, IPathSink path, StrokeStyle style, ArcBounds bounds)
    {
        if (this.firstDashLength < 0f)
        {
            return false;
        }
        float[] dashes = this.pattern;
        float dashTotal = 0f;
        int drawnCount = 0;
        CurveFlattener flattener = new CurveFlattener(path, false);
        bool skipFirst;
        do
        {
            skipFirst = flattener.IsClosed();
            bool drewLast = false;
            float length = flattener.GetLength();
            int index = this.firstIndex;
            // Adds this figure's estimated dash count, which is cycles times dashes per cycle. For
            // example, length 100 with pattern [4,6] adds 10 × 1 = 10.
            dashTotal += length * (this.patternCount >> 1) / this.patternLength;

            // Once the estimate over all figures passes a million, sink.iym() is called and false
            // is returned.
            if (dashTotal > 1e6f)
            {
                sink.iym();
                return false;
            }
            double position = 0;
            double dashLength = this.firstDashLength;
            while (position < length)
            {
                drewLast = false;
                // On a closed figure the piece at position 0 is skipped here and drawn after the
                // loop instead.
                if (IsDash(index) && dashLength > 0 && !skipFirst)
                {
                    drewLast = true;
                    drawnCount++;
                    this.DrawSegment(flattener, (float)position, (float)(position + dashLength), sink, true, path.iyd());
                }
                position += dashLength;
                skipFirst = false;

                index++;
                if (index == this.patternCount)
                {
                    index = 0;
                }
                dashLength = dashes[index];
            }

            // Draws the skipped first dash last. startNew is false when the final piece was a
            // dash, so the two join across the closing point.
            if (flattener.IsClosed() && IsDash(this.firstIndex) && this.firstDashLength > 0)
            {
                this.DrawSegment(flattener, 0f, this.firstDashLength, sink, !drewLast, path.iyd());
                drawnCount++;
            }
        }
        while (flattener.HasLength());

        return true;
    }

    private bool DrawSegment(CurveFlattener flattener, float start, float end, IPathSink sink, bool startNew, rUn kind)
    {
        // Solid kinds draw the range unchanged.
        if (kind != rUn.Solid)
        {
            end = System.Math.Min(end, flattener.GetLength());
            // For example, a startInset of -1.5 trims 1.5 from the start.
            float startTrim = this.startInset.HasValue && this.startInset.Value < 0 ? System.Math.Abs(this.startInset.Value) : 0f;
            float endTrim = this.endInset.HasValue && this.endInset.Value < 0 ? System.Math.Abs(this.endInset.Value) : 0f;
            float remaining = end - start - startTrim - endTrim;
            const float minimumLength = 0.01f;

            if (remaining >= minimumLength)
            {
                start += startTrim;
                end -= endTrim;
            }
            else
            {
                // If the piece is too short after trimming, a 0.01 stub is placed at its midpoint.
                // For example, start 2 and end 2.005 with no trims become 2.0025 to 2.0125.
                start += (end - start) / 2f;
                end = start + minimumLength;
            }

            // The piece is dropped, returning false, if it plus the end trim runs past the
            // figure's length.
            if (end + endTrim > flattener.GetLength())
            {
                return false;
            }

            // A trimmed piece no longer touches its neighbour, so it must start a new subpath.
            if (startTrim > 0 || endTrim > 0)
            {
                startNew = true;
            }
        }

        return flattener.DrawRange(start, end, sink, startNew);
    }

    /// <summary>
    /// True for even indices, because shifting ~index left by 31 keeps only the inverted low bit.
    /// Index 2 is a dash and index 1 is a gap.
    /// </summary>
    private static bool IsDash(int index)
    {
        return ~index << 31 != 0;
    }

    /// <summary>
    /// Subtracts entries from the offset until it fits inside one, then returns that entry's index
    /// and the length remaining in it. With pattern [4,2] and offset 5, subtracting 4 leaves 1,
    /// which fits in entry 1, giving remainder 1. An offset equal to an entry stays in that entry
    /// with remainder 0.
    /// </summary>
    private static float FindDashRemainder(float[] dashes, float offset, out int index, int count)
    {
        for (int current = 0; current < count; current++)
        {
            if (offset > dashes[current])
            {
                offset -= dashes[current];
            }
            else
            {
                index = current;
                return dashes[current] - offset;
            }
        }
        // Reached only when the offset exceeds the sum of the entries; the result falls back to a
        // whole first entry.
        index = 0;
        return dashes[0];
    }

    private void SetOffset(float offset, float total)
    {
        this.patternLength = total;
        // A negative offset counts back from the end of the cycle. With total 10, -3 gives 7, and
        // -25 gives 25 % 10 = 5 and then 5.
        if (offset < 0)
        {
            offset = -offset;
            if (offset > total)
            {
                offset %= total;
            }
            offset = total - offset;
            // A whole number of cycles lands on total: -20 gives 0, then 10, which is reset to 0
            // so the offset stays below total.
            if (offset == total)
            {
                offset = 0;
            }
        }
        else if (offset >= total)
        {
            // A positive offset wraps too: 23 with total 10 becomes 3.
            offset %= total;
        }

        this.offset = offset;
        this.firstDashLength = FindDashRemainder(this.pattern, this.offset, out this.firstIndex, this.patternCount);
    }
}
