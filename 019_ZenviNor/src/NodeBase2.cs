/// <summary>
/// Abstract path node whose points are indexed as DoublePoint2. It can be interpolated or sampled
/// along a parameter and cloned. It tests containment of curves, patches or other nodes. It is
/// transformed by a bounding box and blended between two parameters into an output node. Each
/// containment test also takes a bool by reference that it may set.
/// </summary>
internal abstract class NodeBase2 {

	public abstract DoublePoint2 this[int index] {
		get;
		set;
	}

	public abstract bool IsEmpty();

	public abstract bool IsLeaf();

	public abstract Vector2D Interpolate(double progress);

	public abstract bool Contains(Curve3 point, ref bool isOnVertex);

	public abstract bool Contains(BilinearPatch arc, ref bool isOnVertex);

	public abstract bool Contains(NodeBase2 path, ref bool isOnVertex);

	public abstract int Compare(IntersectionList shape, LineSegment2 options);

	public abstract bool IsValid();

	public abstract NodeBase2 Clone();

	public abstract int GetLength();

	public abstract void SetPoints(int offset, DoublePoint2[] pathPointArray);

	public abstract int GetCount();

	public abstract int GetWidth();

	public abstract DoublePoint2 Sample(double point);

	public abstract void Apply(BoundingBox5 matrix);

	public abstract void Blend(double startPoint, double endPoint, NodeBase2 outPath);
}
