/*
 * Builds vector drawing groups from drawing commands: each StartFigure opens a DrawingGroup whose
 * matrix maps page coordinates into a y-up system, and shapes and text labels are appended to that
 * current group. Path pieces pass through two stages: arcs are queued in pendingElements,
 * FlushEntities turns runs of PathSegments into CompositePaths split at SeparatorItems inside
 * pendingItems, and CommitShapes wraps those into an ItemGroup kept as the state's pending group,
 * which EndShape styles and adds to the group. Rectangles, ellipses, pies and arc shapes either
 * join pendingItems or are styled and added at once. Most entry points call StartFigure when no
 * figure is open and re-read the current state from the scale provider.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed partial class VectorCanvas : ShapeDrawer, ICanvasSurface
{
    public VectorCanvas(PageSource text)
        : base(text)
    {
        // The current state is read from the page source through its GraphicsState view; the
        // layout engine is bound to this canvas and the pen starts at (0, 0).
        this.currentState = ((GraphicsState)text).CurrentState();
        this.textLayout = new LayoutEngine(this);
        this.penPosition = new PointF(0f, 0f);
    }

    /// <summary>
    /// Discards all queued path data and the state's pending group, then marks a shape as open but
    /// not ready, so the next path commands start from nothing.
    /// </summary>
    public override void ResetShapes()
    {
        if (!this.figureStarted)
        {
            this.StartFigure(0);
        }
        this.currentState = ((GraphicsState)((ShapeSource<DrawingGroup, Shape>)this).ScaleProvider()).CurrentState();
        this.pendingElements.Clear();
        this.shapeOpen = true;
        this.shapeReady = false;
        this.pendingItems.Clear();
        ((StyleState)this.currentState).SetPendingGroup(null);
    }

    /// <summary>
    /// Sets shapeReady even when nothing is queued. Consecutive PathSegments accumulate into one
    /// CompositePath and each SeparatorItem ends the current run and is then added itself; for
    /// example [seg, seg, sep, seg] yields [closed path of 2, sep, path of 1]. Existing
    /// pendingItems are kept and appended to.
    /// </summary>
    public override void FlushEntities()
    {
        this.shapeReady = true;
        if (this.pendingElements.Count < 1)
        {
            return;
        }
        CompositePath path = new CompositePath();
        foreach (ShapeElement element in this.pendingElements)
        {
            if (element is PathSegment)
            {
                path.Segments().Add((PathSegment)element);
            }
            else if (element is SeparatorItem)
            {
                // Only a path with segments is closed and emitted, so a separator at the start or
                // right after another separator adds no empty path.
                if (path.Segments().Count > 0)
                {
                    path.Close();
                    this.pendingItems.Add(path);
                    path = new CompositePath();
                }
                this.pendingItems.Add((SeparatorItem)element);
            }
        }
        // The trailing run is added without Close, unlike runs ended by a separator.
        if (path.Segments().Count > 0)
        {
            this.pendingItems.Add(path);
        }
        this.pendingElements.Clear();
    }

    /// <summary>
    /// Marks the shape closed, flushes queued elements and moves every pending item into a new
    /// ItemGroup. The first non-empty group becomes the state's pending group; later ones are
    /// nested as items inside it, so several commits before EndShape build one tree.
    /// </summary>
    public override void CommitShapes()
    {
        this.currentState = ((GraphicsState)((ShapeSource<DrawingGroup, Shape>)this).ScaleProvider()).CurrentState();
        this.shapeOpen = false;
        this.FlushEntities();
        ItemGroup group = new ItemGroup();
        foreach (PathItem item in this.pendingItems)
        {
            group.Items().Add(item);
        }
        this.pendingItems.Clear();
        // An empty group is dropped, so a commit with nothing drawn leaves the pending group as it
        // was.
        if (group.Items().Count > 0)
        {
            if (this.currentState.PendingGroup() == null)
            {
                this.currentState.SetPendingGroup(group);
                return;
            }
            this.currentState.PendingGroup().Items().Add(group);
        }
    }

    /// <summary>
    /// Commits only if a shape is still open, then styles the state's pending group with the
    /// current line and colour settings and adds it to the current group. Pending labels only get
    /// their render contexts restyled here; they are not added to the group's children. The pending
    /// group stays on the state until ResetShapes clears it.
    /// </summary>
    public void EndShape()
    {
        this.currentState = ((GraphicsState)((ShapeSource<DrawingGroup, Shape>)this).ScaleProvider()).CurrentState();
        if (this.shapeOpen)
        {
            this.CommitShapes();
        }
        // Nothing is added when there is no pending group or it holds no items.
        if (this.currentState.PendingGroup() == null || this.currentState.PendingGroup().Items().Count == 0)
        {
            return;
        }
        Shape text = this.currentState.PendingGroup();
        this.ApplyStyle(text);
        this.currentGroup.GetShapeList().Add(text);
        if (this.currentState.PendingLabels().Count > 0)
        {
            foreach (LabelItem label in this.currentState.PendingLabels())
            {
                this.ApplyElementStyle(label.Context());
            }
        }
    }

    /// <summary>
    /// Lays out text starting at the pen position. With outputAlsoToGraphics the labels are queued
    /// on the state's pending labels, which EndShape later restyles; otherwise each label is styled
    /// and added to the current group's children at once.
    /// </summary>
    public void ShowGlyphs(char[] text, int[] x, int[] y, bool outputAlsoToGraphics)
    {
        if (!this.figureStarted)
        {
            this.StartFigure(0);
        }
        this.textContext = ((ShapeSource<DrawingGroup, Shape>)this).ScaleProvider().GetRenderContext(true);
        this.currentState = ((GraphicsState)((ShapeSource<DrawingGroup, Shape>)this).ScaleProvider()).CurrentState();
        PointF fontSize = this.currentState.FontSize();
        // When the font's Y size is negative, the X size is negated too before scaling; e.g. size
        // (-12, -12) with transform ScaleX 2 gives a char width of 24.
        if (fontSize.Y < 0f)
        {
            this.textLayout.SetCharWidth(-this.currentState.FontSize().X * this.currentState.Transform().ScaleX());
        }
        else
        {
            this.textLayout.SetCharWidth(this.currentState.FontSize().X * this.currentState.Transform().ScaleX());
        }
        // Height is context scale × font Y size × transform Y scale; e.g. 1 × 12 × 0.5 = 6.
        float height = this.textContext.Scale() * this.currentState.FontSize().Y * this.currentState.Transform().ScaleY();
        this.fontState.SetHeight(height, true);
        // Direction 3 is used for vertical text mode and 0 for every other mode.
        if (this.currentState.TextMode() == FontMode.Vertical)
        {
            this.textLayout.SetDirection(3);
        }
        else
        {
            this.textLayout.SetDirection(0);
        }
        // One snapshot of the render context is shared by every label laid out in this call.
        RenderContext context = this.textContext.Snapshot();
        float penX = this.penPosition.X;
        float penY = this.penPosition.Y;
        // The per-character path runs only when the advance array matching the text mode is given
        // (x for horizontal, y for vertical); any other combination or mode falls through to
        // whole-string layout.
        if ((this.currentState.TextMode() == FontMode.Horizontal && x != null) || (this.currentState.TextMode() == FontMode.Vertical && y != null))
        {
            for (int i = 0; i < text.Length; i++)
            {
                LabelItem label = ((LayoutEngine)this.textLayout).LayoutChar(text[i], penX, penY, context);
                // A character that yields no label also does not move the pen.
                if (label != null)
                {
                    // In this path a label's rotation is the canvas rotation plus the state's text
                    // angle.
                    label.SetRotation(this.rotation + this.currentState.TextAngle());
                    if (outputAlsoToGraphics)
                    {
                        this.currentState.PendingLabels().Add(label);
                    }
                    else
                    {
                        this.ApplyElementStyle(label.Context());
                        this.currentGroup.GetChildren().Add(label);
                    }
                    // The layout rotation is set to the figure rotation only for Advance and
                    // restored afterwards, so later layout calls see their own rotation.
                    float savedRotation = this.textLayout.Rotation();
                    this.textLayout.SetRotation(this.rotation);
                    PointF next;
                    if (this.currentState.TextMode() == FontMode.Vertical)
                    {
                        // In vertical mode the pen coordinates are passed swapped and the advance
                        // comes from y[i] times scaleY, which StartFigure negates; horizontally
                        // x[i] = 10 with scaleX 0.5 passes an advance of 5.
                        next = this.textLayout.Advance(penY, penX, (float)y[i] * this.scaleY, 0f);
                    }
                    else
                    {
                        next = this.textLayout.Advance(penX, penY, (float)x[i] * this.scaleX, 0f);
                    }
                    penX = next.X;
                    penY = next.Y;
                    this.textLayout.SetRotation(savedRotation);
                }
            }
            // The pen is written back once after the loop, from the last advance.
            this.penPosition.X = penX;
            this.penPosition.Y = penY;
            return;
        }
        // Whole-string layout: the pen is then moved by UpdatePenPosition instead of per-character
        // advances.
        IList<LabelItem> labels = ((LayoutEngine)this.textLayout).LayoutText(text, penX, penY, context);
        float savedAngle = this.textLayout.Rotation();
        this.textLayout.SetRotation(this.rotation);
        if (labels.Count > 0)
        {
            if (outputAlsoToGraphics)
            {
                foreach (LabelItem label in labels)
                {
                    // Here labels get only the transform's rotation, unlike the per-character
                    // path, which adds the canvas rotation and text angle.
                    label.SetRotation((float)this.currentState.Transform().Rotation());
                    this.currentState.PendingLabels().Add(label);
                }
            }
            else
            {
                foreach (LabelItem label in labels)
                {
                    label.SetRotation((float)this.currentState.Transform().Rotation());
                    this.ApplyElementStyle(label.Context());
                    this.currentGroup.GetChildren().Add(label);
                }
            }
        }
        this.textLayout.SetRotation(savedAngle);
        this.UpdatePenPosition();
    }

    /// <summary>
    /// Queues an arc between two points around the centre of rectF. When from equals to, a
    /// RectShape for the whole rectangle is queued instead, placed at Y + Height, and the shape is
    /// marked ready. Otherwise the radius is the distance from the centre to from, so the rectangle
    /// only fixes the centre. The pen ends at to in both cases.
    /// </summary>
    public void AddArc(RectangleF rectF, PointF from, PointF to, bool clockwise)
    {
        if (!this.figureStarted)
        {
            this.StartFigure(0);
        }
        if (!this.shapeOpen)
        {
            this.shapeOpen = true;
        }
        if (from.Equals(to))
        {
            this.pendingElements.Add(new RectShape(rectF.X, rectF.Y + rectF.Height, rectF.Width, rectF.Height));
            this.shapeReady = true;
        }
        else
        {
            PointF point = new PointF(rectF.X + rectF.Width / 2f, rectF.Y + rectF.Height / 2f);
            // A start or end point at the centre is rejected with an ArgumentException, since no
            // angle can be taken from it.
            if (point.Equals(from) || point.Equals(to))
            {
                throw new ArgumentException(StringLookup.Get(-883398939));
            }
            float radius = GeometryMath.Distance(point.X, from.X, point.Y, from.Y);
            float startAngle = GeometryMath.Angle(point.X, point.Y, from.X, from.Y);
            float endAngle = GeometryMath.Angle(point.X, point.Y, to.X, to.Y);
            // For counter-clockwise arcs the start and end angles are swapped, e.g. 30° to 90°
            // becomes 90° to 30°.
            if (!clockwise)
            {
                float swapAngle = startAngle;
                startAngle = endAngle;
                endAngle = swapAngle;
            }
            ArcShape arc = new ArcShape(point.X, point.Y, radius, startAngle, endAngle);
            this.pendingElements.Add(arc);
        }
        this.penPosition.X = to.X;
        this.penPosition.Y = to.Y;
    }

    public override void AddBezierSegments(float[] polyline, bool useRelCoords)
    {
        if (!this.figureStarted)
        {
            this.StartFigure(0);
        }
        if (!this.shapeOpen)
        {
            this.shapeOpen = true;
        }
        // The pen is divided by the figure scales while the base call runs and multiplied back
        // afterwards; e.g. pen (20, -40) with scales (2, -4) is (10, 10) during the call. A zero
        // scale turns the pen into infinity or NaN.
        this.penPosition = new PointF(this.penPosition.X / this.scaleX, this.penPosition.Y / this.scaleY);
        base.AddBezierSegments(polyline, useRelCoords);
        this.penPosition = new PointF(this.penPosition.X * this.scaleX, this.penPosition.Y * this.scaleY);
    }

    public void SetDashArray(float[] polyline, bool useRelCoords)
    {
        if (!this.figureStarted)
        {
            this.StartFigure(0);
        }
        if (!this.shapeOpen)
        {
            this.shapeOpen = true;
        }
        // The relative-coordinates flag is set to useRelCoords only for the base AddPolyline call
        // and restored afterwards; polylineMode stays set after the call. The pen is scaled around
        // the call as in AddBezierSegments.
        bool relativeCoords = this.relativeCoords;
        this.relativeCoords = useRelCoords;
        this.polylineMode = true;
        this.penPosition = new PointF(this.penPosition.X / this.scaleX, this.penPosition.Y / this.scaleY);
        base.AddPolyline(polyline);
        this.penPosition = new PointF(this.penPosition.X * this.scaleX, this.penPosition.Y * this.scaleY);
        this.relativeCoords = relativeCoords;
    }

    /// <summary>
    /// Builds a segment shape: an arc around the centre of rectF from center to to, plus a straight
    /// CurveShape from center to to, joined in one CompositePath. When center equals to, a
    /// RectShape for rectF is used instead. In lineMode the item joins pendingItems; otherwise it
    /// is styled and added to the current group at once.
    /// </summary>
    public void AddArcShape(RectangleF rectF, PointF center, PointF to, bool lineMode)
    {
        if (!this.figureStarted)
        {
            this.StartFigure(0);
        }
        PathItem item;
        if (center.Equals(to))
        {
            item = new RectShape(rectF.X, rectF.Y + rectF.Height, rectF.Width, rectF.Height);
        }
        else
        {
            PointF point = new PointF(rectF.X + rectF.Width / 2f, rectF.Y + rectF.Height / 2f);
            if (point.Equals(center) || point.Equals(to))
            {
                throw new ArgumentException(StringLookup.Get(-883398939));
            }
            float radius = GeometryMath.Distance(point.X, center.X, point.Y, center.Y);
            float startAngle = GeometryMath.Angle(point.X, point.Y, center.X, center.Y);
            float endAngle = GeometryMath.Angle(point.X, point.Y, to.X, to.Y);
            // Negative angles get 360 added, then the start is raised by 360 when below the end,
            // so the arc is built from endAngle up to startAngle. Example: start -90, end 45 gives
            // 270 and 45, an arc from 45 to 270; start 10, end 80 gives 370 and 80, an arc from 80
            // to 370.
            if (endAngle < 0f)
            {
                endAngle += 360f;
            }
            if (startAngle < 0f)
            {
                startAngle += 360f;
            }
            if (startAngle < endAngle)
            {
                startAngle += 360f;
            }
            ArcShape value = new ArcShape(point.X, point.Y, radius, endAngle, startAngle);
            CompositePath path = new CompositePath();
            path.Segments().Add(value);
            float[] polyline = new float[]
            {
                center.X,
                center.Y,
                to.X,
                to.Y
            };
            CurveShape value2 = new CurveShape(polyline);
            path.Segments().Add(value2);
            item = path;
        }
        // In lineMode the pen moves to rectF's X and Y, not to the arc's end point.
        if (lineMode)
        {
            if (!this.shapeOpen)
            {
                this.shapeOpen = true;
            }
            this.AddPendingItem(item);
            this.penPosition.X = rectF.X;
            this.penPosition.Y = rectF.Y;
            return;
        }
        this.CommitItem(item);
    }

    public void AddRect(RectangleF rectF, bool lineMode)
    {
        if (!this.figureStarted)
        {
            this.StartFigure(0);
        }
        // Unlike the from == to case of AddArc, this RectShape keeps rectF's own Y instead of Y +
        // Height.
        RectShape rect = new RectShape(rectF.X, rectF.Y, rectF.Width, rectF.Height);
        if (lineMode)
        {
            this.AddPendingItem(rect);
            this.penPosition.X = rectF.X;
            this.penPosition.Y = rectF.Y;
            return;
        }
        this.CommitItem(rect);
    }

    public void AddEllipse(RectangleF rectF, bool fillMode)
    {
        if (!this.figureStarted)
        {
            this.StartFigure(0);
        }
        RoundedRectShape ellipse = new RoundedRectShape(rectF.X, rectF.Y, rectF.Width, rectF.Height);
        // Here fillMode plays the part lineMode has in the sibling methods: true queues the shape
        // on pendingItems and moves the pen, false styles and adds it at once.
        if (fillMode)
        {
            this.AddPendingItem(ellipse);
            this.penPosition.X = rectF.X;
            this.penPosition.Y = rectF.Y;
            return;
        }
        this.CommitItem(ellipse);
    }

    public void AddRoundedRect(RectangleF ellipse, float startAngle, float endAngle, bool lineMode)
    {
        if (!this.figureStarted)
        {
            this.StartFigure(0);
        }
        // The given angles are stored as they are, with none of the wrapping applied in
        // AddArcShape and AddPieShape.
        RoundedRectShape entity = new RoundedRectShape(ellipse.X, ellipse.Y, ellipse.Width, ellipse.Height);
        entity.SetStartAngle(startAngle);
        entity.SetEndAngle(endAngle);
        if (lineMode)
        {
            this.AddPendingItem(entity);
            this.penPosition.X = ellipse.X;
            this.penPosition.Y = ellipse.Y;
            return;
        }
        this.CommitItem(entity);
    }

    /// <summary>
    /// Builds a pie as one CompositePath in this order: a line from the centre of rectF to to, the
    /// arc, then a line from center back to the centre. There is no RectShape fallback here; when
    /// center equals to both angles are equal, so the arc runs from one angle to the same angle.
    /// </summary>
    public void AddPieShape(RectangleF rectF, PointF center, PointF to, bool lineMode)
    {
        if (!this.figureStarted)
        {
            this.StartFigure(0);
        }
        PointF point = new PointF(rectF.X + rectF.Width / 2f, rectF.Y + rectF.Height / 2f);
        if (point.Equals(center) || point.Equals(to))
        {
            throw new ArgumentException(StringLookup.Get(-883398939));
        }
        float radius = GeometryMath.Distance(point.X, center.X, point.Y, center.Y);
        float startAngle = GeometryMath.Angle(point.X, point.Y, center.X, center.Y);
        float endAngle = GeometryMath.Angle(point.X, point.Y, to.X, to.Y);
        float[] polyline = new float[]
        {
            point.X,
            point.Y,
            to.X,
            to.Y
        };
        CurveShape value = new CurveShape(polyline);
        float[] polyline2 = new float[]
        {
            center.X,
            center.Y,
            point.X,
            point.Y
        };
        CurveShape value2 = new CurveShape(polyline2);
        // Same wrapping as AddArcShape: negatives get 360 added, then start is raised by 360 when
        // below end; e.g. start 0, end 90 becomes 360 and 90, an arc from 90 to 360.
        if (endAngle < 0f)
        {
            endAngle += 360f;
        }
        if (startAngle < 0f)
        {
            startAngle += 360f;
        }
        if (startAngle < endAngle)
        {
            startAngle += 360f;
        }
        ArcShape value3 = new ArcShape(point.X, point.Y, radius, endAngle, startAngle);
        CompositePath path = new CompositePath();
        path.Segments().Add(value);
        path.Segments().Add(value3);
        path.Segments().Add(value2);
        PathItem item = path;
        if (lineMode)
        {
            this.AddPendingItem(item);
            this.penPosition.X = rectF.X;
            this.penPosition.Y = rectF.Y;
            return;
        }
        this.CommitItem(item);
    }

    /// <summary>
    /// Begins a new drawing group for the page; earlier groups are replaced unless a figure is
    /// already in progress. Scales are taken
    /// from the page scale and the state's transform. The y scale is negated and the translation
    /// starts from pageHeight, which flips page y (downward) into a bottom-up coordinate system.
    /// </summary>
    public override void StartFigure(int layoutNumber)
    {
        this.currentState = ((GraphicsState)((ShapeSource<DrawingGroup, Shape>)this).ScaleProvider()).CurrentState();
        this.scaleX = ((PageMatrix)((ShapeSource<DrawingGroup, Shape>)this).ScaleProvider().GetPage()).Scale() * this.currentState.Transform().ScaleX();
        this.scaleY = -(((PageMatrix)((ShapeSource<DrawingGroup, Shape>)this).ScaleProvider().GetPage()).Scale() * this.currentState.Transform().ScaleY());
        ((ShapeSource<DrawingGroup, Shape>)this).SetLayoutName(((ShapeSource<DrawingGroup, Shape>)this).ScaleProvider().GetPage().Layout().Name());
        this.RefreshStyleRef(((ShapeSource<DrawingGroup, Shape>)this).ScaleProvider().GetPage().Layout().StyleRef());
        this.rotation = this.currentState.Transform().Rotation();
        // GetShapes clears figureStarted, so the first figure after reading the shapes empties the
        // group list.
        if (!this.figureStarted)
        {
            this.groups.Clear();
        }
        // The new group takes the page width and height as its origin.
        DrawingGroup group = new DrawingGroup(this.pageWidth, this.pageHeight);
        // Example: transform origin (10, 20) with page scale 1 and transform scales 1 gives scaleY
        // -1, so the translation is (10, pageHeight - 20).
        group.GetMatrix().SetTranslateX(0f + this.currentState.Transform().Origin().X * this.scaleX);
        group.GetMatrix().SetTranslateY(this.pageHeight + this.currentState.Transform().Origin().Y * this.scaleY);
        group.GetMatrix().SetRotation((float)this.rotation);
        group.GetMatrix().SetScaleX(this.scaleX);
        group.GetMatrix().SetScaleY(this.scaleY);
        // A group style is attached only when it holds at least one path or label item; otherwise
        // the new group's style stays null.
        if (this.currentState.GroupStyle() != null && (this.currentState.GroupStyle().PathItems().Count > 0 || this.currentState.GroupStyle().LabelItems().Count > 0))
        {
            group.SetStyle(this.currentState.GroupStyle());
        }
        this.groups.Add(group);
        this.currentGroup = group;
        this.figureStarted = true;
    }

    /// <summary>
    /// Clears figureStarted before returning, so the next drawing call opens a new figure and
    /// StartFigure discards the groups returned here.
    /// </summary>
    public override IList<DrawingGroup> GetShapes()
    {
        this.figureStarted = false;
        return base.GetShapes();
    }

    /// <summary>
    /// Removes an empty layer and opens a new figure, which reads the current transform and scales;
    /// if a figure was already open the earlier groups are kept.
    /// </summary>
    public override void RefreshPolyline(float[] newRotationMatrix)
    {
        this.RemoveEmptyLayer();
        this.StartFigure(0);
    }

    public void AddElement(RenderContext ctxState)
    {
        this.ApplyElementStyle(ctxState);
    }

    public bool IsFigureStarted()
    {
        return this.figureStarted;
    }

    /// <summary>
    /// Copies the state's line and colour settings onto the shape's appearance. Line width is
    /// divided by the absolute lineScale, e.g. width 2 with lineScale -4 gives 0.5. Filled starts
    /// false and becomes true only when a fill colour exists; stroking is switched on only with a
    /// stroke colour, and a different line type is then chosen when LineStyle is 0.
    /// </summary>
    protected internal void ApplyStyle(Shape entity)
    {
        this.currentState = ((GraphicsState)((ShapeSource<DrawingGroup, Shape>)this).ScaleProvider()).CurrentState();
        entity.Appearance().SetLineWidth(this.currentState.LineWidth() / Math.Abs(this.lineScale));
        entity.Appearance().SetLineCap(this.currentState.LineCap());
        entity.Appearance().SetLineJoin(this.currentState.LineJoin());
        entity.Appearance().SetLineStyle((int)this.currentState.LineStyle());
        entity.Appearance().SetFilled(false);
        if (this.currentState.DashPattern() != null)
        {
            // The dash pattern is taken at scale (1, 1), so it is not adjusted to the figure
            // scale.
            float[] array = this.currentState.DashPattern().Scaled(1f, 1f);
            entity.Appearance().SetDashArray(array);
        }
        if (this.currentState.StrokeColor() != null)
        {
            entity.Appearance().SetStroked(true);
            // The fill colour is registered in the colour table only inside the stroke-colour
            // branch, and only when a table exists.
            if (this.currentState.FillColor() != null && this.colorTable != null)
            {
                this.colorTable.Register(this.currentState.FillColor());
            }
            entity.Appearance().SetStrokeColor(this.currentState.StrokeColor());
            entity.Appearance().SetLineType(StringLookup.Get(-883193149));
            if (this.currentState.LineStyle() == 0)
            {
                entity.Appearance().SetLineType(StringLookup.Get(-883398889));
            }
        }
        if (this.currentState.FillColor() != null)
        {
            entity.Appearance().SetFilled(true);
            entity.Appearance().SetFillColor(this.currentState.FillColor());
        }
    }

    /// <summary>
    /// Paint mode follows which colours are set: stroke only gives Stroke, fill only Fill, both
    /// StrokeAndFill, neither None.
    /// </summary>
    protected internal override void ApplyElementStyle(RenderContext state)
    {
        this.currentState = ((GraphicsState)((ShapeSource<DrawingGroup, Shape>)this).ScaleProvider()).CurrentState();
        state.SetStrokeColor(this.currentState.StrokeColor());
        state.SetFillColor(this.currentState.FillColor());
        if (this.currentState.StrokeColor() != null && this.currentState.FillColor() == null)
        {
            state.SetPaintMode(PaintMode.Stroke);
        }
        else if (this.currentState.StrokeColor() == null && this.currentState.FillColor() != null)
        {
            state.SetPaintMode(PaintMode.Fill);
        }
        else if (this.currentState.StrokeColor() != null && this.currentState.FillColor() != null)
        {
            state.SetPaintMode(PaintMode.StrokeAndFill);
        }
        else
        {
            state.SetPaintMode(PaintMode.None);
        }
        // The line width is set only for a non-zero LineWidthScale, as context scale ×
        // LineWidthScale × scaleX, e.g. 1 × 2 × 0.5 = 1; otherwise the context keeps its own
        // width.
        if (this.currentState.LineWidthScale() != 0f)
        {
            float lineWidth = state.Scale() * this.currentState.LineWidthScale() * this.scaleX;
            state.SetLineWidth(lineWidth);
        }
    }

    /// <summary>
    /// Queues an item on pendingItems, where the next CommitShapes gathers it into the pending
    /// ItemGroup, and marks the shape ready.
    /// </summary>
    private void AddPendingItem(PathItem mpoly)
    {
        this.pendingItems.Add(mpoly);
        this.shapeReady = true;
    }

    /// <summary>
    /// Draws an item at once: queued elements are discarded, the item is styled as a Shape and
    /// added to the current group; pendingItems are left alone.
    /// </summary>
    private void CommitItem(PathItem layerable)
    {
        this.pendingElements.Clear();
        this.ApplyStyle((Shape)layerable);
        this.currentGroup.GetShapeList().Add(layerable);
    }
}
