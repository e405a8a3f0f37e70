/// <summary>
/// Holds a fixed integer depth and brackets the base class's visit between the visitor's depth-node
/// start and end callbacks.
/// </summary>
internal sealed class DepthNode : VisitableNode2 {
    private readonly int depth;
    public DepthNode() : this(9) {
    }
    public DepthNode(int depth) {
        this.depth = depth;
    }
    public override void Accept(ElementVisitor visitor) {
        visitor.VisitDepthNodeStart(this);
        // Runs between the two callbacks, so whatever the base visit reports nests inside this
        // node's start/end pair.
        base.Accept(visitor);
        visitor.VisitDepthNodeEnd(this);
    }
    public int GetDepth() {
        return depth;
    }
}
