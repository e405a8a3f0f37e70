/*
 * Folds every coordinate met while visiting a render node tree into one running minimum and
 * maximum, mixing X values, Y values and sizes into a single range instead of tracking a
 * rectangle. IncludeBounds resets the state and starts the visit. The Enter overrides add origins,
 * points, sizes, link rectangles and brush geometry, and they visit clip paths with this same
 * visitor so clip points count too. Read GetMin, GetMax and HasValues after IncludeBounds returns;
 * while HasValues is false, min and max stay at zero.
 */
using Aspose.Rendering;
using System.Drawing;

internal sealed class BoundsVisitor : GarmenixRenderVisitor
{
	private bool hasValues;
	private float max;
	private float min;
	/// <summary>
	/// Resets min, max and hasValues before the visit, so each call reports only the given node's
	/// values and nothing carries over from earlier calls.
	/// </summary>
	public void IncludeBounds(Aspose.Rendering.GarmenixNode node)
	{
		this.min = 0f;
		this.max = 0f;
		this.hasValues = false;
		node.Accept(this);
	}
	public override void EnterCanvas(Aspose.Rendering.GarmenixCanvas canvas)
	{
		if (((CompositeNodeBase)canvas).GetTransform() != null)
		{
			BoundsVisitor.IncludeTransform(((CompositeNodeBase)canvas).GetTransform());
		}
		if (canvas.GetHyperlink() != null)
		{
			this.IncludeLink(canvas.GetHyperlink());
		}
		if (((CompositeNodeBase)canvas).GetClip() != null)
		{
			((CompositeNodeBase)canvas).GetClip().Accept(this);
		}
	}
	private void IncludeLink(JumpLink link)
	{
		this.IncludeRectangle(link.GetBounds());
	}
	/// <summary>
	/// The first value sets both min and max, so a lone negative value is not compared against the
	/// zero defaults, and later values only widen the range. Example: 5, then -2, then 3 gives min
	/// -2 and max 5.
	/// </summary>
	private void IncludeValue(float value)
	{
		if (!this.HasValues())
		{
			this.hasValues = true;
			this.min = value;
			this.max = value;
			return;
		}
		if (value < this.GetMin())
		{
			this.min = value;
		}
		if (value > this.GetMax())
		{
			this.max = value;
		}
	}
	/// <summary>
	/// Adds all four edges to the same range. Example: Left 10, Top 20, Width 30, Height 5 adds 20,
	/// 10, 40 and 25, giving min 10 and max 40.
	/// </summary>
	public void IncludeRectangle(System.Drawing.RectangleF rectangle)
	{
		this.IncludeValue(rectangle.Top);
		this.IncludeValue(rectangle.Left);
		this.IncludeValue(rectangle.Right);
		this.IncludeValue(rectangle.Bottom);
	}
	private static void IncludeTransform(AffineMatrix2 transform)
	{
	}
	public override void EnterGlyphs(Aspose.Rendering.GarmenixGlyphs glyphs)
	{
		if (glyphs.GetClip() != null)
		{
			glyphs.GetClip().Accept(this);
		}
		if (glyphs.GetTransform() != null)
		{
			BoundsVisitor.IncludeTransform(glyphs.GetTransform());
		}
		if (glyphs.GetFont() != null)
		{
			BoundsVisitor.IncludeFont(glyphs.GetFont());
		}
		this.IncludeValue(glyphs.GetOriginX());
		this.IncludeValue(glyphs.GetOriginY());
	}
	private static void IncludeFont(TextFontMetrics font)
	{
	}
	public override void EnterPath(Aspose.Rendering.GarmenixPath path)
	{
		if (((CompositeNodeBase)path).GetTransform() != null)
		{
			BoundsVisitor.IncludeTransform(((CompositeNodeBase)path).GetTransform());
		}
		if (path.GetFill() != null)
		{
			this.IncludeBrush(path.GetFill());
		}
		if (path.GetStroke() != null)
		{
			this.IncludeStroke(path.GetStroke());
		}
		if (((CompositeNodeBase)path).GetClip() != null)
		{
			((CompositeNodeBase)path).GetClip().Accept(this);
		}
	}
	/// <summary>
	/// A brush that is not a texture brush adds nothing. For texture brushes, a linear gradient
	/// adds its rectangle, a path gradient adds its center point and then visits its path, and any
	/// other kind adds nothing.
	/// </summary>
	private void IncludeBrush(BrushBase brush)
	{
		TextureBrushBase textureBrush = (brush as TextureBrushBase);
		if (textureBrush == null)
		{
			return;
		}
		BoundsVisitor.IncludeTransform(textureBrush.Brush());
		BrushKind brushKind = brush.GetBrushType();
		if (brushKind == BrushKind.LinearGradient)
		{
			GradientBrush gradientBrush = (GradientBrush)brush;
			this.IncludeRectangle(gradientBrush.GetRectangle());
			return;
		}
		if (brushKind != BrushKind.PathGradient)
		{
			return;
		}
		PathGradientBrush2 pathGradientBrush = (PathGradientBrush2)brush;
		this.IncludePoint(pathGradientBrush.GetCenterPoint());
		pathGradientBrush.GetPath().Accept(this);
	}
	private void IncludeStroke(StrokeStyle stroke)
	{
		this.IncludeValue(stroke.Width());
	}
	public override void EnterPolyLineSegment(Aspose.Rendering.GarmenixPolyLineSegment segment)
	{
		for (int i = 0; i < segment.GetPoints().Count; i++)
		{
			this.IncludePoint(segment.GetPoints()[i]);
		}
	}
	private void IncludePoint(System.Drawing.PointF point)
	{
		this.IncludeValue(point.X);
		this.IncludeValue(point.Y);
	}
	/// <summary>
	/// Adds all four control points, so the range covers the control polygon, which can reach past
	/// the drawn curve. The order of the points does not matter, because min and max do not depend
	/// on order.
	/// </summary>
	public override void EnterBlock(BezierSegment2 segment)
	{
		this.IncludePoint(segment.GetPoints().GetPoint1());
		this.IncludePoint(segment.GetPoints().GetPoint2());
		this.IncludePoint(segment.GetPoints().GetPoint3());
		this.IncludePoint(segment.GetPoints().GetPoint0());
	}
	public override void EnterItem(RasterNode raster)
	{
		// The mask's bounds are added directly, so values gathered so far are kept.
		if (raster.Mask() != null)
		{
			this.IncludeLink(raster.Mask());
		}
		this.IncludePoint(raster.GetOrigin());
		// Width and height are added as plain values and are not added to the origin, so they
		// enter the range as lengths.
		this.IncludeSize(raster.Size());
	}
	private void IncludeSize(System.Drawing.SizeF size)
	{
		this.IncludeValue(size.Width);
		this.IncludeValue(size.Height);
	}
	public override void EnterBookmark(Aspose.Rendering.GarmenixBookmark bookmark)
	{
		this.IncludePoint(bookmark.GetPosition());
	}
	public override void EnterOutlineItem(Aspose.Rendering.GarmenixOutlineItem outlineItem)
	{
		this.IncludePoint(outlineItem.Origin());
	}
	public override void EnterTextField(Aspose.Rendering.GarmenixTextField textField)
	{
		this.IncludePoint(textField.GetLocation());
		this.IncludeSize(textField.GetFieldSize());
	}
	public override void EnterCheckBox(Aspose.Rendering.GarmenixCheckBox checkBox)
	{
		this.IncludePoint(checkBox.GetLocation());
		this.IncludeSize(checkBox.Size());
	}
	public override void EnterComboBox(Aspose.Rendering.GarmenixComboBox comboBox)
	{
		this.IncludePoint(comboBox.GetLocation());
	}
	/// <summary>
	/// Returns true for every group and adds no values of the group itself.
	/// </summary>
	public override bool EnterGroup(Aspose.Rendering.GarmenixGroup group)
	{
		return true;
	}
	public float GetMax()
	{
		return this.max;
	}
	public float GetMin()
	{
		return this.min;
	}
	public bool HasValues()
	{
		return this.hasValues;
	}
}
