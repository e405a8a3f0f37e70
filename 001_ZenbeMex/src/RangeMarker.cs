/// <summary>
/// A node that records whether it opens or closes a range, along with its start and end positions,
/// all fixed at construction. Accept calls visitor.ahpv before the base class's Accept and
/// visitor.ahpw after it, so the two visitor calls bracket the base traversal.
/// </summary>
internal sealed class RangeMarker : CompositeNode5
{
    private readonly bool _isOpen;
    private readonly bool _isClose;
    private readonly int _startPosition;
    private readonly int _endPosition;

    public RangeMarker(bool isOpen, bool isClose, int startPosition, int endPosition)
    {
        _isOpen = isOpen;
        _isClose = isClose;
        _startPosition = startPosition;
        _endPosition = endPosition;
    }

    public override void Accept(NodeVisitor2 visitor)
    {
        visitor.ahpv(this);
        base.Accept(visitor);
        visitor.ahpw(this);
    }

    public bool IsOpen()
    {
        return _isOpen;
    }

    public bool IsClose()
    {
        return _isClose;
    }

    public int StartPosition()
    {
        return _startPosition;
    }

    public int EndPosition()
    {
        return _endPosition;
    }
}
