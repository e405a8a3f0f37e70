/// <summary>
/// Builds geometry on a Canvas. Path parts go into a current TypedItemList, which StartNewSegment
/// or CommitSegment appends to the canvas segments. The shape methods add a layer to the canvas
/// layer set, with the current list as its clip path or anchor. Coordinates passed in are shifted
/// by the canvas position or offset at the moment a part is added.
/// </summary>
internal sealed class PathBuilder
{
	private TypedItemList currentSegment;

	private EmptyMarker8 marker;

	private Canvas canvas;

	public PathBuilder(Canvas graphic)
	{
		currentSegment = new TypedItemList();
		marker = new EmptyMarker8();
		canvas = graphic;
		graphic.SetPositionX(1000.0);
	}

	public Canvas GetTarget()
	{
		return canvas;
	}

	public void MoveTo(double x, double y)
	{
		GetTarget().SetPositionX(x);
		GetTarget().SetPositionY(y);
	}

	public void SetOffset(double width, double height)
	{
		GetTarget().SetOffsetX(width);
		GetTarget().SetOffsetY(height);
	}

	public void CommitSegment()
	{
		if (currentSegment != null)
		{
			GetTarget().GetSegments().Add(currentSegment);
		}
		// Leaves no current list, so a second call in a row adds nothing.
		currentSegment = null;
	}

	public void AddCurve(double[][] bezierX, double[][] bezierY)
	{
		// Edits the caller's arrays in place and shifts only the even indexes: with PositionY 5, a
		// row {1, 2, 3} becomes {6, 2, 8}. The bezierY rows shift by OffsetX in the same way.
		for (int i = 0; i < bezierX.Length; i++)
		{
			for (int j = 0; j < bezierX[i].Length; j++)
			{
				if (j % 2 == 0)
				{
					bezierX[i][j] = bezierX[i][j] + GetTarget().GetPositionY();
				}
			}
		}
		for (int i = 0; i < bezierY.Length; i++)
		{
			for (int j = 0; j < bezierY[i].Length; j++)
			{
				if (j % 2 == 0)
				{
					bezierY[i][j] = bezierY[i][j] + GetTarget().GetOffsetX();
				}
			}
		}
		BezierCurve curve = new BezierCurve(bezierX, bezierY);
		currentSegment.Add((IRange2)curve);
	}

	public void AddLine(double x, double y)
	{
		currentSegment.Add((IRange2)new Interval(x + (double)GetTarget().GetPositionY(), y));
	}

	public void AddArc(double x, double y)
	{
		// Unlike AddLine, x is shifted by the canvas offset rather than by the position.
		currentSegment.Add((IRange2)new SliderTrack(x + (double)GetTarget().GetOffsetX(), y));
	}

	public void StartNewSegment()
	{
		GetTarget().GetSegments().Add(currentSegment);
		currentSegment = new TypedItemList();
	}

	public void AddShape(LineArgs arc)
	{
		LineSegment segment = new LineSegment(arc.GetStart(), arc.GetEnd());
		// Uses the list that is current at the time of the call.
		segment.SetClipPath(currentSegment);
		GetTarget().GetLayerSet().Layers().Add((IAffineMatrix)segment);
	}

	public void AddRegion(ScalePair circle)
	{
		ArcSegment arcSegment = new ArcSegment(circle.Horizontal(), circle.Vertical());
		arcSegment.SetClipPath(currentSegment);
		GetTarget().GetLayerSet().Layers().Add((IAffineMatrix)arcSegment);
	}

	public void AddPolygon(AffineMatrix ellipse)
	{
		TriangleShape triangle = new TriangleShape(ellipse.M11(), ellipse.M12(), ellipse.M21(), ellipse.M22(), ellipse.OffsetX(), ellipse.OffsetY());
		triangle.SetClipPath(currentSegment);
		GetTarget().GetLayerSet().Layers().Add((IAffineMatrix)triangle);
	}

	public void AddRectangle(CoordinatePair rect)
	{
		PointShape point = new PointShape(rect.GetX(), rect.GetY());
		point.SetAnchor(currentSegment);
		GetTarget().GetLayerSet().Layers().Add((IAffineMatrix)point);
	}

	internal void AppendPath(LayerSet layers)
	{
		foreach (IAffineMatrix item in layers.Layers())
		{
			GetTarget().GetLayerSet().Layers().Add(item);
		}
	}

	internal void AppendPathOffset(LayerSet layers, double offsetX, double offsetY)
	{
		foreach (IAffineMatrix item in layers.Layers())
		{
			// Each added layer is the GetInverse result translated by the offsets, not the
			// original item.
			IAffineMatrix matrix = item.GetInverse();
			matrix.Translate(offsetX, offsetY);
			GetTarget().GetLayerSet().Layers().Add(matrix);
		}
	}
}
