/*
 * Collects child shapes, places them one after another by a running offset, and can build a
 * GroupShape4 from their transforms. AddChild is the one path that updates offset, depth and
 * insets together, so children added through the list from GetChildren skip that bookkeeping.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;

/// <summary>
/// Represents a group of shapes.
/// </summary>
internal abstract class GroupShape3 : ILayoutMetrics, IEntityCollection
{
	private double mDepth;
	private double mOffset;
	private double mRatio;

	public abstract NodeKind7 GetPath();

	private readonly InsetsCollection mInsets = new InsetsCollection();
	private readonly List<IShapeStyle> mChildShapes = new List<IShapeStyle>();

	protected GroupShape3()
	{
	}

	/// <summary>
	/// Returns a string representation of the group object.
	/// </summary>
	/// <returns>String representation.</returns>
	public override string ToString()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		foreach (IShapeStyle shape in mChildShapes)
			sb.Append(shape);
		return sb.ToString();
	}

	/// <summary>
	/// Returns a group built from the nodes of the child shapes.
	/// </summary>
	public GroupShape4 GetBox()
	{
		GroupShape4 box = new GroupShape4(null);
		foreach (IShapeStyle shape in mChildShapes)
		{
			LayoutNode2 node = shape.GetTransform();
			if (node != null)
				box.AppendChild(node);
		}

		box.SetMatrix(new AffineMatrix());
		// The box is shifted horizontally by the value stored through SetBox.
		box.GetMatrix().Translate((float)GetRatio(), 0f, MatrixOrder.Prepend);
		return box;
	}

	public void AddChild(IShapeStyle shape)
	{
		// Each child's angle is set to the offset so far; the offset then grows by the angle read
		// back from the child, and depth is set to the new offset.
		shape.SetAngle(GetOffset());
		mOffset += shape.GetAngle();
		mDepth = mOffset;
		// The child must also implement IInsets, or this cast throws InvalidCastException.
		mInsets.Add((IInsets)shape);
		mChildShapes.Add(shape);
	}

	public double GetRatio()
	{
		return mRatio;
	}

	public void SetBox(double value)
	{
		mRatio = value;
	}

	public double GetOffset()
	{
		return mOffset;
	}

	public IList<IShapeStyle> GetChildren()
	{
		return mChildShapes;
	}

	public IInsets GetInsets()
	{
		return mInsets;
	}

	public double GetDepth()
	{
		return mDepth;
	}

	/// <summary>
	/// Writes mDepth, not mRatio; the next AddChild overwrites it again.
	/// </summary>
	public void SetRatio(double value)
	{
		mDepth = value;
	}
}
