/// <summary>
/// Holds a node's style and transform plus links to a parent and a next sibling of the same type,
/// each with a plain getter and setter, so nodes can be chained into a structure.
/// </summary>
internal sealed class LayoutNode3
{
	internal MeshCorner GetStyle()
	{
		return this.style;
	}

	internal void SetStyle(MeshCorner value)
	{
		this.style = value;
	}

	internal RoundedPoint2D GetTransform()
	{
		return this.transform;
	}

	internal void SetTransform(RoundedPoint2D value)
	{
		this.transform = value;
	}

	internal LayoutNode3 GetParentNode()
	{
		return this.parentNode;
	}

	internal void SetParentNode(LayoutNode3 value)
	{
		this.parentNode = value;
	}

	internal LayoutNode3 GetNextSibling()
	{
		return this.nextSibling;
	}

	internal void SetNextSibling(LayoutNode3 value)
	{
		this.nextSibling = value;
	}

	private MeshCorner style;

	private RoundedPoint2D transform;

	private LayoutNode3 parentNode;

	private LayoutNode3 nextSibling;
}
