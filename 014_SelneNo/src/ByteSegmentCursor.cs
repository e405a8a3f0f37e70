/*
 * Keeps a stack of byte-array windows, each a buffer with an offset and a count. Callers read or
 * write bytes of the top window by position relative to its offset. Push adds a window slot or
 * reuses one, and Pop steps back, so the indexer and CurrentLength act on the most recently pushed
 * window that is still live.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;


internal sealed class ByteSegmentCursor
{


    private List<ByteSegment> segments = new List<ByteSegment>();

    /// <summary>
    /// Index of the live top window, -1 until the first Push; calling the indexer or CurrentLength
    /// before that fails on the list lookup.
    /// </summary>
    private int currentIndex = -1;
    private int lastIndex = -1;

    public ByteSegmentCursor()
    {
    }


    public ByteSegmentCursor(byte[] buff)
    {
        this.Push(buff);
    }

    public ByteSegmentCursor(byte[] buff, int index, int count)
    {
        this.Push(buff, index, count);
    }


    public void Push(byte[] buffer)
    {
        this.Push(buffer, 0, buffer.Length);
    }

    public void Push(byte[] buffer, int index, int count)
    {
        // Slots above currentIndex left behind by Pop are reused: after Push(a), Push(b), Pop,
        // Push(c), the slot that held b now holds c.
        if (this.currentIndex < this.lastIndex)
        {
            this.currentIndex++;
        }
        else
        {
            this.currentIndex++;
            this.lastIndex++;
            this.segments.Add(new ByteSegment());
        }
        this.Current().buffer = buffer;
        this.Current().offset = index;
        this.Current().count = count;
    }

    public void Pop()
    {
        // Never drops below zero, so the first pushed window stays current however often Pop is
        // called.
        if (this.currentIndex > 0) this.currentIndex--;
    }


    private ByteSegment Current()
    {
        return this.segments[this.currentIndex];
    }

    public long CurrentLength()
    {
        return Current().count;
    }


    [System.Runtime.CompilerServices.IndexerName("Item")]
    public byte this[int i]
    {
        get
        {
            if (i >= this.Current().count)
		throw new IndexOutOfRangeException();
            return this.Current().buffer[this.Current().offset + i];
        }

        set
        {
            if (i >= this.Current().count) throw new IndexOutOfRangeException();
            this.Current().buffer[this.Current().offset + i] = value;
        }
    }
    private sealed class ByteSegment
    {
        public byte[] buffer;
        public int offset;
        public int count;
    }
}
