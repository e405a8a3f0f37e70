/// <summary>
/// Gathers relocatable shapes from placeholder-flagged nodes into six layer buckets, then
/// re-attaches their built nodes under the root's direct children. CanKeep answers false for a
/// Placeholder node whose source is a relocatable shape, after filing that shape under its layer:
/// front or behind text, first, second or third. When the visit reaches the root itself,
/// InsertShapes sorts each bucket and appends its built nodes to the root child carrying the
/// matching flag. Install is the only creator, so each root gets fresh buckets. Shapes under
/// transformed containers are wrapped in a group that holds the composed transform.
/// </summary>
internal sealed class GroupVisitor : NodeVisitor2 {
	/// <summary>
	/// All six layer flags are registered in the constructor, so TryCollect can index with
	/// GetFlag's result without a missing-key check.
	/// </summary>
	private System.Collections.Generic.Dictionary<NodeFlags, System.Collections.Generic.List<ShapeItem>> buckets;
	private readonly CompositeNode4 root;
	private GroupVisitor(CompositeNode4 rootNode) {
		root = rootNode;
		SetBuckets(new System.Collections.Generic.Dictionary<NodeFlags, System.Collections.Generic.List<ShapeItem>>());
		GetBuckets().Add(NodeFlags.FirstLayer, new System.Collections.Generic.List<ShapeItem>());
		GetBuckets().Add(NodeFlags.SecondLayer, new System.Collections.Generic.List<ShapeItem>());
		GetBuckets().Add(NodeFlags.ThirdLayer, new System.Collections.Generic.List<ShapeItem>());
		GetBuckets().Add(NodeFlags.BehindFirstLayer, new System.Collections.Generic.List<ShapeItem>());
		GetBuckets().Add(NodeFlags.BehindSecondLayer, new System.Collections.Generic.List<ShapeItem>());
		GetBuckets().Add(NodeFlags.BehindThirdLayer, new System.Collections.Generic.List<ShapeItem>());
	}
	internal static void Install(CompositeNode4 rootNode) {
		GroupVisitor visitor = new GroupVisitor(rootNode);
		rootNode.Visit(visitor);
	}
	public override void Visit(LayoutItem2 item) {
		if (item == root) {
			InsertShapes((CompositeNode4)item);
		}
	}
	public override void Visit(GroupShape4 group) {
		if (group == root) {
			InsertShapes((CompositeNode4)group);
		}
	}
	public override bool CanKeep(CompositeNode6 node) {
		// Non-placeholder nodes are always kept; a placeholder is kept only when its source is not
		// a shape or not relocatable.
		return node.GetFlags() != NodeFlags.Placeholder || !TryCollect(node);
	}
	private void InsertShapes(CompositeNode4 parent) {
		for (int i = 0; i < parent.ChildCount(); i++) {
			CompositeNode6 child = parent[i] as CompositeNode6;
			if (child != null) {
				System.Collections.Generic.List<ShapeItem> list;
				// A child whose flag has no bucket gets a null list, and empty buckets are
				// skipped. Only children matching a layer that already holds collected shapes
				// receive new nodes, so collection has to happen before the root visit.
				GetBuckets().TryGetValue(child.GetFlags(), out list);
				if (list != null && list.Count > 0) {
					System.Collections.Generic.List<LayoutNode2> built = BuildNodes(list);
					child.AppendChildren(built);
				}
			}
		}
	}
	private System.Collections.Generic.List<LayoutNode2> BuildNodes(System.Collections.Generic.List<ShapeItem> shapes) {
		// The stable sort keeps shapes that compare equal in the order CanKeep collected them.
		StableSorter<ShapeItem>.Sort(shapes);
		System.Collections.Generic.List<LayoutNode2> result = new System.Collections.Generic.List<LayoutNode2>();
		foreach (ShapeItem shape in shapes) {
			LayoutNode2 node = BuildNode(shape);
			shape.Nodes.Clear();
			result.Add(node);
		}
		return result;
	}
	private bool TryCollect(CompositeNode6 node) {
		ShapeItem shape = node.GetSource() as ShapeItem;
		if (shape == null) {
			return false;
		} else if (!shape.GetPlacement().IsRelocatable()) {
			return false;
		} else {
			NodeFlags flag = GetFlag(shape);
			GetBuckets()[flag].Add(shape);
			return true;
		}
	}
	private static NodeFlags GetFlag(ShapeItem shape) {
		if (shape.IsBehindText()) {
			return shape.IsFirstLayer() ? NodeFlags.BehindFirstLayer : shape.IsSecondLayer() ? NodeFlags.BehindSecondLayer : NodeFlags.BehindThirdLayer;
		} else {
			return shape.IsFirstLayer() ? NodeFlags.FirstLayer : shape.IsSecondLayer() ? NodeFlags.SecondLayer : NodeFlags.ThirdLayer;
		}
	}
	private LayoutNode2 BuildNode(ShapeItem shape) {
		LayoutNode2 first = shape.Nodes[0];
		if (!shape.GetLayout().HasTransform) {
			return first;
		}
		// The transform is composed from the container's parent up to, but not including, the
		// root. A null or identity result returns the first node unwrapped, and extra nodes are
		// then not appended.
		AffineMatrix transform = GetTransform(shape.GetContainer().GetParent());
		if (transform == null || transform.IsIdentity()) {
			return first;
		}
		GroupShape4 group = new GroupShape4(null);
		group.Transform(transform);
		group.AppendChild(first);
		if (shape.GetExtraNodes() != null) {
			AppendExtraNodes(shape, group);
		}
		return group;
	}
	private static void AppendExtraNodes(ShapeItem shape, GroupShape4 group) {
		if (shape.HasClip()) {
			GroupShape4 clipGroup = new GroupShape4(null);
			clipGroup.Transform(new AffineMatrix());
			// The clip rectangle is mapped through the container's own first matrix, while the
			// clip group itself carries an identity transform inside the outer group.
			clipGroup.SetClip(Brush4.FromRectangle((shape.GetContainer() as IHandleHolder).GetFirst().TransformRectangle(shape.GetClipBounds())));
			clipGroup.AppendChildren(shape.GetExtraNodes());
			group.AppendChild(clipGroup);
			return;
		}
		group.AppendChildren(shape.GetExtraNodes());
	}
	private AffineMatrix GetTransform(CompositeNode4 node) {
		AffineMatrix parentTransform = null;
		if (node == root) {
			return null;
		}
		parentTransform = GetTransform(node.GetParent());
		IHandleHolder holder = node as IHandleHolder;
		if (holder == null) {
			return parentTransform;
		}
		AffineMatrix own = holder.GetFirst();
		if (own == null) {
			return parentTransform;
		}
		if (parentTransform == null) {
			return own;
		}
		// Cloning matters because parentTransform may be a holder's own matrix returned unchanged
		// from the level above, which Multiply would otherwise alter. With Prepend the result is
		// own × parent, so the inner node's matrix applies first.
		AffineMatrix combined = parentTransform.Clone();
		combined.Multiply(own, System.Drawing.Drawing2D.MatrixOrder.Prepend);
		return combined;
	}
	private System.Collections.Generic.Dictionary<NodeFlags, System.Collections.Generic.List<ShapeItem>> GetBuckets() {
		return buckets;
	}
	private void SetBuckets(System.Collections.Generic.Dictionary<NodeFlags, System.Collections.Generic.List<ShapeItem>> value) {
		buckets = value;
	}
}
