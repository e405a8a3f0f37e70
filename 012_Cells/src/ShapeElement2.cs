/*
 * Describes a drawable shape whose figures are recorded in a lazily created PathBuilder2. The Add
 * and Commit methods forward to that recorder. GetShapes runs a PathInitializer on this element
 * and caches the recorder's geometry until SetTitle clears the cache. BuildPath and
 * BuildPathInBounds turn the cached shapes into a GraphicsPath placed in a target rectangle, with
 * optional mirroring and an extra Transform. MeasureGrid separately turns a pixel offset into a
 * cell row and column plus the remainder within that cell.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

class ShapeElement2
{
	/// <summary>
	/// AddPoint appends to this list, and GetPoints returns its contents as a new array.
	/// </summary>
	private List<PointF> points = new List<PointF>();
	/// <summary>
	/// A null value means GetShapes must rebuild it on its next call.
	/// </summary>
	protected ElementCollection3 CachedShapes;

	private PathBuilder2 recorder;

	internal int Id;

	internal bool FlipX;

	internal bool FlipY;

	internal Matrix Transform;

	[Tracked]
	internal CellData Metrics;

	internal int StartRow;

	internal int StartColumn;

	internal int Rows;

	internal int Columns;

	internal float Spacing;

	[Tracked]
	internal PipelineStages Style;

	protected string Label;

	protected string Title;

	protected bool Closed;

	internal RectangleF Bounds = RectangleF.Empty;

	internal virtual bool IsClosed()
	{
		return this.Closed;
	}

	internal virtual bool IsReadOnly()
	{
		return false;
	}


	/// <summary>
	/// Every figure-building method and GetShapes use this single recorder, so they share its
	/// state.
	/// </summary>
	protected PathBuilder2 GetRecorder()
	{
		if (this.recorder == null)
		{
			this.recorder = new PathBuilder2();
		}

		return this.recorder;
	}

	public string GetLabel()
	{
		return this.Label;
	}

	public void SetLabel(string label)
	{
		this.Label = label;
	}

	/// <summary>
	/// The recorder is reset before the initializer runs so that earlier figures are not mixed in;
	/// geometry is appended only when the recorder produced some.
	/// </summary>
	public virtual ElementCollection3 GetShapes()
	{
		if (this.CachedShapes == null)
		{
			GetRecorder().Reset();
			this.CachedShapes = new ElementCollection3();
			PathInitializer initializer = new PathInitializer(this);
			initializer.Run();
			if (GetRecorder().GetGeometry() != null)
			{
				this.CachedShapes.Append(GetRecorder().GetGeometry());
			}
		}

		return this.CachedShapes;
	}

	public virtual string GetTitle()
	{
		return this.Title;
	}

	/// <summary>
	/// Changing the title drops the cached shapes, so the next GetShapes rebuilds them.
	/// </summary>
	public virtual void SetTitle(string title)
	{
		this.Title = title;

		this.CachedShapes = null;
	}

	internal void AddPoint(PointF point)
	{
		this.points.Add(point);
	}

	public PointF[] GetPoints()
	{
		PointF[] result = new PointF[this.points.Count];

		for (int i = 0; i < result.Length; ++i)
		{
			result[i] = this.points[i];
		}

		return result;
	}

	/// <summary>
	/// The target rectangle comes from the pixel left, top, width and height in Metrics.
	/// </summary>
	public GraphicsPath BuildPath(bool filledOnly, bool strokedOnly)
	{
		RectangleF area = new RectangleF((float)this.Metrics.GetLeftPixels(), (float)this.Metrics.GetTopPixels(), (float)this.Metrics.GetWidthPixels(), (float)this.Metrics.GetHeightPixels());


		GraphicsPath path = this.BuildPathInBounds(
			area, filledOnly, strokedOnly);

		return path;
	}

	/// <summary>
	/// filledOnly keeps only filled shapes and strokedOnly keeps only stroked ones; with both false
	/// every shape is drawn. Each kept shape starts a new figure, and current tracks the pen
	/// position that the next segment draws from.
	/// </summary>
	public virtual GraphicsPath BuildPathInBounds(RectangleF bounds, bool filledOnly, bool strokedOnly)
	{
		GraphicsPath path = new GraphicsPath();

		foreach (ListItem shape in this.GetShapes())
		{
			if (!filledOnly || shape.IsFilled())
			{
				if (!strokedOnly || shape.IsStroked())
				{
					PointF start = shape.GetStartPoint();

					PointF current = new PointF(start.X, start.Y);
					path.StartFigure();

					foreach (IPathSegment segment in shape.GetSegments())
					{
						if (segment is PointSegment)
						{
							PointF next = ((PointSegment)segment).GetPoint();
							path.AddLine(
								current,
								next);
							current = next;
						}
						else if (segment is ShapeLayout3)
						{
							ShapeLayout3 arc = (ShapeLayout3)segment;

							PointF location = arc.GetStartPoint();
							SizeF size = arc.GetSize();

							// An arc with zero width or height is skipped, and the current point
							// stays where it was.
							if (size.Width > 0f && size.Height > 0f)
							{
								path.AddArc(
									new RectangleF(location,
									size),
									arc.GetStartOffset(),
									arc.GetEndOffset());

								current = arc.GetEndPoint();
							}
						}
						else if (segment is TriangleGeometry)
						{
							TriangleGeometry curve = (TriangleGeometry)segment;

							PointF first = curve.GetFirstPoint();
							PointF second = curve.GetSecondPoint();
							PointF third = curve.GetThirdPoint();

							// The curve starts at the current point and ends at the third point, with
							// the first and second points as its controls.
							path.AddBezier(current, first, second, third);

							current = third;
						}
						else if (segment is PointPath)
						{
							PointF[] linePoints = ((PointPath)segment).GetPoints();

							foreach (PointF linePoint in linePoints)
							{
								path.AddLine(current, linePoint);

								current = linePoint;
							}
						}
						else if (segment is PointPath3)
						{
							PointPath3 bezierPath = (PointPath3)segment;

							// The current point is put in front because GraphicsPath.AddBeziers
							// expects 1 + 3n points, so the segment's points come in groups of
							// three.
							PointF[] bezierPoints = new PointF[bezierPath.GetPoints().Length + 1];

							bezierPoints[0] = current;

							for (int i = 0; i < bezierPath.GetPoints().Length; i++)
							{
								current = bezierPath.GetPoints()[i];
								bezierPoints[i + 1] = current;
							}

							path.AddBeziers(bezierPoints);
						}
						else if (segment is MoveCommand)
						{
							// A move changes the pen position without drawing anything.
							current = ((MoveCommand)segment).GetPoint();
						}
						else if (segment is PointPath2)
						{
							// These points are not drawn; only the last one becomes the current
							// point.
							PointF[] skippedPoints = ((PointPath2)segment).GetPoints();

							current = skippedPoints[skippedPoints.Length - 1];
						}
					}

					if (shape.IsClosed())
					{
						path.CloseFigure();
					}

					ImageTextHelper.GetPathBounds(path);

					Matrix offset = new Matrix();

					Matrix flip = new Matrix();

					// Mirrors about the centre of the bounds; with X = 10 and Width = 100 the
					// centre is 60, so FlipX maps x = 20 to 100.
					float centerX = bounds.X + bounds.Width / 2f;
					float centerY = bounds.Y + bounds.Height / 2f;

					flip.Translate(centerX, centerY);
					flip.Scale(FlipX ? -1 : 1, FlipY ? -1 : 1);
					flip.Translate(-centerX, -centerY);

					// The path object is shared by all shapes, so the transforms in this block
					// also apply to figures added by earlier shapes.
					if (Transform != null)
					{
						flip.Multiply(Transform);
						path.Transform(flip);

						RectangleF pathBounds = ImageTextHelper.GetPathBounds(path);

						// With a Transform there is no scaling; the path is only shifted so that
						// its bounding box's top-left corner lands on the top-left corner of the
						// bounds.
						offset.Translate(bounds.X - pathBounds.X, bounds.Y - pathBounds.Y);
						path.Transform(offset);
					}
					else
					{
						RectangleF pathBounds = ImageTextHelper.GetPathBounds(path);
						flip.Multiply(offset);
						// Stretches the path to the bounds' size; a path 50 wide in bounds 100
						// wide is scaled by 2.
						flip.Scale(bounds.Width / pathBounds.Width, bounds.Height / pathBounds.Height);

						path.Transform(flip);

						offset.Translate(bounds.X, bounds.Y);
						path.Transform(offset);
					}
				}
			}
		}

		
		return path;
	}

	internal static PointF[] ToArray(List<PointF> list)
	{
		PointF[] result = new PointF[list.Count];

		for (int i = 0; i < result.Length; ++i)
		{
			result[i] = list[i];
		}

		return result;
	}

	public virtual void AddSegment(PointF point, bool filled, bool stroked)
	{
		this.GetRecorder().StartFigure(point, filled, stroked);
	}

	public virtual void Commit()
	{
		this.GetRecorder().CloseFigure();
	}

	public virtual void AddVertex(PointF point)
	{
		this.GetRecorder().AddLine(point);
	}

	public virtual void AddEdge(PointF control, PointF end)
	{
		this.GetRecorder().AddQuadraticTo(control, end);
	}

	public virtual void AddCurve(PointF first, PointF second, PointF end)
	{
		this.GetRecorder().AddBezier(first, second, end);
	}

	public virtual void AddVertices(PointF[] vertices)
	{
		this.GetRecorder().AddPolyline(vertices);
	}

	public virtual void ReplaceVertices(PointF[] vertices)
	{
		this.GetRecorder().AddPolyQuadratic(vertices);
	}

	public virtual void AppendVertices(PointF[] vertices)
	{
		this.GetRecorder().AddPolyBezier(vertices);
	}

	public virtual void AddArc(PointF start, PointF end, SizeF size, float rotation, float sweep)
	{
		this.GetRecorder().AddArc(start, end, size, rotation, sweep);
	}

	/// <summary>
	/// Steps through rows, then columns, asking LayoutMath for the extent of the first n until it
	/// reaches the offset. The offset is then reduced to its remainder inside that cell. If each
	/// row is 20 high, offsetY = 45 stops at 60, becomes 5, and gives row 2; offsetY = 40 gives row
	/// 1 with remainder 20. An offset of 0 or less leaves the loops unrun and is clamped to row or
	/// column 0.
	/// </summary>
	internal static void MeasureGrid(CellData cellData, out int column, ref int offsetX, out int row, ref int offsetY)
	{
		int rowCount = 0;
		int columnCount = 0;

		int rowEnd = 0;
		int columnEnd = 0;
		int previousRowEnd = 0;
		int previousColumnEnd = 0;

		while (offsetY > rowEnd)
		{
			previousRowEnd = rowEnd;
			rowEnd = LayoutMath.GetRowsHeight(cellData, 0, 0, ++rowCount, 0);
		}
		while (offsetX > columnEnd)
		{
			previousColumnEnd = columnEnd;
			columnEnd = LayoutMath.GetColumnsWidth(cellData, 0, 0, ++columnCount, 0);
		}

		offsetY -= previousRowEnd;
		offsetX -= previousColumnEnd;

		row = rowCount - 1;
		column = columnCount - 1;

		if (column < 0)
		{
			column = 0;
		}

		if (row < 0)
		{
			row = 0;
		}
	}
}
