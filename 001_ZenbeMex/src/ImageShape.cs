/// <summary>
/// A range-end node tied to a document position. It reports NodeType MoveFromRangeEnd, sends
/// visitors to erey, and looks up the marker at its own position through NodeFinder.
/// </summary>
internal sealed class ImageShape : DocumentNodeBase {
    internal ImageShape(ZenbeMex.DocumentBase document, int position, BookmarkFlags flags)
        : base(document, position, flags) {
    }

    /// <summary>
    /// Finds the node at this node's own position with NodeFinder.erev and casts it. If anything
    /// other than a RangeStartMarker comes back, the cast throws InvalidCastException.
    /// </summary>
    internal RangeStartMarker AsRangeEnd() {
        return (RangeStartMarker) NodeFinder.erev(Document, GetPosition());
    }

    public override bool Accept(ZenbeMex.DocumentVisitor visitor) {
        return ZenbeMex.Node.VisitorActionToBool(visitor.erey(this));
    }

    public override ZenbeMex.NodeType NodeType {
        get { return ZenbeMex.NodeType.MoveFromRangeEnd; }
    }
}
