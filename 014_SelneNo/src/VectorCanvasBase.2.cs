using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;
using Aspose.Rendering;

/// <summary>
/// Records drawing calls as a tree of canvases and paths; while a path is being recorded, shape
/// calls add figures to the pending path instead of emitting nodes.
/// </summary>
[ConfigurationAttribute(FormatKind.Internal)]
internal abstract class VectorCanvasBase : DisposableObject
{
	#region Fields

	/// <summary>
	/// The render context
	/// </summary>
	[Serialized]
	protected IDisposableProvider renderContext;

	/// <summary>
	/// The structured canvas
	/// </summary>
	[Serialized]
	protected GarmenixCanvas currentCanvas;

	/// <summary>
	/// The path enabled
	/// </summary>
	[Serialized]
	protected bool isRecordingPath;

	/// <summary>
	/// The composite canvases
	/// </summary>
	[Serialized]
	protected GarmenixCanvas rootCanvas;

	/// <summary>
	/// The brush state
	/// </summary>
	[Serialized]
	protected ShapeBase graphicsState;

	/// <summary>
	/// The current path figure
	/// </summary>
	[Serialized]
	protected GarmenixPathFigure currentFigure;

	/// <summary>
	/// The current path
	/// </summary>
	[Serialized]
	protected GarmenixPath currentPath;

	/// <summary>
	/// Gets or sets the vector rasterization options.
	/// </summary>
	private VectorRasterizationOptions rasterizationOptions;
	#endregion

	#region Abstract methods

	/// <summary>
	/// Gets the stroke pen.
	/// </summary>
	/// <returns>
	/// The pen.
	/// </returns>
	public abstract PenStyle2 GetStrokeStyle();

	/// <summary>
	/// Gets the border pen.
	/// </summary>
	/// <returns>
	/// The pen.
	/// </returns>
	public abstract PenStyle2 GetBorderStyle();

	/// <summary>
	/// Gets the fill brush.
	/// </summary>
	/// <returns>
	/// The brush.
	/// </returns>
	public abstract BrushBase GetFillStyle();

	/// <summary>
	/// Gets the current font.
	/// </summary>
	/// <returns>
	/// The font.
	/// </returns>
	public abstract TextFont GetFont();

	/// <summary>
	/// Gets the current text brush.
	/// </summary>
	/// <returns>
	/// The current text brush.
	/// </returns>
	public abstract BrushBase GetTextFill();
	#endregion

	#region Constructors

	[DefaultConstructor]
	private VectorCanvasBase()
	{
	}

	#endregion
	#region Public methods

	/// <summary>
	/// Gets the brush state.
	/// </summary>
	/// <returns>The brush state.</returns>
	public ShapeBase GetTransform()
	{
		return this.graphicsState;
	}

	/// <summary>
	/// Gets the current canvas.
	/// </summary>
	/// <returns>The current canvas.</returns>
	internal GarmenixCanvas GetCanvas()
	{
		return this.currentCanvas;
	}

	/// <summary>
	/// Gets or sets the vector rasterization options.
	/// </summary>
	/// <value>The vector rasterization options.</value>
	[Serialized]
	internal VectorRasterizationOptions RasterizationOptions
	{
		get { return this.rasterizationOptions; }
		set { this.rasterizationOptions = value; }
	}

	/// <summary>
	/// The outline path takes the glyphs' geometry and is filled with a solid brush of the given
	/// color.
	/// </summary>
	public static GarmenixPath ConvertGlyphsToPath(GarmenixGlyphs i, ArgbColor color)
	{
		GarmenixPath path = GarmenixPath.dptx(i.dpry());
		path.ayjh(new SolidBrushHolder(color));
		return path;
	}

	#endregion

	#region Protected methods

	/// <summary>
	/// Finishes the building process.
	/// </summary>
	public void ResetPath()
	{
		this.isRecordingPath = false;
		this.currentPath = null;
		this.currentFigure = null;
	}

	/// <summary>
	/// Starts the building process.
	/// </summary>
	public void BeginPath()
	{
		this.isRecordingPath = true;
		this.currentPath = new GarmenixPath();
		this.currentFigure = null;
	}

	/// <summary>
	/// Ends the figure.
	/// </summary>
	public void EndPath()
	{
		// The open figure is committed first, so it is kept in the path even though recording
		// stops.
		CloseCurrentFigure(false);
		this.isRecordingPath = false;
	}

	/// <summary>
	/// Ends the closed figure.
	/// </summary>
	public void ClosePath()
	{
		CloseCurrentFigure(true);
	}

	/// <summary>
	/// Appends the canvas.
	/// </summary>
	/// <param name="style">The canvas.</param>
	public void AppendCanvas(GarmenixCanvas style)
	{
		this.currentCanvas.AddChild(style);
	}

	/// <summary>
	/// Gets the final imaging style.
	/// </summary>
	/// <returns>The top imaging style.</returns>
	public GarmenixCanvas GetRecordedCanvas()
	{
		// Empty composite children are dropped so the returned tree holds only nodes that draw
		// something.
		PrepareCanvas();
		int count = this.rootCanvas.ChildCount();
		for (int i = 0; i < count; i++)
		{
			GarmenixNode style = this.rootCanvas[i];
			GarmenixCompositeNode canvas = style as GarmenixCompositeNode;
			if (canvas != null && canvas.ChildCount() == 0)
			{
				// Removing shifts later children down, so both the count and the index step back
				// to revisit the same slot.
				this.rootCanvas.RemoveChild(style);
				count--;
				i--;
			}
		}

		return this.rootCanvas;
	}

	public void MoveTo(PointF point)
	{
		// In recording mode the point is added to the figure and nothing is emitted.
		if (this.isRecordingPath)
		{
			EnsureFigure();
			this.currentFigure.AddPolyLine(new[] { GraphicsConversions.ToDrawing(point) });
			return;
		}

		var figure = GarmenixPathFigure.CreateLine(GraphicsConversions.ToDrawing(point), GraphicsConversions.ToDrawing(point));
		AddFigure(figure);
	}

	/// <summary>
	/// Draws the line.
	/// </summary>
	/// <param name="pt1">The start point.</param>
	/// <param name="pt2">The end point.</param>
	public void DrawLine(PointF pt1, PointF pt2)
	{
		if (this.isRecordingPath)
		{
			EnsureFigure();
			this.currentFigure.AddPolyLine(GraphicsConversions.ToDrawing(new[] { pt1, pt2 }));
			return;
		}

		var figure = GarmenixPathFigure.CreateLine(GraphicsConversions.ToDrawing(pt1), GraphicsConversions.ToDrawing(pt2));
		AddFigure(figure);
	}

	/// <summary>
	/// Draws the rectangle.
	/// </summary>
	/// <param name="rect">The rect.</param>
	public void DrawRectangle(RectangleF rect)
	{
		// In recording mode any figure in progress is committed first and the rectangle starts a
		// new figure; nothing is emitted until the path is committed.
		if (this.isRecordingPath)
		{
			CloseCurrentFigure(false);
			this.currentFigure = GarmenixPathFigure.CreateFromRectangle(GraphicsConversions.ToDrawing(rect));
			return;
		}

		var figure = GarmenixPathFigure.CreateFromRectangle(GraphicsConversions.ToDrawing(rect));
		AddStrokedAndFilled(figure);
	}

	/// <summary>
	/// Fills the rectangle.
	/// </summary>
	/// <param name="rect">The rect.</param>
	public void FillRectangle(RectangleF rect)
	{
		if (this.isRecordingPath)
		{
			CloseCurrentFigure(false);
			this.currentFigure = GarmenixPathFigure.CreateFromRectangle(GraphicsConversions.ToDrawing(rect));
			return;
		}

		var figure = GarmenixPathFigure.CreateFromRectangle(GraphicsConversions.ToDrawing(rect));
		AddFilledFigure(figure);
	}

	/// <summary>
	/// Draws the rounded rectangle.
	/// </summary>
	/// <param name="basicRect">The rectangle.</param>
	/// <param name="cornerSizes">The corner radiuses.</param>
	public void DrawRoundedRectangle(RectangleF basicRect, SizeF cornerSizes)
	{
		// The corner box starts at the top-left with the corner size; each step below moves it to
		// the next corner, clockwise from 180 degrees.
		var rect = new RectangleF(basicRect.Location, cornerSizes);

		var path = new GarmenixPath();
		// An empty corner size falls back to a plain rectangle, which avoids zero-sized arcs.
		if (cornerSizes.IsEmpty)
		{
			path.AddChild(GarmenixPathFigure.CreateFromRectangle(GraphicsConversions.ToDrawing(basicRect)));
			AddStrokedAndFilled(path);
			return;
		}

		var figure = new GarmenixPathFigure();

		var arc = new EllipticalArc(GraphicsConversions.ToDrawing(rect), 180, 90);
		figure.AddGeometry(arc);

		rect.X = basicRect.Right - cornerSizes.Width;
		arc = new EllipticalArc(GraphicsConversions.ToDrawing(rect), 270, 90);
		figure.AddGeometry(arc);

		rect.Y = basicRect.Bottom - cornerSizes.Height;
		arc = new EllipticalArc(GraphicsConversions.ToDrawing(rect), 0, 90);
		figure.AddGeometry(arc);

		rect.X = basicRect.Left;
		arc = new EllipticalArc(GraphicsConversions.ToDrawing(rect), 90, 90);
		figure.AddGeometry(arc);

		figure.SetClosed(true);

		path.AddChild(figure);
		AddStrokedAndFilled(path);
	}

	/// <summary>
	/// Draws the arc.
	/// </summary>
	/// <param name="baseRect">The rectangle.</param>
	/// <param name="startPoint">The start point.</param>
	/// <param name="endPoint">The end point.</param>
	public void DrawEllipseByPoints(Rectangle baseRect, Point startPoint, Point endPoint)
	{
		var figure = new GarmenixPathFigure();
		// Equal start and end points mean a full ellipse, since no sweep can be derived from them.
		if (startPoint != endPoint)
		{
			float start;
			float sweep;
			ArcGeometry2.ComputeArcAngles(baseRect, startPoint, endPoint, this.graphicsState.GetBrush(), out start, out sweep);
			var arc = new EllipticalArc(GraphicsConversions.ToDrawing(baseRect), start, sweep);
			figure.AddGeometry(arc);
		}
		else
		{
			var arc = new EllipticalArc(GraphicsConversions.ToDrawing(baseRect));
			figure.AddGeometry(arc);
		}

		AddFigure(figure);
	}

	/// <summary>
	/// Draws the arc.
	/// </summary>
	/// <param name="baseRect">The rect.</param>
	/// <param name="start">The start.</param>
	/// <param name="sweep">The sweep.</param>
	public void DrawArc(RectangleF baseRect, float start, float sweep)
	{
		if (this.isRecordingPath)
		{
			EnsureFigure();
			var arc = new EllipticalArc(GraphicsConversions.ToDrawing(baseRect), start, sweep);
			this.currentFigure.AddGeometry(arc);
			return;
		}

		var figure = new GarmenixPathFigure();
		var arc1 = new EllipticalArc(GraphicsConversions.ToDrawing(baseRect), start, sweep);
		figure.AddGeometry(arc1);
		AddFigure(figure);
	}

	/// <summary>
	/// Fills the ellipse.
	/// </summary>
	/// <param name="baseRect">The rect.</param>
	public void FillEllipse(RectangleF baseRect)
	{
		var figure = new GarmenixPathFigure();
		var arc = new EllipticalArc(GraphicsConversions.ToDrawing(baseRect));
		figure.AddGeometry(arc);
		AddStrokedAndFilled(figure);
	}

	/// <summary>
	/// Draws the chord.
	/// </summary>
	/// <param name="rect">The rectangle.</param>
	/// <param name="startPoint">The start point.</param>
	/// <param name="endPoint">The end point.</param>
	public void DrawChordByPoints(Rectangle rect, Point startPoint, Point endPoint)
	{
		var figure = new GarmenixPathFigure();
		if (startPoint != endPoint)
		{
			float start;
			float sweep;
			ArcGeometry2.ComputeArcAngles(rect, startPoint, endPoint, this.graphicsState.GetBrush(), out start, out sweep);
			figure.AddGeometry(new EllipticalArc(GraphicsConversions.ToDrawing(rect), start, sweep));
			figure.SetClosed(true);
		}
		else
		{
			var arc = new EllipticalArc(GraphicsConversions.ToDrawing(rect));
			figure.AddGeometry(arc);
		}

		AddStrokedAndFilled(figure);
	}

	/// <summary>
	/// Fills the pie.
	/// </summary>
	/// <param name="rect">The rectangle.</param>
	/// <param name="startPoint">The start point.</param>
	/// <param name="endPoint">The end point.</param>
	public void FillPieByPoints(Rectangle rect, Point startPoint, Point endPoint)
	{
		var figure = new GarmenixPathFigure();
		float start;
		float sweep;
		if (startPoint != endPoint)
		{
			ArcGeometry2.ComputeArcAngles(rect, startPoint, endPoint, this.graphicsState.GetBrush(), out start, out sweep);
			DrawPie(rect, start, sweep);
			return;
		}

		var arc = new EllipticalArc(GraphicsConversions.ToDrawing(rect));
		figure.AddGeometry(arc);
		AddStrokedAndFilled(figure);
	}

	/// <summary>
	/// Draws the pie.
	/// </summary>
	/// <param name="baseRect">The rectangle.</param>
	/// <param name="start">The start point.</param>
	/// <param name="sweep">The sweep.</param>
	public void DrawPie(RectangleF baseRect, float start, float sweep)
	{
		var figure = new GarmenixPathFigure();
		float middleX = baseRect.X + (baseRect.Width / 2);
		float middleY = baseRect.Y + (baseRect.Height / 2);
		var center = new PointF(middleX, middleY);
		figure.AddGeometry(new EllipticalArc(GraphicsConversions.ToDrawing(baseRect), start, sweep));
		// The pie is closed back to the arc's first point through the center; an empty figure
		// falls back to the origin.
		var lastStart = figure.ChildCount() > 0 ? GraphicsConversions.ToAspose(((BezierNode)figure[0]).GetCurve().ckvj()) : PointF.Empty;

		figure.AddLine(GraphicsConversions.ToDrawing(center), GraphicsConversions.ToDrawing(lastStart));
		figure.SetClosed(true);
		AddStrokedAndFilled(figure);
	}

	/// <summary>
	/// Draws the closed curve.
	/// </summary>
	/// <param name="points">The points.</param>
	public void DrawCurve(PointF[] points)
	{
		if (this.isRecordingPath)
		{
			EnsureFigure();
			this.currentFigure.AddPolyLine(GraphicsConversions.ToDrawing(points));
			// Closed curves are pushed as their own sub-path so they carry the current fill mode.
			CloseFigureAsSubPath(true);
			return;
		}

		var figure = GarmenixPathFigure.CreateFromPoints(GraphicsConversions.ToDrawing(points), true);
		AddWithFillMode(figure);
	}

	/// <summary>
	/// Draws the polyline.
	/// </summary>
	/// <param name="points">The points.</param>
	public void DrawPolyline(PointF[] points)
	{
		if (this.isRecordingPath)
		{
			EnsureFigure();
			this.currentFigure.AddPolyLine(GraphicsConversions.ToDrawing(points));
			return;
		}

		var figure = GarmenixPathFigure.CreateFromPoints(GraphicsConversions.ToDrawing(points), false);
		AddFigure(figure);
	}

	/// <summary>
	/// Draws the open figures.
	/// </summary>
	/// <param name="path">The path points.</param>
	public void DrawBeziers(PathPointsBox path)
	{
		if (this.isRecordingPath)
		{
			// Each point array becomes a separate open figure, so segments are never joined.
			for (int l = 0; l < path.GetPathPoints().Length; l++)
			{
				EnsureFigure();
				this.currentFigure.AddPolyLine(GraphicsConversions.ToDrawing(path.GetPathPoints()[l]));
				CloseCurrentFigure(false);
			}

			return;
		}

		var figure = new GarmenixPath();
		for (int l = 0; l < path.GetPathPoints().Length; l++)
		{
			figure.AddChild(GarmenixPathFigure.CreateFromPoints(GraphicsConversions.ToDrawing(path.GetPathPoints()[l]), false));
		}

		AddPath(figure);
	}

	/// <summary>
	/// Fills the closed figures.
	/// </summary>
	/// <param name="path">The path points.</param>
	public void FillBeziers(PathPointsBox path)
	{
		if (this.isRecordingPath)
		{
			for (int l = 0; l < path.GetPathPoints().Length; l++)
			{
				EnsureFigure();
				this.currentFigure.AddPolyLine(GraphicsConversions.ToDrawing(path.GetPathPoints()[l]));
				CloseFigureAsSubPath(true);
			}

			return;
		}

		var figure = new GarmenixPath();
		for (int l = 0; l < path.GetPathPoints().Length; l++)
		{
			figure.AddChild(GarmenixPathFigure.CreateFromPoints(GraphicsConversions.ToDrawing(path.GetPathPoints()[l]), true));
		}

		AddWithFillMode(figure);
	}

	/// <summary>
	/// Draws the bezier.
	/// </summary>
	/// <param name="pointArray">The point array.</param>
	public void DrawPolygon(PointF[] pointArray)
	{
		var figure = new GarmenixPathFigure();
		if (this.isRecordingPath)
		{
			EnsureFigure();
			this.currentFigure.AddBeziers(GraphicsConversions.ToDrawing(pointArray));
			return;
		}

		figure.AddBeziers(GraphicsConversions.ToDrawing(pointArray));
		AddFigure(figure);
	}

	/// <summary>
	/// Draws the string.
	/// </summary>
	/// <param name="text">The text.</param>
	/// <param name="font">The font.</param>
	/// <param name="penStyle">The pen.</param>
	/// <param name="brush">The brush.</param>
	/// <param name="outlineColor">The outline color.</param>
	/// <param name="rect">The rectangle.</param>
	/// <param name="format">The format.</param>
	/// <param name="underscore">if set to <c>true</c> [underscore].</param>
	public void DrawStringWithStyle(string text, TextFont font, PenStyle2 penStyle, BrushBase brush, ArgbColor outlineColor, RectangleF rect, Transform2D format,
		bool underscore)
	{
		text = ApplyTextReplacements(text);

		var glyphs = new GarmenixGlyphs(font, brush, penStyle, GraphicsConversions.ToDrawing(rect.Location), text,
			GraphicsConversions.ToDrawing(rect.Size), 0);
		glyphs.dprt(underscore);
		glyphs.dprh(format);
		// A fully transparent or null outline color skips the extra outline path; the glyphs
		// themselves are always added.
		if (outlineColor != null && outlineColor != ArgbColor.Color00000000 && outlineColor != ArgbColor.Color00FFFFFF)
		{
			var path = ConvertGlyphsToPath(glyphs, outlineColor);
			this.currentCanvas.AddChild(path);
		}

		this.currentCanvas.AddChild(glyphs);
	}

	/// <summary>
	/// Draws the string.
	/// </summary>
	/// <param name="text">The text.</param>
	/// <param name="rect">The rectangle.</param>
	/// <param name="format">The format.</param>
	/// <param name="underscore">if set to <c>true</c> [underscore].</param>
	public void DrawString(string text, RectangleF rect, Transform2D format, bool underscore)
	{
		TextFont font = GetFont();
		PenStyle2 penStyle = GetStrokeStyle();
		BrushBase brush = GetTextFill();

		// A transparent outline color is passed so that plain text never gets an outline path.
		DrawStringWithStyle(text, font, penStyle, brush, ArgbColor.Color00FFFFFF, rect, format, underscore);
	}

	/// <summary>
	/// Draws a character.
	/// </summary>
	/// <param name="text">The text.</param>
	/// <param name="point">The point.</param>
	/// <param name="format">The format.</param>
	/// <param name="underscore">if set to <c>true</c> [underscore].</param>
	public void DrawStringAtPoint(string text, PointF point, Transform2D format, bool underscore)
	{
		TextFont font = GetFont();
		PenStyle2 penStyle = GetStrokeStyle();
		BrushBase brush = GetTextFill();

		DrawStringWithStyle(text, font, penStyle, brush, ArgbColor.Color00FFFFFF, new RectangleF(point, GraphicsConversions.ToAspose(font.akev(text))), format, underscore);
	}

	/// <summary>
	/// Draws a character.
	/// </summary>
	/// <param name="text">The text.</param>
	/// <param name="point">The point.</param>
	/// <param name="format">The format.</param>
	public void DrawStringAtPointDefault(string text, PointF point, Transform2D format)
	{
		this.DrawStringAtPoint(text, point, format, false);
	}

	/// <summary>
	/// Fills the path with the current fill brush.
	/// </summary>
	public virtual void CommitPath()
	{
		var brush = GetFillStyle();
		// With no path or no fill brush, nothing is emitted and the pending figure stays open.
		if (this.currentPath == null || brush == null)
		{
			return;
		}

		CloseCurrentFigure(true);
		this.currentPath.ayjh(brush);
		this.currentPath.dpts(this.graphicsState.GetFillMode());
		FlushPendingPath();
	}

	/// <summary>
	/// Strokes the current path.
	/// </summary>
	public void StrokePath()
	{
		var pen = GetStrokeStyle();
		if (this.currentPath == null || pen == null)
		{
			return;
		}

		CloseCurrentFigure(false);
		this.currentPath.ayjf(pen);
		FlushPendingPath();
	}

	/// <summary>
	/// Draws and fills the current path.
	/// </summary>
	public void StrokeAndFillPath()
	{
		var pen = GetStrokeStyle();
		var brush = GetFillStyle();
		// Unlike the fill and stroke variants, a null pen or brush does not stop the commit.
		if (this.currentPath == null)
		{
			return;
		}

		CloseCurrentFigure(true);
		this.currentPath.ayjf(pen);
		this.currentPath.ayjh(brush);
		this.currentPath.dpts(this.graphicsState.GetFillMode());
		FlushPendingPath();
	}

	/// <summary>
	/// Sets the translation.
	/// </summary>
	/// <param name="point">The point.</param>
	public void SetTranslation(PointF point)
	{
		this.graphicsState.SetOrigin(point);
	}

	/// <summary>
	/// Draws the image.
	/// </summary>
	/// <param name="rect">The rectangle.</param>
	/// <param name="image">The image.</param>
	/// <param name="flags">The flags.</param>
	public void DrawImage(RectangleF rect, RasterImage image, RasterOperation flags)
	{
		var stream = ImageExport.ToMemoryStream(image);
		// The stream is rewound because exporting leaves it positioned at the end.
		stream.Position = 0;
		DrawImageStream(rect, stream, flags);
	}

	/// <summary>
	/// Draws the image.
	/// </summary>
	/// <param name="rect">The rectangle.</param>
	/// <param name="stream">The stream.</param>
	/// <param name="flags">The flags.</param>
	public virtual void DrawImageStream(RectangleF rect, Stream stream, RasterOperation flags)
	{
		var arg0 = new RasterImageNode(GraphicsConversions.ToDrawing(rect.Location), GraphicsConversions.ToDrawing(rect.Size), stream);
		arg0.SetFlags(flags);
		// The image is wrapped in its own canvas so that the current transform applies to the
		// image alone.
		var arg1 = new GarmenixCanvas();
		arg1.akwv(this.graphicsState.GetCombinedTransform());
		arg1.AddChild(arg0);
		this.currentCanvas.AddChild(arg1);
	}

	/// <summary>
	/// Draws the image.
	/// </summary>
	/// <param name="rect">The rectangle.</param>
	/// <param name="stream">The stream.</param>
	public void DrawImageStreamDefault(RectangleF rect, Stream stream)
	{
		this.DrawImageStream(rect, stream, RasterOperation.SrcCopy);
	}

	/// <summary>
	/// Draws the path.
	/// </summary>
	/// <param name="path">The path.</param>
	protected void RenderPath(GarmenixPath path)
	{
		path.akwv(this.graphicsState.GetCombinedTransform());
		this.currentCanvas.AddChild(path);
	}

	/// <summary>
	/// Adds the current path to the canvas.
	/// </summary>
	protected virtual void FlushPendingPath()
	{
		// Pen widths and brush geometry are brought into device space here, because figures were
		// already transformed when they were closed.
		if (this.currentPath.ayje() != null)
		{
			GraphicsConversions.ScaleWidths(this.currentPath.ayje(), this.graphicsState.GetCombinedTransform());
		}

		if (this.currentPath.ayjg() != null)
		{
			GraphicsConversions.ApplyTransform(this.currentPath.ayjg(), this.graphicsState.GetCombinedTransform());
		}

		this.currentCanvas.AddChild(this.currentPath);
		// Clearing the path means further draw calls need a new BeginPath.
		this.currentPath = null;
	}

	/// <summary>
	/// Ends the path.
	/// </summary>
	protected void EndCurrentFigure()
	{
		CloseCurrentFigure(false);
	}

	/// <summary>
	/// Initializes the path.
	/// </summary>
	protected void EnsureFigure()
	{
		if (this.currentFigure == null)
		{
			this.currentFigure = new GarmenixPathFigure();
		}
	}

	/// <summary>
	/// Releases the managed resources internal.
	/// </summary>
	protected override void ReleaseManagedResources()
	{
		if (this.currentCanvas != null)
		{
			this.currentCanvas.Dispose();
		}

		if (this.rootCanvas != null)
		{
			this.rootCanvas.Dispose();
		}

		base.ReleaseManagedResources();
	}

	/// <summary>
	/// Closes the imaging style.
	/// </summary>
	protected void ResetCanvas()
	{
		PrepareCanvas();
		PushCanvas();
	}

	/// <summary>
	/// The initialize style.
	/// </summary>
	protected void PrepareCanvas()
	{
		// The clip is set only while the canvas has no clip content yet, so an existing clip is
		// never overwritten.
		if (this.currentCanvas.akww() != null && this.currentCanvas.akww()
			    .ChildCount() != 0)
		{
			return;
		}

		if (!(this.graphicsState.HasClipRegion() && this.graphicsState.HasNoClipPath()))
		{
			this.currentCanvas.akwx(this.graphicsState.GetClipPath());
		}
	}

	/// <summary>
	/// Uses the figure.
	/// </summary>
	/// <param name="closed">if set to <c>true</c> [closed].</param>
	protected void CloseCurrentFigure(bool closed)
	{
		if (this.currentFigure == null)
		{
			return;
		}

		this.currentFigure.SetClosed(closed);
		// Figures are transformed when they are closed, so a later transform change does not move
		// figures already closed.
		var clipType = this.graphicsState.GetCombinedTransform();
		if (!clipType.IsIdentity())
		{
			this.currentFigure.Transform(clipType);
		}

		this.currentPath.AddChild(this.currentFigure);
		this.currentFigure = null;
	}

	/// <summary>
	/// Draws the line.
	/// </summary>
	/// <param name="figure">The figure.</param>
	protected void AddFigure(GarmenixPathFigure figure)
	{
		var style = new GarmenixPath();
		style.ayjf(GetStrokeStyle());
		style.AddChild(figure);
		RenderPath(style);
	}

	/// <summary>
	/// Replaces the specified string.
	/// </summary>
	/// <param name="text">The text.</param>
	/// <returns>System.String.</returns>
	protected string ApplyTextReplacements(string text)
	{
		// Each mapping is applied in order to the output of the one before, so one replacement can
		// feed into the next.
		if(this.RasterizationOptions.ReplaceTextMapping != null && this.RasterizationOptions.ReplaceTextMapping.Count > 0)
		foreach (KeyValuePair<string, string> pair in this.RasterizationOptions.ReplaceTextMapping)
		{
			text = text.Replace(pair.Key, pair.Value);
		}
		return text;
	}
	#endregion

	#region Private methods

	/// <summary>
	/// Fills the figure.
	/// </summary>
	/// <param name="figure">The figure.</param>
	private void AddFilledFigure(GarmenixPathFigure figure)
	{
		var style = new GarmenixPath();
		style.ayjh(GetFillStyle());
		style.AddChild(figure);
		RenderPath(style);
	}

	/// <summary>
	/// Draws the figure with the border pen and fills it.
	/// </summary>
	/// <param name="figure">The figure.</param>
	private void AddStrokedAndFilled(GarmenixPathFigure figure)
	{
		var style = new GarmenixPath();
		style.ayjf(GetBorderStyle());
		style.ayjh(GetFillStyle());
		style.AddChild(figure);
		RenderPath(style);
	}

	/// <summary>
	/// Strokes the path.
	/// </summary>
	/// <param name="style">The style.</param>
	private void AddPath(GarmenixPath style)
	{
		style.ayjf(GetStrokeStyle());
		RenderPath(style);
	}

	/// <summary>
	/// Strokes and fills the path.
	/// </summary>
	/// <param name="style">The style.</param>
	private void AddStrokedAndFilled(GarmenixPath style)
	{
		style.ayjf(GetStrokeStyle());
		style.ayjh(GetFillStyle());
		RenderPath(style);
	}

	/// <summary>
	/// Strokes and fills the path using the current fill mode.
	/// </summary>
	/// <param name="style">The style.</param>
	private void AddWithFillMode(GarmenixPath style)
	{
		style.ayjf(GetStrokeStyle());
		style.ayjh(GetFillStyle());
		style.dpts(this.graphicsState.GetFillMode());
		RenderPath(style);
	}

	/// <summary>
	/// Strokes and fills the figure using the current fill mode.
	/// </summary>
	/// <param name="figure">The figure.</param>
	private void AddWithFillMode(GarmenixPathFigure figure)
	{
		var style = new GarmenixPath();
		style.ayjf(GetStrokeStyle());
		style.ayjh(GetFillStyle());
		style.dpts(this.graphicsState.GetFillMode());
		style.AddChild(figure);
		RenderPath(style);
	}

	/// <summary>
	/// Pops the figure.
	/// </summary>
	/// <param name="closed">if set to <c>true</c> [closed].</param>
	private void CloseFigureAsSubPath(bool closed)
	{
		if (this.currentFigure == null)
		{
			return;
		}

		this.currentFigure.SetClosed(closed);
		if (!this.graphicsState.GetCombinedTransform().IsIdentity())
		{
			this.currentFigure.Transform(this.graphicsState.GetCombinedTransform());
		}

		var style = new GarmenixPath();
		style.dpts(this.graphicsState.GetFillMode());
		style.AddChild(this.currentFigure);
		this.currentPath.AddChild(style);
		this.currentFigure = null;
	}

	/// <summary>
	/// Pushes the imaging style.
	/// </summary>
	private void PushCanvas()
	{
		var style = new GarmenixCanvas();
		style.akwv(this.currentCanvas.akwu());
		// The new canvas is added to the current canvas's parent and inherits its transform, then
		// becomes the drawing target.
		var destination = (GarmenixCompositeNode)this.currentCanvas.dpsr();
		destination.AddChild(style);
		this.currentCanvas = (GarmenixCanvas)destination[destination.ChildCount() - 1];
	}
	#endregion
}
