/*
 * Turns drawing commands for lines, Bézier segments, images, text and filled or stroked paths into
 * calls on a GraphicsOperationWriter. The constructor rejects null arguments and wires a chain of
 * helpers that share the writer. These are an image loader taken from the export helper, a brush
 * converter built on that loader, a stroke styler built on the converter, and a tile writer that
 * also receives this renderer. Fills and text set the writer's brush or stroke state before
 * emitting each operation. Finish hands control to the tile writer's Render.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class CadGraphicsRenderer
{
    private readonly ImageLoader4 imageLoader;
    private readonly GraphicsOperationWriter graphics;
    private readonly BrushConverter4 brushConverter;
    private readonly StrokeStyler strokeStyler;
    private readonly TileWriter tileWriter;

    public CadGraphicsRenderer(ReportBuilder2 exportHelper, FloatPropertyWriter gdiDocumentStyles, GraphicsOperationWriter gdiContext)
    {
        if (exportHelper == null)
        {
            throw new ArgumentNullException("exportHelper");
        }

        if (gdiDocumentStyles == null)
        {
            throw new ArgumentNullException("gdiDocumentStyles");
        }

        if (gdiContext == null)
        {
            throw new ArgumentNullException("gdiContext");
        }

        this.imageLoader = exportHelper.GetSecondary();
        this.graphics = gdiContext;
        this.brushConverter = new BrushConverter4(this.imageLoader, gdiContext);
        this.strokeStyler = new StrokeStyler(this.brushConverter, gdiContext);
        this.tileWriter = new TileWriter(gdiDocumentStyles, gdiContext, this, this.strokeStyler);
    }

    /// <summary>
    /// An empty list draws nothing. In Move mode the first point is sent through LineTo, otherwise
    /// through MoveTo; every later point goes through MoveTo.
    /// </summary>
    public void DrawPolyline(List<System.Drawing.PointF> points, PathSegmentMode move)
    {
        if (points.Count == 0)
        {
            return;
        }

        var point = points[0];
        if (move == PathSegmentMode.Move)
        {
            this.graphics.LineTo(point.X, point.Y);
        }
        else
        {
            this.graphics.MoveTo(point.X, point.Y);
        }

        for (var i = 1; i < points.Count; i++)
        {
            var currentPoint = points[i];
            this.graphics.MoveTo(currentPoint.X, currentPoint.Y);
        }
    }

    /// <summary>
    /// In Move mode the start point goes through LineTo first. The two control points and the end
    /// point are then passed as six coordinates to ConcatTransform. The local point variable only
    /// receives each value as it is read.
    /// </summary>
    public void DrawPath(BezierCurve3 segment, PathSegmentMode move)
    {
        System.Drawing.PointF point = default;
        if (move == PathSegmentMode.Move)
        {
            this.graphics.LineTo((point = segment.StartPoint).X, (point = segment.StartPoint).Y);
        }

        this.graphics.ConcatTransform((point = segment.ControlPoint1).X, (point = segment.ControlPoint1).Y, (point = segment.ControlPoint2).X, (point = segment.ControlPoint2).Y, (point = segment.EndPoint).X, (point = segment.EndPoint).Y);
    }

    public void DrawImage(System.Drawing.PointF location, System.Drawing.SizeF size, byte[] encoded)
    {
        // The image is decoded only to learn its own size, which becomes the source rectangle; the
        // original bytes are what actually get drawn.
        var cachedImage = ImageConversions.FromBytes(encoded);

        var isReversed = this.IsReversed(size);

        this.DrawImage(encoded, location, cachedImage.Size, size, isReversed);
    }

    public void DrawImage(System.Drawing.PointF location, System.Drawing.SizeF size, Stream image)
    {
        var cachedImage = ImageConversions.FromBytes(image);

        var isReversed = this.IsReversed(size);

        this.DrawImage(image, location, cachedImage.Size, size, isReversed);
    }

    /// <summary>
    /// Nothing is emitted when the plain text is empty. Otherwise the font is set once, and fill
    /// and outline each run only if the text has them, with fill first.
    /// </summary>
    public void DrawText(TextShape2 text)
    {
        var gdiEpsTextString = TextHelper.ExtractPlainText(text);
        if (gdiEpsTextString != string.Empty)
        {
            this.SetFont(text.Font);
            this.FillText(gdiEpsTextString, text);
            this.StrokeText(gdiEpsTextString, text);
        }
    }

    public void Finish()
    {
        this.tileWriter.Render();
    }

    /// <summary>
    /// The transform is computed before the brush is applied. The closure then adds the path with
    /// the mapped fill rule while the writer runs under that transform.
    /// </summary>
    public void FillPath(BrushDescriptor path, System.Drawing.Drawing2D.FillMode mode)
    {
        var delegateClass = new FillClosure();
        delegateClass.renderer = this;
        delegateClass.fillRule = GdiEnumMapper.ToFillRule(mode);

        var transform = this.GetBrushTransform(path);
        this.ApplyBrush(path);

        this.graphics.RunWithTransform(transform, delegateClass.Execute);
    }

    /// <summary>
    /// The pen is applied through the stroke styler before the writer's state is saved.
    /// </summary>
    public void ClipPath(StrokeStyle pen)
    {
        this.strokeStyler.Apply(pen);
        this.graphics.SaveState();
    }

    public void DrawShape(TransformMatrix matrix)
    {
        this.graphics.SetTransform(matrix);
    }

    public void FlushFrame()
    {
        this.graphics.StrokePath();
        this.graphics.ClosePath();
    }

    public void Complete()
    {
        this.graphics.ResetState();
    }

    private void SetFont(FontSpec font)
    {
        this.graphics.SetLanguage(StyleFormatter.FormatFont(font));
    }

    private void ApplyBrush(BrushDescriptor path)
    {
        this.graphics.SetFontStyle(this.brushConverter.ConvertBrush(path));
    }

    /// <summary>
    /// Hatch brushes always get a fresh TransformMatrix. Other brushes get null unless the writer
    /// has a current matrix and the brush is a TransformableBrush with its own transform. In that
    /// case the current matrix is cloned before Multiply, so the writer's own matrix is not
    /// altered.
    /// </summary>
    private TransformMatrix GetBrushTransform(BrushDescriptor path)
    {
        if (path.GetBrushType() == FillType.Hatch)
        {
            return new TransformMatrix();
        }

        var complexPath = path as TransformableBrush;
        if (this.graphics.GetCurrentMatrix() == null || complexPath == null || complexPath.GetTransform() == null)
        {
            return null;
        }

        var transform = this.graphics.GetCurrentMatrix().Clone();
        transform.Multiply(complexPath.GetTransform());

        return transform;
    }

    private void FillText(string epsTextString, TextShape2 text)
    {
        if (TextHelper.HasFill(text))
        {
            this.ApplyBrush(text.Brush);
            this.graphics.SetCharacterSpacing(epsTextString, (text.Origin).X, (text.Origin).Y);
        }
    }

    private void StrokeText(string epsTextString, TextShape2 text)
    {
        if (TextHelper.HasOutline(text))
        {
            this.strokeStyler.Apply(text.Outline);
            this.graphics.SetWordSpacing(epsTextString, (text.Origin).X, (text.Origin).Y);
        }
    }

    /// <summary>
    /// True only when a current matrix exists, its M22 is negative and the requested height is
    /// negative, meaning both flip the vertical axis.
    /// </summary>
    private bool IsReversed(System.Drawing.SizeF size)
    {
        return this.graphics.GetCurrentMatrix() != null && this.graphics.GetCurrentMatrix().M22 < 0 && size.Height < 0;
    }

    private void DrawImage(byte[] image, System.Drawing.PointF location, System.Drawing.SizeF source, System.Drawing.SizeF size, bool isReversed)
    {
        this.DrawImage(new MemoryStream(image), location, source, size, isReversed);
    }

    /// <summary>
    /// For reversed images the height is made positive, and Translate(1, -1) is called both before
    /// and after the DrawImage call. Because SizeF is a struct passed by value, the caller's size
    /// is unchanged. The full source size is drawn into the target rectangle at location.
    /// </summary>
    private void DrawImage(Stream stream, System.Drawing.PointF location, System.Drawing.SizeF source, System.Drawing.SizeF size, bool isReversed)
    {
        if (isReversed)
        {
            size.Height *= -1;
            this.graphics.Translate(1, -1);
        }

        this.graphics.DrawImage(this.imageLoader.LoadImage(stream), 0, 0, source.Width, source.Height, location.X, location.Y, size.Width, size.Height);

        if (isReversed)
        {
            this.graphics.Translate(1, -1);
        }
    }

    /// <summary>
    /// Holds the renderer and fill rule so that FillPath can pass a parameterless callback to
    /// RunWithTransform.
    /// </summary>
    private sealed class FillClosure
    {
        public CadGraphicsRenderer renderer;
        public FillRule2 fillRule;

        internal void Execute()
        {
            this.renderer.graphics.AddPath(this.fillRule);
        }
    }
}
