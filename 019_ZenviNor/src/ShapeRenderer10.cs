/// <summary>
/// Draws a tree of shape nodes onto a render context, starting from a canvas's non-empty items as
/// one root or from each child of an element list. RenderNode dispatches by node type and combines
/// each node's transform with its parent's, so children draw in their ancestors' space. Groups draw
/// their own geometry and then recurse into their children, except children that are paths. Text is
/// drawn with a rotation and font scale taken from the matrix, and bitmaps are placed by their
/// parent's transform. A temp file manager for font creation is created lazily and reused.
/// </summary>
internal sealed class ShapeRenderer10
{
	private readonly CanvasBase canvas;

	private readonly ToleranceValue elements;

	private readonly RenderContextBase context;

	private TempFileManager fileManager;

	/// <summary>
	/// Each constructor sets only one of canvas and elements; Render tests canvas first.
	/// </summary>
	internal ShapeRenderer10(CanvasBase canvas, RenderContextBase context)
	{
		this.canvas = canvas;
		this.context = context;
	}

	internal ShapeRenderer10(ToleranceValue elements, RenderContextBase context)
	{
		this.elements = elements;
		this.context = context;
	}

	internal void Render()
	{
		if (canvas != null)
		{
			VisitableNode2 root = canvas.TakeNonEmptyItems();
			DrawingCanvas drawingCanvas = canvas as DrawingCanvas;
			ImageLayerState layer = null;
			if (drawingCanvas != null)
			{
				layer = drawingCanvas.Source as ImageLayerState;
			}
			if (layer != null)
			{
				// Translates the root by the negative of the layer's scaled bounds, so the layer's
				// corner lands at the origin: bounds at (100, 40) map that point to (0, 0). An
				// existing root transform takes the offset through ayog; otherwise a pure
				// translation matrix is created.
				ZenviNor.RectangleF bounds = ViewportScaling.GetScaledBounds(layer);
				if (root.GetCurrent() != null)
				{
					root.GetCurrent().ayog((double)(0f - bounds.X), (double)(0f - bounds.Y));
				}
				else
				{
					root.SetCurrent(new Transform2(1.0, 0.0, 0.0, 1.0, (double)(0f - bounds.X), (double)(0f - bounds.Y)));
				}
			}
			RenderNode(root, null);
			return;
		}
		for (int index = 0; index < elements.ChildCount(); index++)
		{
			NodeBase5 node = elements[index];
			RenderNode(node, null);
		}
	}

	/// <summary>
	/// Applies the transform if there is one, then rounds each coordinate with Math.Round, which by
	/// default rounds halves to even: 2.5 gives 2 and 3.5 gives 4.
	/// </summary>
	private static ZenviNor.Point ToPoint(Offset2D point, Transform2 transform)
	{
		Vector3D2 vector = ((transform != null) ? transform.ayod(new Vector3D2((double)point.GetX(), (double)point.GetY())) : new Vector3D2((double)point.GetX(), (double)point.GetY()));
		return new ZenviNor.Point((int)System.Math.Round(vector.GetX()), (int)System.Math.Round(vector.GetY()));
	}

	/// <summary>
	/// Container, group and text nodes each combine their own matrix with the parent's; the Append
	/// order applies the parent after the node, and when only one matrix exists that one is used.
	/// Nodes of any other type are ignored.
	/// </summary>
	private void RenderNode(NodeBase5 node, Transform2 parent)
	{
		VisitableNode2 container = node as VisitableNode2;
		Transform2 transform = null;
		if (container != null)
		{
			transform = ((container.GetCurrent() != null) ? container.GetCurrent().ayos() : null);
			if (parent != null)
			{
				if (transform == null)
				{
					transform = parent.ayos();
				}
				else
				{
					transform.ayoh(parent, MatrixOrder.Append);
				}
			}
			RenderChildren(container, transform);
			return;
		}
		ShapeGroup group = node as ShapeGroup;
		if (group != null)
		{
			transform = ((group.GetCurrent() != null) ? group.GetCurrent().ayos() : null);
			if (parent != null)
			{
				if (transform == null)
				{
					transform = parent.ayos();
				}
				else
				{
					transform.ayoh(parent, MatrixOrder.Append);
				}
			}
			RenderShapeGroup(group, transform);
			return;
		}
		TextShape text = node as TextShape;
		if (text != null)
		{
			transform = ((text.GetCurrent() != null) ? text.GetCurrent().ayos() : null);
			if (parent != null)
			{
				if (transform == null)
				{
					transform = parent.ayos();
				}
				else
				{
					transform.ayoh(parent, MatrixOrder.Append);
				}
			}
			DrawTextShape(text, transform);
		}
		else if (node is BitmapTexture bitmap)
		{
			DrawBitmap(bitmap, parent);
		}
	}

	private void DrawBitmap(BitmapTexture bitmap, Transform2 transform)
	{
		FloatPoint size = bitmap.GetSize();
		float height = (float)UnitConverter3.PointsToPixels(size.GetY());
		size = bitmap.GetSize();
		float width = (float)UnitConverter3.PointsToPixels(size.GetX());
		float left = (float)UnitConverter3.PointsToPixels(bitmap.GetOrigin().GetX());
		float top = (float)UnitConverter3.PointsToPixels(bitmap.GetOrigin().GetY());
		// Size and origin are in points and are converted to pixels before transforming; the int
		// casts below truncate toward zero, so 10.7 becomes 10.
		FloatRect bounds = new FloatRect(left, top, width, height);
		if (transform != null)
		{
			bounds = transform.ayoe(bounds);
		}
		ZenviNor.Rectangle clipRectangle = new ZenviNor.Rectangle((int)bounds.GetX(), (int)bounds.GetY(), (int)bounds.GetWidth(), (int)bounds.GetHeight());
		context.DrawImage(bitmap.GetPixelData(), clipRectangle, GraphicsUnit.Pixel);
	}

	private void DrawTextShape(TextShape shape, Transform2 transform)
	{
		float angle = 0f;
		float scale = 1f;
		if (transform != null)
		{
			// The rotation in degrees comes from atan2 of two matrix entries, so equal entries
			// give 45. The scale is the absolute projection of two entries onto that direction,
			// and it sizes the font.
			double radians = System.Math.Atan2(transform.ayow(), transform.ayou());
			angle = (float)(radians * 180.0 / System.Math.PI);
			scale = (float)(transform.ayox() * System.Math.Cos(radians) + transform.ayow() * System.Math.Sin(radians));
			scale = System.Math.Abs(scale);
		}
		ZenviNor.Point pt = ToPoint(new Offset2D((float)shape.GetPosition().GetX(), (float)shape.GetPosition().GetY()), transform);
		FontSpec font = GeometryConverters.CreateGeometry(shape.GetFont(), GetFileManager(), scale, GraphicsUnit.Point);
		context.DrawString(shape.GetText(), font, GeometryConverters.ToColor(shape.GetOrigin()), pt.X, pt.Y, angle);
	}

	/// <summary>
	/// The manager is created on first use and reused for every later text shape this renderer
	/// draws.
	/// </summary>
	private TempFileManager GetFileManager()
	{
		if (fileManager == null)
		{
			fileManager = new TempFileManager();
		}
		return fileManager;
	}

	private void RenderChildren(VisitableNode2 container, Transform2 transform)
	{
		for (int index = 0; index < container.ChildCount(); index++)
		{
			RenderNode(container[index], transform);
		}
	}

	private void RenderShapeGroup(ShapeGroup group, Transform2 transform)
	{
		StrokeStyle3 stroke = null;
		if (group.__n09ddfa621a3ff899c84a3726() != null)
		{
			// The stroke scale is multiplied by the matrix entry ayou, or by 1 when there is no
			// transform.
			float scale = 1f;
			if (transform != null)
			{
				scale = (float)transform.ayou();
			}
			stroke = GeometryConverters.ConvertTextStyle(group.__n09ddfa621a3ff899c84a3726());
			stroke.SetScale(stroke.GetScale() * scale);
		}
		ScalarBase brush = ((group.GetPaint() == null) ? null : BrushConverter3.ConvertBrush(group.GetPaint()));
		// The finally block disposes the brush even if building or drawing the group throws.
		try
		{
			GraphicGroup graphic = NodeConverter.BuildGroupNode(group);
			if (transform != null)
			{
				AffineMatrix7 matrix = GeometryConverters.ToTransform(transform);
				graphic.Paint(matrix);
			}
			if (brush == null)
			{
				context.DrawText(stroke, graphic);
			}
			else
			{
				context.DrawText(stroke, brush, graphic);
			}
		}
		finally
		{
			if (brush != null)
			{
				((global::System.IDisposable)brush).Dispose();
			}
		}
		// PathGeometry3 children are skipped here; other children are rendered after the group,
		// with the group's transform.
		for (int index = 0; index < group.ChildCount(); index++)
		{
			if (!(group[index] is PathGeometry3))
			{
				RenderNode(group[index], transform);
			}
		}
	}
}
