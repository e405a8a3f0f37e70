/*
 * Abstract node that stores one integer position and one BoundaryKind container, both set in the
 * constructor through the same setters later callers use. The explicit IHolder and IPositionable
 * members forward to these internal accessors, so the position also serves as the X coordinate.
 */
using ZenbeMex;

internal abstract class NodeBase4 : Node, IPositionable, IHolder
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int position;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private BoundaryKind container;

    protected NodeBase4(DocumentBase doc, int position, BoundaryKind kind)
        : base(doc)
    {
        // Going through the setters rather than the fields keeps a single write path for each
        // value.
        SetPosition(position);
        SetContainer(kind);
    }

    internal int GetPosition()
    {
        return position;
    }

    internal void SetPosition(int value)
    {
        position = value;
    }

    internal BoundaryKind GetContainer()
    {
        return container;
    }

    internal void SetContainer(BoundaryKind value)
    {
        container = value;
    }

    BoundaryKind IHolder.GetContainer()
    {
        return GetContainer();
    }

    void IHolder.SetContainer(BoundaryKind value)
    {
        SetContainer(value);
    }

    int IPositionable.GetX()
    {
        return GetPosition();
    }

    void IPositionable.SetX(int value)
    {
        SetPosition(value);
    }

    /// <summary>
    /// Y is a fixed -1, whatever value is passed to SetY.
    /// </summary>
    int IPositionable.GetY()
    {
        return -1;
    }

    void IPositionable.SetY(int value)
    {
    }
}
