/// <summary>
/// Adapts ITreeNode objects to the object-typed NodeTreeBase API by casting and forwarding each
/// call. Most getters tolerate null and return sentinels instead: -1 for depth and width, 0 for
/// position and child count, null for name and child. CloneNode, SetValue and the node-type
/// accessors cast without a null check. Queries are wrapped as TokenSpan, selections are wrapped as
/// ErrorResult, and ToQuery unwraps an ErrorResult back to its query.
/// </summary>
internal class TagNodeAdapter : NodeTreeBase {
	/// <summary>
	/// Despite the name, this returns the node's parent rather than a new node.
	/// </summary>
	public override object CreateNode(object node) => node == null ? null : ((ITreeNode) node).GetParent();

	public override object SelectNode(IGlyphEntry entry) => new ErrorResult(entry);
	public override IGlyphEntry CreateQuery(int position, string text) => new TokenSpan(position, text);

	public override IGlyphEntry CreateQuery(IGlyphEntry entry) => new TokenSpan(entry);
	/// <summary>
	/// A missing start or end counts as sort order 0, and both weights are always written together.
	/// </summary>
	public override void SetNodeAttribute(object node, IGlyphEntry start, IGlyphEntry end) {
		if (node == null) return;
		var startOrder = 0;
		var endOrder = 0;
		if (start != null) startOrder = start.GetSortOrder();
		if (end != null) endOrder = end.GetSortOrder();
		(node as ITreeNode).SetWeight(startOrder);
		(node as ITreeNode).SetEndWeight(endOrder);
	}

	public override int GetNodeDepth(object node) => node == null ? -1 : ((ITreeNode) node).GetLevel();
	public override int GetNodeWidth(object node) => node == null ? -1 : ((ITreeNode) node).GetWidth();
	public override string GetNodeName(object node) => node == null ? null : ((ITreeNode) node).GetLabel();
	/// <summary>
	/// Position comes from the node's GetName value.
	/// </summary>
	public override int GetPosition(object node) => node == null ? 0 : ((ITreeNode) node).GetName();
	public override IGlyphEntry ToQuery(object node) {
		// Anything that is not an ErrorResult yields null.
		var result = node as ErrorResult;
		return result?.GetQuery();
	}

	public override object GetChild(object node, int index) => node == null ? null : ((ITreeNode) node).GetChild(index);
	/// <summary>
	/// The child count is taken from GetDepth.
	/// </summary>
	public override int GetChildCount(object node) => node == null ? 0 : ((ITreeNode) node).GetDepth();
	public override object CloneNode(object node) => ((ITreeNode) node).GetClone();

	public override void SetValue(object node, object value) => ((ITreeNode) node).AssignFrom((ITreeNode) value);
	public override int GetNodeType(object node) => ((ITreeNode) node).GetIndex();

	public override void SetNodeType(object node, int type) => ((ITreeNode) node).SetIndex(type);

	public override void InsertChild(object node, int index, int count, object child) {
		if (node != null) ((ITreeNode) node).InsertChild(index, count, child);
	}
}
