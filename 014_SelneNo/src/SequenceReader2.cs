using System;

internal class SequenceReader2
{
    protected ByteSegmentCursor source;
    protected int position;
    public SequenceReader2(ByteSegmentCursor enumerator)
    {
        source = enumerator;
        position = -1;
    }

    /// <summary>
    /// Move to next object
    /// </summary>
    public bool MoveNext()
    {
        if (position < source.CurrentLength() - 1)
        {
            position += 1;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Index of the object
    /// </summary>
    public int GetPosition()
    {
        return position;
    }

    /// <summary>
    /// Return eumerator count
    /// </summary>
    public long GetLength()
    {
        return source.CurrentLength();
    }

    /// <summary>
    /// Gets the source
    /// </summary>
    public ByteSegmentCursor GetSource()
    {
        return source;
    }
}
