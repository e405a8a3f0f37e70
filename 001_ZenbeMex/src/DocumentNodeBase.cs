/*
 * Base node that holds a position and a BookmarkFlags tag. Both are reachable through internal
 * accessors and through the ISizeInfo and IStyleHolder interfaces, where offset maps to position
 * and flags map to tag.
 */
using System.Diagnostics;
using ZenbeMex;

/// <summary>
/// Abstract class that other nodes extend.
/// </summary>
internal abstract class DocumentNodeBase : Node, ISizeInfo, IStyleHolder
{
    protected DocumentNodeBase(DocumentBase doc, int position, BookmarkFlags tag) : base(doc)
    {
        SetPosition(position);
        SetTag(tag);
    }

    internal int GetPosition() => position;

    internal void SetPosition(int value)
    {
        position = value;
    }

    BookmarkFlags IStyleHolder.GetFlags() => GetTag();

    void IStyleHolder.SetFlags(BookmarkFlags value)
    {
        SetTag(value);
    }

    int ISizeInfo.GetOffset() => GetPosition();

    void ISizeInfo.SetOffset(int value)
    {
        SetPosition(value);
    }

    /// <summary>
    /// Size is not tracked: GetSize always reports -1 and SetSize discards its value.
    /// </summary>
    int ISizeInfo.GetSize() => -1;

    void ISizeInfo.SetSize(int value)
    {
    }

    internal BookmarkFlags GetTag()
    {
        return tag;
    }

    internal void SetTag(BookmarkFlags value)
    {
        tag = value;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int position;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BookmarkFlags tag;
}
