using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;

/// <summary>
/// Handler for the drawing objects and text extraction.
/// </summary>
internal sealed class PageDrawingContext
{
    private readonly IntKeyDictionary<string> namedStrings = new IntKeyDictionary<string>();
    private readonly IFontProviderExtended fontProvider;
    /// <summary>
    /// The bottom element is the root. Each pushed element is appended as a child of the one below
    /// it, so popping only stops further drawing into it; its content stays in the tree.
    /// </summary>
    private readonly Stack<CloneableNode> elements = new Stack<CloneableNode>();
    private byte[] strokeData;
    private byte[] fillData;
    /// <summary>
    /// 12 and Arial remain in effect until SetFontSize or SelectFont with a known key changes them.
    /// </summary>
    private int fontSize = 12;
    private FontStyle fontStyle;
    private IProcessor processor;
    private RectangleF clipBounds = RectangleF.Empty;
    private float lineWidth = 1f;
    private string fontName = "Arial";
    private PointF textScale = new PointF(1f, 1f);
    private ArgbColor3 strokeMode = ArgbColor3.White;
    private ArgbColor3 fillMode = ArgbColor3.cffo;
    private RectangleF lastRectangle = RectangleF.Empty;
    private PointF currentPoint = PointF.Empty;
    private PointF lastTextPoint = PointF.Empty;
    private PointF anchorPoint = PointF.Empty;

    /// <summary>
    /// Initializes a new instance of the <see cref="PageDrawingContext"/> class.
    /// </summary>
    /// <param name="fontCollection">The font collection.</param>
    public PageDrawingContext(IFontProviderExtended fontCollection)
    {
        this.fontProvider = fontCollection;
    }

    #region Layers management

    /// <summary>
    /// Resets the state of this context and generates a new root layer.
    /// </summary>
    public void Reset()
    {
        // Must be called before drawing: with an empty stack, PeekElement and every draw call
        // throw InvalidOperationException.
        elements.Clear();
        this.PushElement(new CloneableNode());
    }

    public void PopToRoot()
    {
        // Stops at one element, so the root survives.
        while (elements.Count > 1)
            PopElement();
    }

    /// <summary>
    /// Creates and selects a new graphical layer.
    /// </summary>
    /// <param name="rootInstruction">The root instruction all other instructions of this layer will be appended to.</param>
    public void PushElement(CloneableNode rootInstruction)
    {
        // Only the first element pushed after Reset has no parent; it becomes the root.
        if (elements.Count > 0)
        {
            // Append a new root level instruction to the current root level instruction
            PeekElement().anbv(rootInstruction);
        }

        elements.Push(rootInstruction);
    }

    /// <summary>
    /// Restores a graphical layer and all effects applied within.
    /// </summary>
    public void PopElement()
    {
        // Popping the root empties the stack, and drawing then fails until Reset.
        elements.Pop();
    }
    #endregion

    #region Transform methods

    /// <summary>
    /// Sets the clipping region for the subsequent drawing.
    /// </summary>
    /// <param name="newClipRect">The new clip rect.</param>
    public void SetClip(RectangleF newClipRect)
    {
        // Layers that carry a target, such as the one pushed below, are popped first. A new clip
        // therefore replaces the previous clip instead of nesting inside it.
        while (this.PeekElement().Target() != null)
            PopElement();

        this.PushElement(new CloneableNode());
        PeekElement().SetTarget(PathBuilder.FromRectangle(newClipRect));
    }

    /// <summary>
    /// Moves the origin for the current transform command, like in PostScript.
    /// </summary>
    /// <param name="origin">The new origin.</param>
    public void Translate(PointF origin)
    {
        // Let's reset the layers because of the following reason: 
        // The translate instruction probably can be used before any other drawing commands. 
        // It will be added to the transforms with Append order and will appear after all other
        // transforms. So the effect of translate will be reset by previous transforms.
        // As result, we should add it to the transforms with Prepend order.
        // The absolute (0,0) coordinate after this operation will be set to the new origin.
        PopToRoot();
        // PopToRoot discards clip layers and any earlier translate layer. Translations therefore
        // do not accumulate: after two calls only the last origin applies.
        this.PushElement(new CloneableNode());
        PeekElement().SetFormat(new TransformMatrix());
        PeekElement().Format().aqce(-origin.X, -origin.Y);
    }

    #endregion

    #region Drawing Methods

    /// <summary>
    /// Moves the current point to the relative location.
    /// </summary>
    /// <param name="x">The shift by x axes.</param>
    /// <param name="y">The shift by y axes.</param>
    public void LineToRelative(int x, int y)
    {
        DrawLineByOffset(currentPoint, x, y);
    }

    /// <summary>
    /// Moves the specified point to the relative location.
    /// </summary>
    /// <param name="point">The source point.</param>
    /// <param name="x">The shift by x axes.</param>
    /// <param name="y">The shift by y axes.</param>
    public void DrawLineByOffset(PointF point, int x, int y)
    {
        var destPoint = new PointF(point.X + x, point.Y + y);

        DrawLine(point, destPoint);
    }

    /// <summary>
    /// Moves the current point to the specified location.
    /// </summary>
    /// <param name="newPoint">The new point.</param>
    public void LineTo(PointF newPoint)
    {
        this.DrawLine(currentPoint, newPoint);
    }

    /// <summary>
    /// Moves the specified point to the specified location.
    /// </summary>
    /// <param name="point">The source point.</param>
    /// <param name="newPoint">The destination point.</param>
    public void DrawLine(PointF point, PointF newPoint)
    {
        // Coincident end points draw nothing, but currentPoint still moves, so the next LineTo
        // starts from newPoint.
        if (!FloatComparer.aswf(GetLineWidth()) && !GeometryHelpers.AreApproximatelyEqual(point, newPoint))
        {
            AnnotationShape newPath = AnnotationShape.CreateFromLine(point, newPoint);
            ApplyStyle(newPath, TransferMode.Stroke);
            PeekElement().anbv(newPath);
        }

        this.currentPoint = newPoint;
    }

    /// <summary>
    /// Draws a rectangle specified by a coordinate pair, a width, and a height.
    /// </summary>
    /// <param name="rect">The rect.</param>
    /// <param name="type">The type.</param>
    public void DrawRectangle(RectangleF rect, TransferMode type)
    {
        // An empty rectangle (width or height not above zero) repeats the last one drawn. If none
        // was drawn yet, nothing is added.
        this.lastRectangle = rect.IsEmpty ? this.lastRectangle : rect;
        if (this.lastRectangle.IsEmpty)
            return;

        AnnotationShape path = AnnotationShape.CreateFromRectangle(this.lastRectangle);
        ApplyStyle(path, type);
        this.PeekElement().anbv(path);
    }

    public void DrawRoundedRectangle(RectangleF rect, TransferMode type)
    {
        // The anchor point is the corner size; (0,0) falls back to a plain rectangle.
        PointF radius = GetAnchorPoint();

        if (radius.IsEmpty)
        {
            DrawRectangle(rect, type);
            return;
        }

        this.lastRectangle = rect.IsEmpty ? this.lastRectangle : rect;
        if (this.lastRectangle.IsEmpty)
            return;

        rect = this.lastRectangle;
        AnnotationShape path = new AnnotationShape();
        PathFigure subPath = new PathFigure();
        path.GetGeometry().Segments().Add(subPath);

        // Each corner arc spans a box radius.X by radius.Y, so radius is the full ellipse size.
        // For rect (0,0,100,50) and radius (10,6), the top-right box is (90,0,10,6).
        EllipseArcBuilder arcTopLeft = new EllipseArcBuilder(new RectangleF(rect.Left, rect.Top, radius.X, radius.Y), 180.0f, 90f);
        EllipseArcBuilder arcTopRight = new EllipseArcBuilder(new RectangleF(rect.Right - radius.X, rect.Top, radius.X, radius.Y), 270.0f, 90f);
        EllipseArcBuilder arcBottomRight = new EllipseArcBuilder(new RectangleF(rect.Right - radius.X, rect.Bottom - radius.Y, radius.X, radius.Y), 0f, 90f);
        EllipseArcBuilder arcBottomLeft = new EllipseArcBuilder(new RectangleF(rect.Left, rect.Bottom - radius.Y, radius.X, radius.Y), 90f, 90f);

        // Added in the order 180, 270, 0 and 90 degrees, so the four corners run clockwise in
        // y-down coordinates.
        subPath.bbvp(arcTopLeft);
        subPath.bbvp(arcTopRight);
        subPath.bbvp(arcBottomRight);
        subPath.bbvp(arcBottomLeft);
        // Closing joins the end of the bottom-left arc back to the start of the top-left arc.
        subPath.bbvq(true); // ClosePath

        ApplyStyle(path, type);
        this.PeekElement().anbv(path);
    }

    /// <summary>
    /// Draws an ellipse specified by a bounding rectangle.
    /// </summary>
    /// <param name="rect">The rect.</param>
    /// <param name="type">The type.</param>
    public void DrawEllipse(RectangleF rect, TransferMode type)
    {
        this.lastRectangle = rect.IsEmpty ? this.lastRectangle : rect;
        if (this.lastRectangle.IsEmpty)
            return;

        EllipseArcBuilder arc = new EllipseArcBuilder(this.lastRectangle);

        PathFigure subPath = new PathFigure();
        subPath.bbvp(arc);
        AnnotationShape path = new AnnotationShape();
        path.GetGeometry().Segments().Add(subPath);

        ApplyStyle(path, type);
        this.PeekElement().anbv(path);
    }

    /// <summary>
    /// Draws an arc of an ellipse specified by a bounding rectangle.
    /// </summary>
    /// <param name="rect">The rect.</param>
    /// <param name="startAngle">The start angle of the arc, measured in degrees clockwise from the x-axis.</param>
    /// <param name="sweepAngle">The angle between startAngle and the end of the arc.</param>
    /// <param name="type">The type.</param>
    public void DrawArc(RectangleF rect, int startAngle, int sweepAngle, TransferMode type)
    {
        this.lastRectangle = rect.IsEmpty ? this.lastRectangle : rect;
        if (this.lastRectangle.IsEmpty)
            return;

        // Shifts the caller's start angle by -90 degrees before passing it on. A start of 90
        // becomes 0, and a start of 0 becomes -90.
        EllipseArcBuilder arc = new EllipseArcBuilder(this.lastRectangle, startAngle - 90, sweepAngle);

        PathFigure subPath = new PathFigure();
        subPath.bbvp(arc);


        AnnotationShape path = new AnnotationShape();
        path.GetGeometry().Segments().Add(subPath);

        // Only stroked arcs stay open; filled arcs are closed between their ends.
        if (type != TransferMode.Stroke)
            subPath.bbvq(true);

        ApplyStyle(path, type);
        this.PeekElement().anbv(path);
    }

    /// <summary>
    /// Draws a sequence of connected lines.
    /// </summary>
    /// <param name="points">The points.</param>
    /// <param name="type">The type.</param>
    public void DrawPolygon(PointF[] points, TransferMode type)
    {
        // The path is built from a copy, not from the caller's array.
        var destPoints = new PointF[points.Length];
        for (int i = 0; i < points.Length; i++)
            destPoints[i] = points[i];

        AnnotationShape path = AnnotationShape.CreateFromPoints(destPoints, false, false);
        ApplyStyle(path, type);
        this.PeekElement().anbv(path);
    }

    /// <summary>
    /// Draws the text on the current page.
    /// </summary>
    /// <param name="pt">The location.</param>
    /// <param name="text">The text.</param>
    public void DrawText(PointF pt, string text)
    {
        text = text.Replace('\u00A5', '\u2022');

        StyledText i = new StyledText(
            fontProvider.CreateFontInfo(fontName, (float)fontSize, GetFontStyle()),
            new TargetHolder(this.GetFillMode()),
            pt,
            text,
            0.0f);

        // The matrix is added only when either scale factor differs from 1, so unscaled text
        // carries no transform. The steps are appended, so they apply in the order written.
        if (!FloatComparer.aswe(GetTextScale().X, 1f) || !FloatComparer.aswe(GetTextScale().Y, 1f))
        {
            i.SetFormat(new TransformMatrix());
            i.Format().aqce(-i.GetOrigin().X, -i.GetOrigin().Y, MatrixOrder.Append);
            i.Format().aqby(GetTextScale().X, GetTextScale().Y, MatrixOrder.Append);

            // Restore the point, modified by matrix transformations
            i.Format().aqce(i.GetOrigin().X, i.GetOrigin().Y, MatrixOrder.Append);
        }

        PeekElement().anbv(i);
        // Records the point as given, before any scaling.
        lastTextPoint = pt;
    }

    /// <summary>
    /// Draws an image.
    /// </summary>
    /// <param name="img">The image.</param>
    public void DrawImage(ElementLayout img)
    {
        byte[] content = img.GetStyle().yju(this);

        var rect = img.GetContentBounds();
        var location = rect.Location;
        var size = img.GetContentBounds().Size;

        DrawingShape instruction = new DrawingShape(location, size, content);
        PeekElement().anbv(instruction);
    }

    #endregion

    #region Drawing settings

    /// <summary>
    /// Sets the font name.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="fontName">Name of the font.</param>
    public void SetNamedString(int key, string fontName)
    {
        // Assigning an existing key replaces its name.
        this.namedStrings[key] = fontName;
    }

    /// <summary>
    /// Sets the font.
    /// </summary>
    /// <param name="key">The key.</param>
    public void SelectFont(int key)
    {
        // if no font found then use a default one
        if (namedStrings[key] != null)
            this.fontName = namedStrings[key];
    }

    /// <summary>
    /// Sets the pen or the brush of the path.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="type">The type.</param>
    private void ApplyStyle(AnnotationShape path, TransferMode type)
    {
        // Stroke sets only a pen and returns; the fill modes set only a fill. Any other mode
        // leaves the path unstyled. The pen uses GetFillData, while the pattern fills use
        // GetStrokeData with the two colors in opposite order.
        switch (type)
        {
            case TransferMode.Stroke: // stroke
                path.SetStyle(new Pen2(nlf.bved(GetFillData(), GetStrokeMode(), GetFillMode()), GetLineWidth()));
                return;

            case TransferMode.Fill: // fill
                path.SetFill(new TargetHolder(this.GetFillMode()));
                break;
            case TransferMode.StrokeColorFill: // fill with the stroke color
                path.SetFill(new TargetHolder(this.GetStrokeMode()));
                break;

            case TransferMode.PatternFill: // pattern fill
                path.SetFill(nlf.bved(GetStrokeData(), this.GetFillMode(), this.GetStrokeMode()));
                break;

            case TransferMode.ReversedPatternFill: // pattern fill with swapped colors
                path.SetFill(nlf.bved(GetStrokeData(), GetStrokeMode(), this.GetFillMode()));
                break;
        }
    }
    #endregion

    #region Text Output

    /// <summary>
    /// Sets the destination for the ink file content.
    /// </summary>
    /// <param name="writer">The destination.</param>
    /// <param name="encoding">Format of the output</param>
    public void RenderText(LogLevel3 writer, string encoding)
    {
        // Without a processor set, no text is written.
        if (processor != null)
            processor.__n9191d37d23091104fdce607a(writer, LogCategory.Text, encoding);
    }

    /// <summary>
    /// Gets the processor.
    /// </summary>
    /// <returns></returns>
    public IProcessor GetRenderer()
    {
        return this.processor;
    }

    /// <summary>
    /// Sets the processor.
    /// </summary>
    public void SetRenderer(IProcessor value)
    {
        this.processor = value;
    }
    #endregion

    #region State changes

    /// <summary>
    /// Gets the clip rectangle.
    /// </summary>
    /// <returns></returns>
    public RectangleF GetClip()
    {
        return this.clipBounds;
    }

    /// <summary>
    /// Sets the clip rectangle.
    /// </summary>
    public void SetClipBounds(RectangleF value)
    {
        this.clipBounds = value;
    }

    /// <summary>
    /// Gets the fill color array.
    /// </summary>
    /// <returns></returns>
    public byte[] GetStrokeData()
    {
        return this.strokeData;
    }

    /// <summary>
    /// Sets the fill color array.
    /// </summary>
    public void SetStrokeData(byte[] value)
    {
        this.strokeData = value;
    }

    /// <summary>
    /// Gets the line color array.
    /// </summary>
    /// <returns></returns>
    public byte[] GetFillData()
    {
        return this.fillData;
    }

    /// <summary>
    /// Sets the line color array.
    /// </summary>
    public void SetFillData(byte[] value)
    {
        this.fillData = value;
    }

    /// <summary>
    /// Gets the line width.
    /// </summary>
    /// <returns></returns>
    public float GetLineWidth()
    {
        return this.lineWidth;
    }

    /// <summary>
    /// Sets the line width.
    /// </summary>
    public void SetLineWidth(float value)
    {
        this.lineWidth = value;
    }

    /// <summary>
    /// Gets the anchor point, used as the corner radius of rounded rectangles.
    /// </summary>
    /// <returns></returns>
    public PointF GetAnchorPoint()
    {
        return this.anchorPoint;
    }

    /// <summary>
    /// Sets the anchor point, used as the corner radius of rounded rectangles.
    /// </summary>
    public void SetAnchorPoint(PointF value)
    {
        this.anchorPoint = value;
    }

    /// <summary>
    /// Gets the fill color mode.
    /// </summary>
    /// <returns></returns>
    public ArgbColor3 GetStrokeMode()
    {
        return this.strokeMode;
    }

    /// <summary>
    /// Sets the fill color mode.
    /// </summary>
    public void SetStrokeMode(ArgbColor3 value)
    {
        this.strokeMode = value;
    }

    /// <summary>
    /// Gets the line color mode.
    /// </summary>
    /// <returns></returns>
    public ArgbColor3 GetFillMode()
    {
        return this.fillMode;
    }

    /// <summary>
    /// Sets the line color mode.
    /// </summary>
    public void SetFillMode(ArgbColor3 value)
    {
        this.fillMode = value;
    }

    /// <summary>
    /// Gets the font size.
    /// </summary>
    /// <returns></returns>
    public int GetFontSize()
    {
        return this.fontSize;
    }

    /// <summary>
    /// Sets the font size.
    /// </summary>
    public void SetFontSize(int value)
    {
        this.fontSize = value;
    }

    /// <summary>
    /// Gets the font style.
    /// </summary>
    /// <returns></returns>
    public FontStyle GetFontStyle()
    {
        return this.fontStyle;
    }

    /// <summary>
    /// Sets the font style.
    /// </summary>
    public void SetFontStyle(FontStyle value)
    {
        this.fontStyle = value;
    }

    /// <summary>
    /// Gets the text scale.
    /// </summary>
    /// <returns></returns>
    public PointF GetTextScale()
    {
        return this.textScale;
    }

    /// <summary>
    /// Sets the text scale.
    /// </summary>
    public void SetTextScale(PointF value)
    {
        this.textScale = value;
    }

    /// <summary>
    /// Gets the location of the last drawn text.
    /// </summary>
    /// <returns></returns>
    public PointF GetLastTextPoint()
    {
        return this.lastTextPoint;
    }
    #endregion

    #region Private members

    /// <summary>
    /// Gets the current root-level instruction.
    /// </summary>
    public CloneableNode PeekElement()
    {
        // Throws InvalidOperationException when the stack is empty, either before Reset or after
        // the root was popped.
        return elements.Peek();
    }

    #endregion
}
