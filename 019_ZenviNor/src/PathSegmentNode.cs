internal sealed partial class PathSegmentNode : Transformer {
    /// <summary>
    /// Fixed level 8; the level-based TryCreate builds a node only when asked for exactly this
    /// level.
    /// </summary>
    internal override int GetLevel() {
        return 8;
    }
    /// <summary>
    /// Copies weight and count into a new node; any other Transformer type gives false and a null
    /// result.
    /// </summary>
    protected override bool TryCreate(Transformer source, out Transformer result) {
        result = null;
        PathSegmentNode node = source as PathSegmentNode;
        if (node == null) {
            return false;
        }
        result = new PathSegmentNode(node.GetWeight(), node.GetCount());
        return true;
    }
    protected override bool TryCreate(int level, double weight, int count, out Transformer result) {
        result = null;
        if (level != GetLevel()) {
            return false;
        }
        result = new PathSegmentNode(weight, count);
        return true;
    }
}
