/// <summary>
/// Builds a vector scene and exports it as markup. One constructor makes an empty document sized
/// from pixels at the given dpi; the other places the children of an existing ToleranceValue in a
/// new page group. The Set methods store the current pen, brush, text color and font. Each Draw
/// method turns its input into a node that takes the pen and brush current at that moment, and
/// AddNode wraps the node in a 72/dpi scaling group on the page. ExportSvg serializes the whole
/// document through MarkupExporter into a CachedImage.
/// </summary>
internal sealed class VectorPageRenderer
{
	private int dpi;

	/// <summary>
	/// Root passed to MarkupExporter; both constructors give it page as its only child.
	/// </summary>
	private ToleranceValue document;

	/// <summary>
	/// Group to which every drawn node is appended, in draw order.
	/// </summary>
	private VisitableNode2 page;

	/// <summary>
	/// Current stroke, which is null when the stroke style has no source; SetPen replaces the
	/// instance, so earlier shapes keep the pen that was current when they were drawn.
	/// </summary>
	private PenSettings pen;

	private Brush3 brush;

	private ArgbColor3 textColor;

	/// <summary>
	/// Null until SetFont is called; DrawString needs it for MeasureSize.
	/// </summary>
	private TextFont2 font;

	private ZenviNor.ImageOptions.RasterizationQualityValue rasterizationQuality;

	public VectorPageRenderer(int width, int height, int dpi, ZenviNor.ImageOptions.RasterizationQualityValue quality)
	{
		// Converts pixels to 1/72-inch units with rounding: a 300-pixel width at 150 dpi gives 300
		// * 72 / 150 = 144.
		int x = (int)System.Math.Round((double)((float)width * 72f / (float)dpi));
		int val = (int)System.Math.Round((double)((float)height * 72f / (float)dpi));
		document = new ToleranceValue((float)x, (float)val);
		page = new VisitableNode2();
		document.AddChild(page);
		this.dpi = dpi;
		rasterizationQuality = quality;
	}

	public VectorPageRenderer(ToleranceValue source, int dpi, ZenviNor.ImageOptions.RasterizationQualityValue quality)
	{
		VisitableNode2 group = new VisitableNode2();
		// The source's children are placed under a new group, so AddNode can append to it as it
		// does to the first constructor's page.
		for (int i = 0; i < source.ChildCount(); i++)
		{
			group.AddChild(source[i]);
		}
		document = new ToleranceValue(source.GetScale(), source.GetOffset());
		page = group;
		document.AddChild(group);
		this.dpi = dpi;
		rasterizationQuality = quality;
	}

	public void SetPen(StrokeStyle3 stroke)
	{
		pen = CreatePen(stroke);
	}

	public void SetBrush(ScalarBase value)
	{
		brush = CreateBrush(value);
	}

	public void SetColor(ZenviNor.Color color)
	{
		textColor = ToArgbColor(color);
	}

	public void SetFont(FontSpec fontSpec)
	{
		font = CreateFont(fontSpec, dpi);
	}

	public void DrawImage(ZenviNor.RectangleF sourceRect, ZenviNor.RectangleF destRect, RasterCanvas image)
	{
		using (System.IO.Stream stream = ImageStreamHelper.RenderToStream(image))
		{
			// Rewinds the rendered stream so the read below starts at its beginning.
			stream.Position = 0L;
			this.DrawImage(sourceRect, destRect, image.GetSize(), stream);
		}
	}

	private void DrawImage(ZenviNor.RectangleF sourceRect, ZenviNor.RectangleF destRect, ZenviNor.Size size, System.IO.Stream stream)
	{
		byte[] buffer = new byte[(int)stream.Length];
		stream.Read(buffer, 0, buffer.Length);
		this.DrawImage(sourceRect, destRect, size, buffer);
	}

	private void DrawImage(ZenviNor.RectangleF sourceRect, ZenviNor.RectangleF destRect, ZenviNor.Size size, byte[] data)
	{
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		BitmapTexture texture = new BitmapTexture((Vector3D2)GeometryConverter3.ToInternal(destRect.Location), GeometryConverter3.ToInternal(destRect.Size), data);
		// Crop margins are set only when the source rectangle differs from the full image. Each
		// margin is the cut-off share of the width or height, clamped at zero. For a 200x100 image
		// and source (50, 0, 100, 100), left is 50/200 = 0.25, right is (200 - 150)/200 = 0.25,
		// and top and bottom are 0.
		if (sourceRect.X != 0f || sourceRect.Y != 0f || sourceRect.Width != (float)size.Width || sourceRect.Height != (float)size.Height)
		{
			num = sourceRect.X / (float)size.Width;
			if (num < 0f)
			{
				num = 0f;
			}
			num3 = (((float)size.Width - (sourceRect.X + sourceRect.Width)) / (float)size.Width);
			if (num3 < 0f)
			{
				num3 = 0f;
			}
			num2 = sourceRect.Y / (float)size.Height;
			if (num2 < 0f)
			{
				num2 = 0f;
			}
			num4 = (((float)size.Height - (sourceRect.Y + sourceRect.Height)) / (float)size.Height);
			if (num4 < 0f)
			{
				num4 = 0f;
			}
			// Passed in the order left, right, top, bottom.
			texture.SetPalette(new Margins4(num, num3, num2, num4));
		}
		AddNode(texture);
	}

	public void DrawEllipse(ZenviNor.Rectangle rect, float startAngle, float sweepAngle, bool fill)
	{
		EllipseArcConverter arc = new EllipseArcConverter((FloatRect)GeometryConverter3.ToInternal(rect), (double)startAngle, (double)sweepAngle);
		PathGeometry3 path = new PathGeometry3();
		path.AddCurves(arc);
		AddPath(path, fill);
	}

	public void DrawPolyline(ZenviNor.PointF[] points)
	{
		PathGeometry3 path = new PathGeometry3();
		path.AddBezierSegments(Vector3D2.FromPointFArray(GeometryConverter3.ToInternal(points)));
		AddPath(path, false);
	}

	public void DrawPolygon(ZenviNor.PointF[] points)
	{
		PathGeometry3 path = new PathGeometry3();
		path.AddPolyline(Vector3D2.FromPointFArray(GeometryConverter3.ToInternal(points)));
		AddPath(path, false);
	}

	public void DrawRectangle(ZenviNor.RectangleF rect, bool fill)
	{
		PathGeometry3 path = new PathGeometry3();
		// Marked closed so that an edge runs from the bottom-left corner back to the top-left one.
		path.SetClosed(true);
		path.AddPolyline(Vector3D2.FromPointFArray(new Offset2D[4]
		{
			new Offset2D(rect.Left, rect.Top),
			new Offset2D(rect.Right, rect.Top),
			new Offset2D(rect.Right, rect.Bottom),
			new Offset2D(rect.Left, rect.Bottom)
		}));
		AddPath(path, fill);
	}

	public void DrawPath(GraphicGroup path, bool fill)
	{
		ShapeGroup group = ConvertPath(path);
		group.SetStroke(pen);
		if (fill)
		{
			group.SetFill(brush);
		}
		AddNode(group);
	}

	public void DrawString(string text, ZenviNor.Point location)
	{
		// The measured size goes into the text shape, so SetFont must be called before any
		// DrawString.
		FloatPoint size = font.MeasureSize(text);
		TextShape shape = new TextShape(font, textColor, textColor, new Vector3D2((double)location.X, (double)location.Y), text, size, 0f, (Brush4)3);
		AddNode(shape);
	}

	private void AddPath(PathGeometry3 path, bool fill)
	{
		ShapeGroup group = new ShapeGroup();
		group.SetStroke(pen);
		if (fill)
		{
			group.SetFill(brush);
		}
		group.AddChild(path);
		AddNode(group);
	}

	private void AddNode(NodeBase5 node)
	{
		// Every node gets its own scale transform, so drawing coordinates stay in pixels while the
		// page is in 72-per-inch units; at 96 dpi the factor is 0.75.
		float scale = 72f / (float)dpi;
		VisitableNode2 group = new VisitableNode2();
		group.SetCurrent(new Transform2((double)scale, 0.0, 0.0, (double)scale, 0.0, 0.0));
		group.AddChild(node);
		page.AddChild(group);
	}

	private static PenSettings CreatePen(StrokeStyle3 stroke)
	{
		// A stroke with no source yields no pen, and a source other than ColorWrapper throws.
		if (stroke.GetSource() == null)
		{
			return null;
		}
		object source = stroke.GetSource();
		if (source is ColorWrapper colorSource)
		{
			return new PenSettings(new ArgbColor3(colorSource.GetFillColor().ToArgb()), stroke.GetScale());
		}
		throw new System.NotSupportedException(ResourceStrings2.GetString(-923770555));
	}

	private static Brush3 CreateBrush(ScalarBase value)
	{
		object source = value;
		if (source is ColorWrapper colorValue)
		{
			return new SolidFill(new ArgbColor3(colorValue.GetFillColor().ToArgb()));
		}
		throw new System.NotSupportedException(ResourceStrings2.GetString(-923770619));
	}

	private ShapeGroup ConvertPath(GraphicGroup path)
	{
		ShapeGroup group = new ShapeGroup();
		// Each figure becomes one geometry that keeps the figure's closed flag; its segments are
		// appended to that geometry in order, and any segment type not matched below throws.
		foreach (CompositeShape figure in path.GetChildren())
		{
			PathGeometry3 geometry = new PathGeometry3();
			group.AddChild(geometry);
			geometry.SetClosed(figure.IsClosed());
			foreach (PathSegment2 segment in figure.GetItems())
			{
				object item = segment;
				if (item is BoundedRectangle arcSegment)
				{
					EllipseArcConverter arc = new EllipseArcConverter(GeometryConverter3.ToInternal(arcSegment.GetBounds()), (double)arcSegment.GetScaleX(), (double)arcSegment.GetScaleY());
					geometry.AddCurves(arc);
				}
				else if (item is BezierPathShape bezier)
				{
					geometry.AddBezierSegments(Vector3D2.FromPointFArray(GeometryConverter3.ToInternal(bezier.GetPoints())));
				}
				else if (item is PolylineShape polyline)
				{
					geometry.AddPolyline(Vector3D2.FromPointFArray(GeometryConverter3.ToInternal(polyline.GetPoints())));
				}
				else if (item is RectangleEdgeBuilder rectangle)
				{
					geometry.AddRectangle(GeometryConverter3.ToInternal(rectangle.GetBounds()));
				}
				else
				{
					throw new System.NotSupportedException();
				}
			}
		}
		return group;
	}

	private static TextFont2 CreateFont(FontSpec fontSpec, int dpi)
	{
		float size = ConvertFontSize(fontSpec.GetSize(), fontSpec.GetUnit(), dpi);
		FontStyle3 style = ConvertFontStyle(fontSpec.GetFontStyle());
		return FontRegistry2.GetInstance().CreateFont(fontSpec.GetName(), size, style);
	}

	private static float ConvertFontSize(float size, GraphicsUnit unit, int dpi)
	{
		// Sizes end up in points: Display uses this renderer's dpi, Document uses a fixed 300,
		// World and Point pass through unchanged, and any other unit throws.
		switch (unit)
		{
		case GraphicsUnit.Inch:
			return (float)UnitConverter3.InchesToPoints(size);
		case GraphicsUnit.Millimeter:
			return (float)UnitConverter3.MillimetersToPoints(size);
		case GraphicsUnit.Pixel:
			return (float)UnitConverter3.PixelsToPoints((double)size);
		case GraphicsUnit.World:
		case GraphicsUnit.Point:
			return size;
		case GraphicsUnit.Display:
			return (float)UnitConverter3.PixelsToPointsAtDpi((double)size, (double)dpi);
		case GraphicsUnit.Document:
			return (float)UnitConverter3.PixelsToPointsAtDpi((double)size, 300.0);
		default:
			throw new System.InvalidOperationException(ResourceStrings2.GetString(-923561883));
		}
	}

	private static FontStyle3 ConvertFontStyle(FontStyles style)
	{
		// Each of the four flags maps on its own, so Bold plus Italic yields both; any other bits
		// are dropped.
		FontStyle3 result = FontStyle3.Regular;
		if ((style & FontStyles.Italic) == FontStyles.Italic)
		{
			result |= FontStyle3.Italic;
		}
		if ((style & FontStyles.Bold) == FontStyles.Bold)
		{
			result |= FontStyle3.Bold;
		}
		if ((style & FontStyles.Strikeout) == FontStyles.Strikeout)
		{
			result |= FontStyle3.Strikeout;
		}
		if ((style & FontStyles.Underline) == FontStyles.Underline)
		{
			result |= FontStyle3.Underline;
		}
		return result;
	}

	private static ArgbColor3 ToArgbColor(ZenviNor.Color color)
	{
		return ArgbColor3.FromArgb((int)color.A, (int)color.R, (int)color.G, (int)color.B);
	}

	public CachedImage ExportSvg()
	{
		// Serializes the whole document tree, including the nodes from every Draw call so far, and
		// encodes the markup as UTF-8 bytes for the image stream.
		string markup = MarkupExporter.Export(document, false, (IStringCodec)null, false, rasterizationQuality);
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(markup);
		System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		try
		{
			memoryStream.Write(bytes, 0, bytes.Length);
			memoryStream.Seek(0L, System.IO.SeekOrigin.Begin);
			CachedImage image = new CachedImage((System.IO.Stream)memoryStream);
			image.SetUserData(image.GetUserData());
			return image;
		}
		finally
		{
			((System.IDisposable)memoryStream)?.Dispose();
		}
	}
}
