/*
 * Measures the area a render node tree covers by visiting it. GetBounds resets the running
 * rectangle and lets the node accept this visitor. Each drawing callback then adds its box or
 * point after applying the top stroke inflation and the top combined transform. Canvases, glyphs
 * and paths push a transform on entry and pop it on exit, so the stacks stay correct only while
 * begin and end calls are balanced. Drawn segments and curves also record the last point they
 * reach.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;

internal sealed class BoundsCalculator : RenderVisitor
{
	/// <summary>
	/// Returns the final point of the most recent polyline segment or Bezier item visited;
	/// GetBounds does not reset it.
	/// </summary>
	public System.Drawing.PointF GetLastPoint()
	{
		return this.lastPoint;
	}
	public override void BeginPage(Aspose.Rendering.GarmenixPage page)
	{
	}
	public override void EndPage(Aspose.Rendering.GarmenixPage page)
	{
	}
	public override void BeginCanvas(Aspose.Rendering.GarmenixCanvas canvas)
	{
		this.PushTransform(canvas);
	}
	/// <summary>
	/// Composes the provider's transform, or identity when it has none, with the one already on
	/// top. Appending makes the child apply first and its parent after, and AddBounds uses the
	/// result until the matching pop.
	/// </summary>
	private void PushTransform(IPathProvider provider)
	{
		Transform2D transform = provider.GetStyle();
		if (transform == null)
		{
			transform = new Transform2D();
		}
		if (this.transforms.Count > 0)
		{
			Transform2D parent = (Transform2D)this.transforms.Peek();
			Transform2D combined = transform.Clone();
			combined.Multiply(parent, System.Drawing.Drawing2D.MatrixOrder.Append);
			this.transforms.Push(combined);
		}
		else
		{
			this.transforms.Push(transform);
		}
	}
	public override void EndCanvas(Aspose.Rendering.GarmenixCanvas canvas)
	{
		this.PopTransform();
	}
	private void PopTransform()
	{
		this.transforms.Pop();
	}
	public override void DrawGlyphs(Aspose.Rendering.GarmenixGlyphs glyphs)
	{
		this.PushTransform(glyphs);
		this.AddBounds(glyphs.dpry());
		this.PopTransform();
	}
	public override void BeginPath(Aspose.Rendering.GarmenixPath path)
	{
		this.PushTransform(path);
		// Half of this value is pushed because a stroke spreads to both sides of the outline: with
		// a value of 4, boxes grow by 2 on each side. Paths without it push 0, so EndPath still
		// has an entry to pop.
		if (path.ayje() != null)
		{
			this.inflations.Push(path.ayje().btlh() / 2f);
		}
		else
		{
			this.inflations.Push(0f);
		}
	}
	public override void EndPath(Aspose.Rendering.GarmenixPath path)
	{
		this.inflations.Pop();
		this.PopTransform();
	}
	public override void BeginFigure(Aspose.Rendering.GarmenixPathFigure figure)
	{
	}
	public override void EndFigure(Aspose.Rendering.GarmenixPathFigure figure)
	{
	}
	public override void DrawSegment(Aspose.Rendering.GarmenixPolyLineSegment segment)
	{
		System.Drawing.PointF[] array = segment.dput();
		foreach (System.Drawing.PointF point in array)
		{
			this.AddBounds(point);
			this.lastPoint = point;
		}
	}
	public override void DrawItem(BezierNode node)
	{
		System.Drawing.RectangleF curveBounds = this.GetCurveCalculator().GetCurveBounds(node);
		this.AddBounds(curveBounds);
		this.lastPoint = node.GetCurve().ckvp();
	}
	public override void DrawShape(RasterImageNode node)
	{
		this.AddBounds(node.GetBounds());
	}
	public override void VisitBookmark(Aspose.Rendering.GarmenixBookmark bookmark)
	{
		this.AddBounds(bookmark.GetOrigin());
	}
	public override void VisitOutlineItem(Aspose.Rendering.GarmenixOutlineItem item)
	{
		this.AddBounds(item.GetOrigin());
	}
	public override void VisitTextField(Aspose.Rendering.GarmenixTextField field)
	{
		this.AddBounds(field.Bounds());
	}
	public override void VisitCheckBox(Aspose.Rendering.GarmenixCheckBox checkBox)
	{
		this.AddBounds(checkBox.Bounds());
	}
	public override void VisitComboBox(Aspose.Rendering.GarmenixComboBox comboBox)
	{
		this.AddBounds(comboBox.Bounds());
	}
	public override void VisitRadioButton(Aspose.Rendering.GarmenixRadioButton radioButton)
	{
		this.AddBounds(radioButton.Bounds());
	}
	public override void VisitButton(Aspose.Rendering.GarmenixButton button)
	{
		this.AddBounds(button.Bounds());
	}
	public override bool EnterGroup(Aspose.Rendering.GarmenixGroup group)
	{
		return true;
	}
	/// <summary>
	/// Clears the previous result before visiting; for null, or for a tree that adds nothing, it
	/// returns RectangleF.Empty.
	/// </summary>
	public System.Drawing.RectangleF GetBounds(Aspose.Rendering.GarmenixNode node)
	{
		this.bounds = System.Drawing.RectangleF.Empty;
		this.hasBounds = false;
		if (node == null)
		{
			return System.Drawing.RectangleF.Empty;
		}
		node.Accept(this);
		return this.bounds;
	}
	/// <summary>
	/// The rectangle is inflated in local units first and only then mapped through the transform.
	/// The first contribution replaces the empty start value, so a box far from the origin is not
	/// unioned with (0,0). For example, (0,0,10,10) followed by point (20,5) gives (0,0,20,10).
	/// </summary>
	private void AddBounds(System.Drawing.RectangleF rectangle)
	{
		if (this.inflations.Count > 0)
		{
			float inflation = (float)this.inflations.Peek();
			rectangle = System.Drawing.RectangleF.Inflate(rectangle, inflation, inflation);
		}
		if (this.transforms.Count > 0)
		{
			rectangle = ((Transform2D)this.transforms.Peek()).TransformRectangle(rectangle);
		}
		if (this.hasBounds)
		{
			this.bounds = System.Drawing.RectangleF.Union(this.bounds, rectangle);
		}
		else
		{
			this.bounds = rectangle;
			this.hasBounds = true;
		}
	}
	private void AddBounds(System.Drawing.PointF point)
	{
		this.AddBounds(new System.Drawing.RectangleF(point, System.Drawing.SizeF.Empty));
	}
	private BezierBoundsCalculator GetCurveCalculator()
	{
		if (this.curveCalculator == null)
		{
			this.curveCalculator = new BezierBoundsCalculator();
		}
		return this.curveCalculator;
	}
	public BoundsCalculator()
	{
		this.inflations = new System.Collections.Stack();
		this.transforms = new System.Collections.Stack();
	}
	private BezierBoundsCalculator curveCalculator;
	private System.Drawing.RectangleF bounds;
	private bool hasBounds;
	private readonly System.Collections.Stack inflations;
	private readonly System.Collections.Stack transforms;
	private System.Drawing.PointF lastPoint;
}
