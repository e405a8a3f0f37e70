/*
 * Walks a node tree and multiplies the positions, sizes, pen widths, link rectangles, gradient
 * geometry and, when enabled, font sizes it reaches by one factor, changing the nodes in place.
 * ApplyScale stores the factor and starts the walk, and the overrides scale their node's own
 * fields and visit any child content. The file also holds a PostScript loader that probes a stream
 * and wraps the reader's viewport in an image.
 */
using System;
using System.Collections;

internal sealed class ScaleVisitor : VisualNode
{
	private double scale;

	private bool isApplied;

	/// <summary>
	/// Holds the fonts already handled, keyed by the font object. The table is never cleared, so a
	/// font met in one ApplyScale call is skipped in every later call on this instance.
	/// </summary>
	private System.Collections.Hashtable scaledFonts = new System.Collections.Hashtable();

	public override void Add5(ToleranceValue value)
	{
	}

	public override void Add3(PathGeometry3 value)
	{
	}

	public void ApplyScale(NodeBase5 node, Dimension from, Dimension to)
	{
		// The factor is the ratio of the two dimensions taken as integers, so values 72 and 96
		// give 96 / 72 ≈ 1.333. A zero 'from' value gives an infinite or NaN factor.
		ApplyScale(node, ((double)((int) to)) / ((double)((int) from)));
	}

	public void ApplyScale(NodeBase5 node, double scale)
	{
		SetScale(scale);
		node.Visit(this);
	}

	public override void Add4(VisitableNode2 node)
	{
		if (node.GetCurrent() != null)
		{
			ScaleTransform(node.GetCurrent());
		}

		if (node.GetValue() != null)
		{
			node.SetValue(ScaleLink(node.GetValue()));
		}

		if (node.GetContent() != null)
		{
			node.GetContent().Visit(this);
		}
	}

	public FloatRect ScaleRectangle(FloatRect value)
	{
		double x = value.GetX();
		// Each component is multiplied in double and narrowed back to float, so (10, 20, 30, 40)
		// at 1.5 becomes (15, 30, 45, 60).
		float scaledX = (float)(x * GetScale());
		double y = value.GetY();
		float scaledY = (float)(y * GetScale());
		double width = value.GetWidth();
		float scaledWidth = (float)(width * GetScale());
		double height = value.GetHeight();
		float scaledHeight = (float)(height * GetScale());
		FloatRect result = new FloatRect(scaledX, scaledY, scaledWidth, scaledHeight);

		return result;
	}

	public override void VisitTextShape(TextShape shape)
	{
		if (shape.GetContent() != null)
		{
			shape.GetContent().Visit(this);
		}

		if (shape.GetCurrent() != null)
		{
			ScaleTransform(shape.GetCurrent());
		}

		if (shape.GetFont() != null)
		{
			ScaleFont(shape.GetFont());
		}

		shape.SetPosition(ScaleVector(shape.GetPosition()));
		shape.SetSize(ScalePoint(shape.GetSize()));
	}

	public override void Add2(ShapeGroup group)
	{
		if (group.GetCurrent() != null)
		{
			ScaleTransform(group.GetCurrent());
		}

		if (group.GetPen() != null)
		{
			ScalePen(group.GetPen());
		}

		if (group.GetPaint() != null)
		{
			ScaleBrush(group.GetPaint());
		}

		if (group.GetContent() != null)
		{
			group.GetContent().Visit(this);
		}
	}

	public override void SetTarget(PointSequence3 sequence)
	{
		for (int i = 0; i < sequence.GetPoints().Count; i++)
		{
			sequence.GetPoints()[i] = ScaleVector(sequence.GetPoints()[i]);
		}
	}

	public override void SetSource(BezierSegment segment)
	{
		CubicCurve curve = segment.GetCurve();
		// The curve starts from default and is changed through setters, so it is a value type. The
		// segment only sees the scaled points once SetCurve writes the curve back.
		CubicCurve scaled = default(CubicCurve);
		Vector3D2 startHandle = ScaleVector(curve.GetStartHandle());
		scaled.SetStartHandle(startHandle);
		CubicCurve endHandleCurve = segment.GetCurve();
		scaled.SetEndHandle(ScaleVector(endHandleCurve.GetEndHandle()));
		CubicCurve endPointCurve = segment.GetCurve();
		scaled.SetEndPoint(ScaleVector(endPointCurve.GetEndPoint()));
		CubicCurve startPointCurve = segment.GetCurve();
		scaled.SetStartPoint(ScaleVector(startPointCurve.GetStartPoint()));

		segment.SetCurve(scaled);
	}

	public override void SetParent(BitmapTexture value)
	{
		if (value.GetValue() != null)
		{
			value.SetValue(ScaleLink(value.GetValue()));
		}

		value.SetOrigin(ScaleVector(value.GetOrigin()));
		value.SetSize(ScalePoint(value.GetSize()));
	}

	public override void VisitIxs(LayerReference value)
	{
		value.SetVisibility(ScaleVector(value.GetVisibility()));
	}

	public override void VisitBab(ModedLabel value)
	{
		value.SetMode(ScaleVector(value.GetMode()));
	}

	public override void VisitBuf(TextBlock value)
	{
		value.SetBounds(ScaleVector(value.GetBounds()));
		value.SetLocation(ScalePoint(value.GetLocation()));
	}

	public override void VisitTbs(ScaledItem2 value)
	{
		value.SetBounds(ScaleVector(value.GetBounds()));
		// The item's own scale is multiplied as well, so a factor of 2 applied to an item already
		// at 1.5 leaves it at 3.
		value.SetScale((float)(value.GetScale() * GetScale()));
	}

	public override void VisitAbll(AxisLabelBlock value)
	{
		value.SetBounds(ScaleVector(value.GetBounds()));
	}

	public override bool ShouldVisit(VisitableNode3 value)
	{
		return true;
	}

	private LinkTarget ScaleLink(LinkTarget link)
	{
		FloatRect bounds = ScaleRectangle(link.GetBounds());
		// The link target is carried over unchanged; only its rectangle is scaled.
		return new LinkTarget(bounds, link.GetTarget());
	}

	private void ScaleTransform(Transform2 value)
	{
		// Appending the scale and prepending its inverse makes points first unscale, then pass
		// through the old transform, then scale again. For a uniform factor the rotation and shear
		// stay the same and only the offset grows: factor 2 turns an offset of (10, 5) into (20,
		// 10).
		value.Scale(GetScale(), GetScale(), MatrixOrder.Append);
		value.Scale((double)( 1 / GetScale() / 1 ), (double)( 1 / GetScale() / 1 ), MatrixOrder.Prepend );
	}

	private void ScaleFont(TextFont2 value)
	{
		if (scaledFonts.Contains(value))
		{
			return;
		}

		this.scaledFonts.Add(value, value);

		// The font is recorded even when scaling is off, so later calls on this instance leave it
		// unscaled even after SetApplied(true).
		if (isApplied)
		{
			value.SetSize((float)(value.GetSize() * GetScale()));
		}
	}

	private void ScaleBrush(Brush3 brush)
	{
		// Brushes without a transform are left untouched. Kinds other than the two gradients below
		// only have their transform rewritten.
		if (!(brush is TransformedElement))
		{
			return;
		}
		TransformedElement element = brush as TransformedElement;
		ScaleTransform(element.GetTransform());

		if (brush.GetKind() == BrushType3.LinearGradient)
		{
			LinearGradientFill linearFill = (LinearGradientFill) brush;
			linearFill.SetBounds(ScaleRectangle(linearFill.GetBounds()));
		}
		else if (brush.GetKind() == BrushType3.PathGradient)
		{
			PathGradientFill pathFill = (PathGradientFill) brush;
			pathFill.SetFocusPoint(ScaleVector((Vector3D2)pathFill.GetFocusPoint()).ToPointF());
			// This same visitor walks the gradient's path, so its points are scaled along with the
			// rest.
			pathFill.GetPathData().Visit(this);
		}
	}

	private void ScalePen(PenSettings pen)
	{
		double width = pen.GetWidth();
		float scaledWidth = (float)(width * GetScale());
		pen.SetWidth(scaledWidth);
	}

	private Vector3D2 ScaleVector(Vector3D2 vector)
	{
		double x = vector.GetX();
		double scaledX = x * GetScale();
		double y = vector.GetY();
		double scaledY = y * GetScale();
		Vector3D2 result = new Vector3D2(scaledX, scaledY);

		return result;
	}

	private FloatPoint ScalePoint(FloatPoint point)
	{
		double x = point.GetX();
		double scaledX = x * GetScale();
		float floatX = (float)(scaledX);
		double y = point.GetY();
		double scaledY = y * GetScale();
		float floatY = (float)(scaledY);
		FloatPoint f = new FloatPoint(floatX, floatY);

		return f;
	}

	public bool IsApplied()
	{
		return this.isApplied;
	}

	public void SetApplied(bool value)
	{
		this.isApplied = value;
	}

	private double GetScale()
	{
		return this.scale;
	}

	private void SetScale(double value)
	{
		this.scale = value;
	}
}

/// <summary>
/// PostScript image loader.
/// </summary>
internal sealed class PostScriptFormatHandler : IImageLoader2
{
	static PostScriptFormatHandler()
	{
		HandlerRegistry2.RegisterEntry(19, 339, 93, 358072318);
	}

	public bool CanLoad(ZenviNor.StreamContainer value, ZenviNor.LoadOptions loadOptions)
	{
		DocumentReader3 reader = new DocumentReader3(value);

		return reader.TryStart();
	}

	public ZenviNor.Image Load(ZenviNor.StreamContainer value, ZenviNor.LoadOptions loadOptions)
	{
		HandlerRegistry2.DisposeStream<ZenviNor.FileFormats.PostScript.PostScriptImage>(value, 19);
		DocumentReader3 reader = new DocumentReader3(value);
		reader.WaitForSource();

		// The image is built from the one viewport read after the reader has finished waiting for
		// its source.
		return new ZenviNor.FileFormats.PostScript.PostScriptImage(new ToleranceValue[1] { reader.GetViewport() });
	}
}
