/*
 * Marks a run of characters inside an array by its start and length, and turns the run into a
 * string on demand. The string constructor keeps the original text, so ToString can return that
 * text instead of building a new string.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal struct CharSegment
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly char[] mChars;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int mStart;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int mLength;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string mString;

    internal CharSegment(char[] chars, int start, int length)
    {
        mChars = chars;
        mStart = start;
        mLength = length;
        mString = null;
    }

    internal CharSegment(string text) : this(text.ToCharArray(), 0, text.Length)
    {
        mString = text;
    }

    /// <summary>
    /// The index goes straight into the backing array; mStart is not added to it.
    /// </summary>
    [IndexerName("Chars")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public char this[int index]
    {
        get { return mChars[index]; }
    }

    public char[] GetChars()
    {
        return mChars;
    }

    public int GetStart()
    {
        return mStart;
    }

    public int GetLength()
    {
        return mLength;
    }

    public override string ToString()
    {
        if (mString == null)
            return new string(mChars, mStart, mLength);
        return mString;
    }
}
