/*
 * Reassembles a byte buffer of fixed length from slices that may arrive out of order or overlap.
 * The still-missing ranges are tracked as an ascending list of half-open spans. WriteSlice copies
 * only into missing ranges and trims or splits spans as they fill, and TryGetData returns the
 * buffer once no span remains, null before that. Reset marks every byte missing again without
 * clearing the buffer's contents.
 */
using System;
using System.Collections.Generic;

internal sealed partial class RangeTracker
{
    private readonly short ownerId;

    private readonly byte[] data;

    private readonly List<Span> missing = new List<Span>();

    internal RangeTracker(short ownerId, int length)
    {
        this.ownerId = ownerId;
        this.data = new byte[length];
        // With length 0 this adds the empty span [0,0), which only a zero-count write at offset 0
        // removes.
        this.missing.Add(new Span(0, length));
    }

    internal short GetOwnerId()
    {
        return this.ownerId;
    }

    internal byte[] TryGetData()
    {
        if (this.missing.Count <= 0)
        {
            return this.data;
        }
        return null;
    }

    internal void WriteSlice(short ownerId, int length, byte[] source, int sourceOffset, int offset, int count)
    {
        Span span;
        int num;
        int num3;
        int num2 = offset + count;
        // Slices for another owner, for a different total length, or reaching past the end are
        // ignored without error.
        if (this.ownerId != ownerId || this.data.Length != length || num2 > length)
        {
            return;
        }
        if (count == 0)
        {
            if (offset == 0 && this.missing.Count > 0 && this.missing[0].aexk() == 0)
            {
                this.missing.RemoveAt(0);
            }
            return;
        }
        // Walks spans in ascending order, with aexj used as a span's start and aexk as its end. It
        // stops at the first span starting at or after the slice end and skips spans ending at or
        // before the slice start.
        for (num = 0; num < this.missing.Count; num++)
        {
            span = this.missing[num];
            if (span.aexj() >= num2)
            {
                break;
            }
            if (span.aexk() <= offset)
            {
                continue;
            }
            int num4 = Math.Max(span.aexj(), offset);
            num3 = Math.Min(span.aexk(), num2);
            int num5 = num3 - num4;
            // sourceOffset + num4 - offset maps the buffer position back into the source, so only
            // bytes still missing are copied and filled bytes are not overwritten.
            Array.Copy(source, sourceOffset + num4 - offset, this.data, num4, num5);
            if (num4 == span.aexj())
            {
                if (num3 == span.aexk())
                {
                    // num-- makes the loop revisit this index, which now holds the next span.
                    this.missing.RemoveAt(num--);
                }
                else
                {
                    span.aexj(num3);
                }
            }
            else
            {
                if (num3 != span.aexk())
                {
                    // A slice inside a span splits it. With missing [0,100) and a write of 20
                    // bytes at offset 40, [60,100) is inserted here and the original span is cut
                    // to [0,40).
                    this.missing.Insert(num = num + 1, new Span(num3, span.aexk()));
                }
                span.aexk(num4);
            }
        }
    }

    internal void Reset()
    {
        this.missing.Clear();
        this.missing.Add(new Span(0, this.data.Length));
    }

    private sealed partial class Span
    {
        private int start;
        private int end;

        internal Span(int start, int end)
        {
            this.start = start;
            this.end = end;
        }
    }
}
