/*
 * Keeps a stack of views onto byte arrays, each an array plus an offset and a length, and indexes
 * bytes only through the view on top. Pop keeps Segment objects, and the next append reuses them,
 * so top marks the highest slot ever filled and current marks the active one. The first view can
 * never be popped.
 */
using System;

internal sealed class SegmentedBuffer 
{
    private System.Collections.ArrayList segments;
    private int current;
    private int top;
    public SegmentedBuffer() 
    {
        segments = new System.Collections.ArrayList();
        // With no initial data, current stays -1, so indexing or CurrentLength before the first
        // append throws from the ArrayList.
        this.current = -1;
        this.top = -1;
    }

    public SegmentedBuffer(byte[] data) 
    {
        this.segments = new System.Collections.ArrayList();
        this.current = -1;
        this.top = -1;
        this.Append(data);
    }

    public SegmentedBuffer(byte[] data, int offset, int length) 
    {
        this.segments = new System.Collections.ArrayList();
        this.current = -1;
        this.top = -1;
        this.AppendSlice(data, offset, length);
    }

    public void Append(byte[] data) 
    {
        this.AppendSlice(data, 0, data.Length);
    }

    public void AppendSlice(byte[] data, int offset, int length) 
    {
        // A slot left behind by Pop is reused instead of adding a new Segment, and its previous
        // array, offset and length are overwritten.
        if (this.current < this.top) 
        {
            this.current++;
        }
        else 
        {
            this.current++;
            this.top++;
            this.segments.Add(new SegmentedBuffer.Segment());
        }

        this.CurrentSegment().Data = data;
        this.CurrentSegment().Offset = offset;
        this.CurrentSegment().Length = length;
    }

    public void Pop() 
    {
        if (this.current > 0) 
        {
            this.current--;
        }
    }

    private SegmentedBuffer.Segment CurrentSegment() 
    {
        return (SegmentedBuffer.Segment)this.segments[this.current];
    }

    public long CurrentLength() 
    {
        return ((SegmentedBuffer.Segment)this.segments[this.current]).Length;
    }

    public byte this[int index] 
    {
        get 
        {
            // The index is relative to the segment: with Offset 4 and Length 3, index 2 reads
            // Data[6] and index 3 throws.
            if (index >= this.CurrentSegment().Length) 
            {
                throw new IndexOutOfRangeException();
            }

            return this.CurrentSegment().Data[this.CurrentSegment().Offset + index];
        }

        set 
        {
            if (index >= this.CurrentSegment().Length) 
            {
                throw new IndexOutOfRangeException();
            }

            // Data holds the caller's array itself, so writes here show up in the array that was
            // passed to Append.
            this.CurrentSegment().Data[this.CurrentSegment().Offset + index] = value;
        }
    }

    private sealed class Segment 
    {
        public byte[] Data;
        public int Offset;
        public int Length;
    }
}
