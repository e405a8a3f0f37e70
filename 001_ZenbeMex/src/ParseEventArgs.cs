/*
 * Carries data about one parse event to EventArgs-based handlers: an offset, a node, a source
 * kind, text, and a start and end position, each read and written through a Get/Set pair. Only
 * code in the same assembly can construct it. The two-argument constructor fills the text and
 * source and leaves the rest at their defaults.
 */
using System;

class ParseEventArgs : EventArgs
{
    public int GetOffset()
    {
        return mOffset;
    }

    public void SetOffset(int value)
    {
        mOffset = value;
    }

    public ElementNode GetNode()
    {
        return mNode;
    }

    public void SetNode(ElementNode value)
    {
        mNode = value;
    }

    public bool IsFlagged()
    {
        return mFlag;
    }

    public void SetFlag(bool value)
    {
        // The flag only accumulates. Once any call passes true, later calls with false leave it
        // true.
        mFlag |= value;
    }

    public FieldKind2 GetSource()
    {
        return mSource;
    }

    public void SetSource(FieldKind2 value)
    {
        mSource = value;
    }

    public string GetText()
    {
        return mText;
    }

    public void SetText(string value)
    {
        mText = value;
    }

    public long GetStart()
    {
        return mStart;
    }

    public void SetStart(long value)
    {
        mStart = value;
    }

    public long GetEnd()
    {
        return mEnd;
    }

    public void SetEnd(long value)
    {
        mEnd = value;
    }

    #region implementation

    internal ParseEventArgs() : base()
    {
    }

    internal ParseEventArgs(string text, FieldKind2 source) : this()
    {
        mText = text;
        mSource = source;
    }

    private int mOffset;
    private bool mFlag;
    private ElementNode mNode;
    private FieldKind2 mSource;
    private string mText;
    private long mStart;
    private long mEnd;
    #endregion
}
