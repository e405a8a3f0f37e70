/*
 * Collects path and text drawing calls against the page view's current object group state and
 * turns them into ShapeGroup and TextShape nodes. Segments such as arc curves wait in budp. Stroke
 * cuts them into PathGeometry3 figures in falj. Save packs those figures into one ShapeGroup on
 * the state's payload list. BeginPath2 styles each stored group through BuildGeometry and attaches
 * it to Value or to the page view's erqu list. Shape methods either queue their closed figure in
 * falj or emit it at once through DrawFigure. Each Add method first runs the setup routine when
 * isInitialized is false, and GetValueList clears that flag again.
 */
using System;
using System.Collections.Generic;

internal sealed class PathDrawTool : ShapeDrawingTool, IPathBuilder
{
    /// <summary>
    /// Most methods reload this from the page view before reading it, so it follows whichever state
    /// is current when they are called.
    /// </summary>
    private ObjectGroupState state;
    /// <summary>
    /// Set at the end of the setup routine and cleared by GetValueList; each Add method runs setup
    /// first while it is false.
    /// </summary>
    private bool isInitialized;
    /// <summary>
    /// Text renderer from the constructor; AddPolyPolygon passes it the text rise and GetPathData
    /// returns it.
    /// </summary>
    internal ElementCache renderer;

    /// <summary>
    /// documentState must be a PageView whose current entry is an ObjectGroupState, or the casts
    /// throw.
    /// </summary>
    public PathDrawTool(IDocumentState documentState, ElementCache cache) : base(documentState)
    {
        this.state = (ObjectGroupState)((PageView)documentState).GetCurrent();
        this.bucu = new TextLayouter(this);
        this.AnchorPt = new Offset2D(0f, 0f);
        this.renderer = cache;
    }

    /// <summary>
    /// Resets path building: runs setup if needed, drops pending segments and finished figures,
    /// marks a path as open (budg) with budh cleared, and nulls the state's stored groups so a
    /// later BeginPath2 emits none of them.
    /// </summary>
    public override void __n709ebab9108493d3d4753fd6()
    {
        if (!this.isInitialized)
        {
            this.__n37ec4eedb5c68c12656e5ec7(0);
        }
        this.state = (ObjectGroupState)((PageView)this.GetState()).GetCurrent();
        this.budp.Clear();
        this.budg = true;
        this.budh = false;
        this.falj.Clear();
        this.state.SetPayload(null);
    }

    /// <summary>
    /// PathGeometry3 entries pass through as they are and close the loose segments gathered before
    /// them; other nodes collect into the current figure. Example: segments a, b, figure F, c give
    /// a closed figure of a and b, then F, then an open figure of c.
    /// </summary>
    public override void Stroke()
    {
        this.budh = true;
        if (this.budp.Count < 1)
        {
            return;
        }
        PathGeometry3 item = new PathGeometry3();
        foreach (NodeBase5 element in this.budp)
        {
            if (element is PathGeometry3)
            {
                if (item.ChildCount() > 0)
                {
                    item.SetClosed(true);
                    this.falj.Add(item);
                    item = new PathGeometry3();
                }
                this.falj.Add((PathGeometry3)element);
            }
            else
            {
                item.AddChild(element);
            }
        }
        // Trailing loose segments form a last figure that stays open, unlike the ones cut off by a
        // PathGeometry3.
        if (item.ChildCount() > 0)
        {
            this.falj.Add(item);
        }
        this.budp.Clear();
    }

    /// <summary>
    /// Finishes the current path: Stroke flushes the pending segments, and every figure then goes
    /// into one ShapeGroup appended to the state's payload list. The list is created on first use.
    /// Nothing is stored when there are no figures. budg is cleared first, so the path no longer
    /// counts as open.
    /// </summary>
    public override void Save()
    {
        this.state = (ObjectGroupState)((PageView)this.GetState()).GetCurrent();
        this.budg = false;
        this.Stroke();
        ShapeGroup item = new ShapeGroup();
        foreach (PathGeometry3 figure in this.falj)
        {
            item.AddChild(figure);
        }
        // falj is emptied so the next path starts without figures.
        this.falj.Clear();
        if (item.ChildCount() > 0)
        {
            if (this.state.GetPayload() == null)
            {
                this.state.SetPayload(new List<ShapeGroup>());
            }
            this.state.GetPayload().Add(item);
        }
    }

    /// <summary>
    /// Emits the stored groups and places collected text. An open path is saved first so that its
    /// figures join the payload. A dirty state skips all output, text shapes included.
    /// </summary>
    public void BeginPath2()
    {
        this.state = (ObjectGroupState)((PageView)this.GetState()).GetCurrent();
        if (this.budg)
        {
            this.Save();
        }
        if (this.state.GetIsDirty())
        {
            return;
        }
        // Reached only when the state is not dirty; a state whose Save added no group leaves the
        // payload null, and then no group is emitted.
        if (this.state.GetPayload() != null)
        {
            foreach (ShapeGroup item in this.state.GetPayload())
            {
                // Each group is styled from the current state before placement, the same way
                // DrawFigure does it.
                this.BuildGeometry(item);
                // A non-null __n85d7affde94dbc39d11de3a6 on Value makes the group Value's child.
                // Otherwise the group takes the result of ayos on Value's current transform and
                // goes straight onto the page view's erqu list.
                if (this.Value.__n85d7affde94dbc39d11de3a6() != null)
                {
                    this.Value.AddChild(item);
                }
                else
                {
                    item.SetCurrent(this.Value.GetCurrent().ayos());
                    ((PageView)this.GetState()).erqu.AddChild(item);
                }
            }
        }
        // Text shapes stored by AddPolyPolygon with collectShapes get a location from the state's
        // anchor brush, its second brush and the scale factors. Their bounds come from
        // CreateStroke.
        if (this.state.GetItems().Count > 0)
        {
            foreach (TextShape textShape in this.state.GetItems())
            {
                textShape.SetLocation(BrushFactory.CreateBrushWithScale(this.state.GetAnchor(), this.state.__n61ebc25cb677cdf9dcab52e8(), this.__n98e06a8deccf104882abafca() * this.GetScaleX2(), this.__n712bbdef73991d72b993dc05() * this.GetScaleY2()));
                textShape.SetBounds(this.CreateStroke(this.state.__n61ebc25cb677cdf9dcab52e8()));
            }
        }
    }

    /// <summary>
    /// Lays out text at AnchorPt with the state's primary pen. With collectShapes the shapes are
    /// kept in the state's item list for BeginPath2 to place. Otherwise each glyph's source goes
    /// through SaveState and its shape is added to Value at once.
    /// </summary>
    public void AddPolyPolygon(char[] text, int[] advancesX, int[] advancesY, bool collectShapes)
    {
        if (!this.isInitialized)
        {
            this.__n37ec4eedb5c68c12656e5ec7(0);
        }
        this.SetPrimaryPen(this.GetState().__necac11f8e5590b5bd97c59a9(true));
        this.state = (ObjectGroupState)((PageView)this.GetState()).GetCurrent();
        // The layouter's horizontal factor is ratio X times bdam, and a negative ratio Y flips its
        // sign; e.g. ratio (2, -1) with bdam 1 gives -2.
        Offset2D ratio = this.state.GetRatio();
        if (ratio.GetY() < 0f)
        {
            Offset2D negativeRatio = this.state.GetRatio();
            this.bucu.__nf522c0c69f31cfc634c31601((0f - negativeRatio.GetX()) * this.state.GetEffects().bdam());
        }
        else
        {
            Offset2D positiveRatio = this.state.GetRatio();
            this.bucu.__nf522c0c69f31cfc634c31601(positiveRatio.GetX() * this.state.GetEffects().bdam());
        }
        float glyphSize = this.GetPrimaryPen().Size();
        Offset2D scaleRatio = this.state.GetRatio();
        // Rise is glyph size times ratio Y times bdao; e.g. size 10, ratio Y 0.5 and bdao 2 give
        // 10.
        float rise = glyphSize * scaleRatio.GetY() * this.state.GetEffects().bdao();
        this.renderer.__ncce4630a744bc5338d82e51d(rise, true);
        // Vertical style selects layout mode 3, and every other style selects mode 0.
        if (this.state.GetStyle() == ModeCode.Vertical)
        {
            this.bucu.__ndf87e43590884c6c7bf0fed0(3);
        }
        else
        {
            this.bucu.__ndf87e43590884c6c7bf0fed0(0);
        }
        FontGlyph glyph = this.GetPrimaryPen().Clone();
        float x = this.AnchorPt.GetX();
        float y = this.AnchorPt.GetY();
        // Per-glyph advances are used only when the array for the current direction is given;
        // otherwise the layouter places the whole string itself.
        if (this.state.GetStyle() == ModeCode.Horizontal && advancesX != null || this.state.GetStyle() == ModeCode.Vertical && advancesY != null)
        {
            // Characters are placed one by one, so the advance array in use needs at least
            // text.Length entries.
            for (int i = 0; i < text.Length; i++)
            {
                BrushBuilder builder = ((TextLayouter)this.bucu).LayoutChar(text[i], x, y, glyph);
                if (builder != null)
                {
                    builder.__n7ace5b8738355302eb4a6d58(0f - (this.buda + this.state.GetThickness()));
                    if (collectShapes)
                    {
                        TextShape item = builder.CreateBrush(this, true);
                        this.state.GetItems().Add(item);
                    }
                    else
                    {
                        this.SaveState(builder.Source());
                        TextShape shape = builder.CreateBrush(this, true);
                        this.Value.AddChild(shape);
                    }
                    // cdgm holds -buda only while this glyph's advance is applied, and its earlier
                    // value is restored right after.
                    float savedValue = this.bucu.cdgl();
                    this.bucu.cdgm(0f - this.buda);
                    Offset2D next = Offset2D.cucy;
                    // The advance is scaled by budc for vertical text and by budb otherwise, and
                    // the vertical call passes y before x. Example: advancesX[i] 500 with budb
                    // 0.01 passes 5.
                    if (this.state.GetStyle() == ModeCode.Vertical)
                    {
                        next = this.bucu.__n2a5ba12eb124c1e7d62a2a98(y, x, advancesY[i] * this.budc, 0f);
                    }
                    else
                    {
                        next = this.bucu.__n2a5ba12eb124c1e7d62a2a98(x, y, advancesX[i] * this.budb, 0f);
                    }
                    x = next.GetX();
                    y = next.GetY();
                    this.bucu.cdgm(savedValue);
                }
            }
            // The pen position after the last glyph becomes the new anchor.
            this.AnchorPt.SetX(x);
            this.AnchorPt.SetY(y);
            return;
        }
        // On this path every builder gets the offset bdak, and cdgm holds buda while the shapes
        // are emitted until it is restored below.
        IList<BrushBuilder> list = ((TextLayouter)this.bucu).LayoutText(text, x, y, glyph);
        float previousValue = this.bucu.cdgl();
        this.bucu.cdgm(this.buda);
        if (list.Count > 0)
        {
            if (collectShapes)
            {
                foreach (BrushBuilder entry in list)
                {
                    entry.__n7ace5b8738355302eb4a6d58(this.state.GetEffects().bdak());
                    TextShape item = entry.CreateBrush(this, true);
                    this.state.GetItems().Add(item);
                }
            }
            else
            {
                foreach (BrushBuilder entry in list)
                {
                    entry.__n7ace5b8738355302eb4a6d58(this.state.GetEffects().bdak());
                    this.SaveState(entry.Source());
                    TextShape shape = entry.CreateBrush(this, true);
                    this.Value.AddChild(shape);
                }
            }
        }
        this.bucu.cdgm(previousValue);
        // UpdateCurrentPoint moves the anchor for this path, where the per-glyph path above sets
        // it directly.
        this.UpdateCurrentPoint();
    }

    /// <summary>
    /// Appends an arc of the ellipse in bounds to the pending segments as Bezier segments and
    /// leaves AnchorPt at endPoint. Equal points give the full ellipse and set budh. Throws
    /// ArgumentException when either point is the center, because no angle can be taken there.
    /// </summary>
    public void AddArcSegment(FloatRect bounds, Offset2D startPoint, Offset2D endPoint, bool clockwise)
    {
        if (!this.isInitialized)
        {
            this.__n37ec4eedb5c68c12656e5ec7(0);
        }
        if (!this.budg)
        {
            this.budg = true;
        }
        FloatRect rect = new FloatRect(bounds.GetX(), bounds.GetY(), bounds.GetWidth(), bounds.GetHeight());
        EllipseArcConverter converter = null;
        if (startPoint.Equals(endPoint))
        {
            converter = new EllipseArcConverter(rect);
            this.budh = true;
        }
        else
        {
            Offset2D center = new Offset2D(bounds.GetX() + bounds.GetWidth() / 2f, bounds.GetY() + bounds.GetHeight() / 2f);
            if (center.Equals(startPoint) || center.Equals(endPoint))
            {
                throw new ArgumentException(ResourceStrings2.GetString(-922791605));
            }
            // Both angles are measured around the center and brought into 0 to 360 before the
            // sweep is taken, so -90 becomes 270.
            float startAngle = LayoutMath.AngleSpanBetween(center.GetX(), center.GetY(), startPoint.GetX(), startPoint.GetY());
            float endAngle = LayoutMath.AngleSpanBetween(center.GetX(), center.GetY(), endPoint.GetX(), endPoint.GetY());
            if (endAngle < 0f)
            {
                endAngle += 360f;
            }
            if (startAngle < 0f)
            {
                startAngle += 360f;
            }
            // The sweep runs from start to end and wraps past 360 when the arc crosses zero, for
            // example start 30 and end 120, or start 300 and end 30, give a 90 degree sweep.
            endAngle -= startAngle;
            if (endAngle < 0f)
            {
                endAngle += 360f;
            }
            // Counter-clockwise arcs sweep the other way round, still from startPoint to endPoint,
            // e.g. a 90 degree sweep becomes -270.
            if (!clockwise && endAngle > 0f)
            {
                endAngle -= 360f;
            }
            // The converter receives the normalised start angle and the signed sweep.
            converter = new EllipseArcConverter(rect, startAngle, endAngle);
        }
        CubicCurve[] array = converter.ToCurves();
        foreach (CubicCurve curve in array)
        {
            BezierSegment item = new BezierSegment(curve);
            this.budp.Add(item);
        }
        this.AnchorPt.SetX(endPoint.GetX());
        this.AnchorPt.SetY(endPoint.GetY());
    }

    /// <summary>
    /// The anchor is divided by budb and budc for the base call and multiplied back afterwards.
    /// Example: anchor (20, 10) with budb 2 and budc 0.5 is (10, 20) during the call, so any move
    /// the base call makes to it is scaled by those factors.
    /// </summary>
    public override void AddCurvePoints(float[] points, bool closed)
    {
        if (!this.isInitialized)
        {
            this.__n37ec4eedb5c68c12656e5ec7(0);
        }
        if (!this.budg)
        {
            this.budg = true;
        }
        this.AnchorPt = new Offset2D(this.AnchorPt.GetX() / this.budb, this.AnchorPt.GetY() / this.budc);
        base.AddCurvePoints(points, closed);
        this.AnchorPt = new Offset2D(this.AnchorPt.GetX() * this.budb, this.AnchorPt.GetY() * this.budc);
    }

    /// <summary>
    /// Adds a polyline through the base class. budk equals closed only for the length of the call,
    /// DirtyFlag is set, and the anchor is scaled down and back up as in AddCurvePoints.
    /// </summary>
    public void AddPoints(float[] points, bool closed)
    {
        if (!this.isInitialized)
        {
            this.__n37ec4eedb5c68c12656e5ec7(0);
        }
        if (!this.budg)
        {
            this.budg = true;
        }
        bool previousClosed = this.budk;
        this.budk = closed;
        this.DirtyFlag = true;
        this.AnchorPt = new Offset2D(this.AnchorPt.GetX() / this.budb, this.AnchorPt.GetY() / this.budc);
        base.AddPolyline(points);
        this.AnchorPt = new Offset2D(this.AnchorPt.GetX() * this.budb, this.AnchorPt.GetY() * this.budc);
        this.budk = previousClosed;
    }

    /// <summary>
    /// Builds a closed figure from an arc of the ellipse in arcCenterRegion plus a straight line
    /// from startPoint to endPoint, or a full ellipse when the points are equal. With
    /// addCompleteArc the figure is queued on the path and AnchorPt moves to the region's X and Y;
    /// otherwise it is drawn at once. Throws ArgumentException when either point is the center.
    /// </summary>
    public void AddCurveSegment(FloatRect arcCenterRegion, Offset2D startPoint, Offset2D endPoint, bool addCompleteArc)
    {
        if (!this.isInitialized)
        {
            this.__n37ec4eedb5c68c12656e5ec7(0);
        }
        PathGeometry3 item = new PathGeometry3();
        item.SetClosed(true);
        FloatRect rect = new FloatRect(arcCenterRegion.GetX(), arcCenterRegion.GetY(), arcCenterRegion.GetWidth(), arcCenterRegion.GetHeight());
        if (startPoint.Equals(endPoint))
        {
            EllipseArcConverter fullConverter = new EllipseArcConverter(rect);
            CubicCurve[] array = fullConverter.ToCurves();
            foreach (CubicCurve curve in array)
            {
                BezierSegment segment = new BezierSegment(curve);
                item.AddChild(segment);
            }
        }
        else
        {
            Offset2D center = new Offset2D(arcCenterRegion.GetX() + arcCenterRegion.GetWidth() / 2f, arcCenterRegion.GetY() + arcCenterRegion.GetHeight() / 2f);
            if (center.Equals(startPoint) || center.Equals(endPoint))
            {
                throw new ArgumentException(ResourceStrings2.GetString(-922791605));
            }
            float startAngle = LayoutMath.AngleSpanBetween(center.GetX(), center.GetY(), startPoint.GetX(), startPoint.GetY());
            float endAngle = LayoutMath.AngleSpanBetween(center.GetX(), center.GetY(), endPoint.GetX(), endPoint.GetY());
            if (endAngle < 0f)
            {
                endAngle += 360f;
            }
            if (startAngle < 0f)
            {
                startAngle += 360f;
            }
            // A start angle below the end angle makes the two trade places, with the old end
            // lowered by 360. Example: start 30 and end 120 reach the converter as 30 and -240,
            // while start 120 and end 30 reach it as 30 and 120.
            if (startAngle < endAngle)
            {
                float swap = endAngle;
                endAngle = startAngle;
                startAngle = swap - 360f;
            }
            EllipseArcConverter arcConverter = new EllipseArcConverter(rect, endAngle, startAngle);
            CubicCurve[] curves = arcConverter.ToCurves();
            foreach (CubicCurve curve in curves)
            {
                BezierSegment segment = new BezierSegment(curve);
                item.AddChild(segment);
            }
            // This straight line from startPoint to endPoint follows the arc curves inside the
            // figure.
            PointSequence3 chord = new PointSequence3(new float[4]
            {
                startPoint.GetX(),
                startPoint.GetY(),
                endPoint.GetX(),
                endPoint.GetY()
            });
            item.AddChild(chord);
        }
        if (addCompleteArc)
        {
            // Queuing marks the path open through budg, so a later BeginPath2 saves it.
            if (!this.budg)
            {
                this.budg = true;
            }
            this.AddToPath(item);
            this.AnchorPt.SetX(arcCenterRegion.GetX());
            this.AnchorPt.SetY(arcCenterRegion.GetY());
        }
        else
        {
            this.DrawFigure(item);
        }
    }

    /// <summary>
    /// Adds the full ellipse that EllipseArcConverter builds for r as one closed figure. It is
    /// either queued on the path with the anchor at r's X and Y, or drawn at once.
    /// </summary>
    public void AddRegion(FloatRect r, bool addToPath)
    {
        if (!this.isInitialized)
        {
            this.__n37ec4eedb5c68c12656e5ec7(0);
        }
        EllipseArcConverter converter = new EllipseArcConverter(new FloatRect(r.GetX(), r.GetY(), r.GetWidth(), r.GetHeight()));
        PathGeometry3 item = new PathGeometry3();
        item.SetClosed(true);
        CubicCurve[] array = converter.ToCurves();
        foreach (CubicCurve curve in array)
        {
            BezierSegment segment = new BezierSegment(curve);
            item.AddChild(segment);
        }
        if (addToPath)
        {
            this.AddToPath(item);
            this.AnchorPt.SetX(r.GetX());
            this.AnchorPt.SetY(r.GetY());
        }
        else
        {
            this.DrawFigure(item);
        }
    }

    /// <summary>
    /// Works like AddRegion, but the figure is the rectangle outline from
    /// PathGeometry3.FromRectangle.
    /// </summary>
    public void AddPathOutline(FloatRect r, bool addToPath)
    {
        if (!this.isInitialized)
        {
            this.__n37ec4eedb5c68c12656e5ec7(0);
        }
        PathGeometry3 item = PathGeometry3.FromRectangle(new FloatRect(r.GetX(), r.GetY(), r.GetWidth(), r.GetHeight()));
        item.SetClosed(true);
        if (addToPath)
        {
            this.AddToPath(item);
            this.AnchorPt.SetX(r.GetX());
            this.AnchorPt.SetY(r.GetY());
        }
        else
        {
            this.DrawFigure(item);
        }
    }

    /// <summary>
    /// Builds a closed rounded rectangle from four straight edges, taken top, right, bottom and
    /// left, each shortened by dw horizontally and dh vertically. One cubic corner joins each pair
    /// of edges, with its control points lying dw * num and dh * num from the rectangle's corner.
    /// </summary>
    public void AddEllipse(FloatRect r, float dw, float dh, bool addToPath)
    {
        if (!this.isInitialized)
        {
            this.__n37ec4eedb5c68c12656e5ec7(0);
        }
        PathGeometry3 item = new PathGeometry3();
        item.SetClosed(true);
        float num = 0.4477f;
        // Example: r (0, 0, 100, 50) with dw and dh of 10 gives a top edge from (10, 0) to (90,
        // 0). The first corner runs from (90, 0) to (100, 10) with control points (95.523, 0) and
        // (100, 4.477).
        PointSequence3 line = new PointSequence3(new float[4]
        {
            r.GetX() + dw,
            r.GetY(),
            r.GetX() + r.GetWidth() - dw,
            r.GetY()
        });
        item.AddChild(line);
        BezierSegment corner = new BezierSegment(new Vector3D2[]
        {
            new Vector3D2(r.GetX() + r.GetWidth() - dw, r.GetY()),
            new Vector3D2(r.GetX() + r.GetWidth() - dw * num, r.GetY()),
            new Vector3D2(r.GetX() + r.GetWidth(), r.GetY() + dh * num),
            new Vector3D2(r.GetX() + r.GetWidth(), r.GetY() + dh)
        });
        item.AddChild(corner);
        line = new PointSequence3(new float[4]
        {
            r.GetX() + r.GetWidth(),
            r.GetY() + dh,
            r.GetX() + r.GetWidth(),
            r.GetY() + r.GetHeight() - dh
        });
        item.AddChild(line);
        corner = new BezierSegment(new Vector3D2[]
        {
            new Vector3D2(r.GetX() + r.GetWidth(), r.GetY() + r.GetHeight() - dh),
            new Vector3D2(r.GetX() + r.GetWidth(), r.GetY() + r.GetHeight() - dh * num),
            new Vector3D2(r.GetX() + r.GetWidth() - dw * num, r.GetY() + r.GetHeight()),
            new Vector3D2(r.GetX() + r.GetWidth() - dw, r.GetY() + r.GetHeight())
        });
        item.AddChild(corner);
        line = new PointSequence3(new float[4]
        {
            r.GetX() + r.GetWidth() - dw,
            r.GetY() + r.GetHeight(),
            r.GetX() + dw,
            r.GetY() + r.GetHeight()
        });
        item.AddChild(line);
        corner = new BezierSegment(new Vector3D2[]
        {
            new Vector3D2(r.GetX() + dw, r.GetY() + r.GetHeight()),
            new Vector3D2(r.GetX() + dw * num, r.GetY() + r.GetHeight()),
            new Vector3D2(r.GetX(), r.GetY() + r.GetHeight() - dh * num),
            new Vector3D2(r.GetX(), r.GetY() + r.GetHeight() - dh)
        });
        item.AddChild(corner);
        line = new PointSequence3(new float[4]
        {
            r.GetX(),
            r.GetY() + r.GetHeight() - dh,
            r.GetX(),
            r.GetY() + dh
        });
        item.AddChild(line);
        corner = new BezierSegment(new Vector3D2[]
        {
            new Vector3D2(r.GetX(), r.GetY() + dh),
            new Vector3D2(r.GetX(), r.GetY() + dh * num),
            new Vector3D2(r.GetX() + dw * num, r.GetY()),
            new Vector3D2(r.GetX() + dw, r.GetY())
        });
        item.AddChild(corner);
        // As with the other shapes, queuing puts the anchor at r's X and Y; drawing leaves the
        // anchor untouched.
        if (addToPath)
        {
            this.AddToPath(item);
            this.AnchorPt.SetX(r.GetX());
            this.AnchorPt.SetY(r.GetY());
        }
        else
        {
            this.DrawFigure(item);
        }
    }

    /// <summary>
    /// Builds a closed wedge: a line from startPoint to the center, then the arc curves, then a
    /// line from the center to endPoint. Angles are reordered as in AddCurveSegment. The figure is
    /// queued with the anchor at bounds' X and Y, or drawn at once. Throws ArgumentException when
    /// either point is the center.
    /// </summary>
    public void AddLineSegment(FloatRect bounds, Offset2D startPoint, Offset2D endPoint, bool addToPath)
    {
        if (!this.isInitialized)
        {
            this.__n37ec4eedb5c68c12656e5ec7(0);
        }
        PathGeometry3 item = new PathGeometry3();
        FloatRect rect = new FloatRect(bounds.GetX(), bounds.GetY(), bounds.GetWidth(), bounds.GetHeight());
        Offset2D center = new Offset2D(bounds.GetX() + bounds.GetWidth() / 2f, bounds.GetY() + bounds.GetHeight() / 2f);
        if (center.Equals(startPoint) || center.Equals(endPoint))
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922791605));
        }
        float startAngle = LayoutMath.AngleSpanBetween(center.GetX(), center.GetY(), startPoint.GetX(), startPoint.GetY());
        float endAngle = LayoutMath.AngleSpanBetween(center.GetX(), center.GetY(), endPoint.GetX(), endPoint.GetY());
        PointSequence3 closingLine = new PointSequence3(new float[4]
        {
            center.GetX(),
            center.GetY(),
            endPoint.GetX(),
            endPoint.GetY()
        });
        PointSequence3 openingLine = new PointSequence3(new float[4]
        {
            startPoint.GetX(),
            startPoint.GetY(),
            center.GetX(),
            center.GetY()
        });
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
            float swap = endAngle;
            endAngle = startAngle;
            startAngle = swap - 360f;
        }
        EllipseArcConverter converter = new EllipseArcConverter(rect, endAngle, startAngle);
        CubicCurve[] curves = converter.ToCurves();
        item.AddChild(openingLine);
        foreach (CubicCurve curve in curves)
        {
            BezierSegment segment = new BezierSegment(curve);
            item.AddChild(segment);
        }
        item.AddChild(closingLine);
        if (addToPath)
        {
            this.AddToPath(item);
            this.AnchorPt.SetX(bounds.GetX());
            this.AnchorPt.SetY(bounds.GetY());
        }
        else
        {
            this.DrawFigure(item);
        }
    }

    /// <summary>
    /// Starts a drawing pass. It reloads the state and sets budb and budc to the context's
    /// GetOpacity2 times the effects' bdam and bdao, and buda to bdak. Rotation and ScaleX are
    /// copied from the context effect, and Keys is replaced by a single fresh Value node.
    /// </summary>
    public override void __n37ec4eedb5c68c12656e5ec7(int mode)
    {
        this.state = (ObjectGroupState)((PageView)this.GetState()).GetCurrent();
        this.budb = ((CanvasNode)this.GetState().GetContext()).GetOpacity2() * this.state.GetEffects().bdam();
        this.budc = ((CanvasNode)this.GetState().GetContext()).GetOpacity2() * this.state.GetEffects().bdao();
        this.SetRotation(this.GetState().GetContext().GetEffect().__n92e483de7ce1e527c16fba22());
        this.SetScaleX(this.GetState().GetContext().GetEffect().__n45ccea35902016d12145d014());
        this.buda = this.state.GetEffects().bdak();
        this.Keys.Clear();
        this.Value = new VisitableNode2();
        // Value's transform comes from the effects' bdai offset scaled by budb and budc, combined
        // through ayoh with a transform built from budb and budc; buby holds the same object.
        // Example: bdai (5, 5) with budb 2 and budc 3 gives 10 and 15.
        Transform2 transform = new Transform2();
        transform.ayog(this.state.GetEffects().bdai().GetX() * this.budb, this.state.GetEffects().bdai().GetY() * this.budc);
        Transform2 scaling = new Transform2();
        scaling.ayof(this.budb, this.budc);
        transform.ayoh(scaling);
        this.Value.SetCurrent(transform);
        this.buby = transform;
        // A single handler group is nested as it is. Several groups are merged by moving each
        // child into one new group, so every child must be a PathGeometry3 or the cast throws.
        // When only eowi has entries the list is empty, and no nested entity is set.
        if (this.state.GetHandler() != null)
        {
            if (this.state.GetHandler().eowg().Count > 0 || this.state.GetHandler().eowi().Count > 0)
            {
                IList<ShapeGroup> list = this.state.GetHandler().eowg();
                if (list.Count == 1)
                {
                    this.Value.SetNestedEntity(list[0]);
                }
                else
                {
                    ShapeGroup item = new ShapeGroup();
                    foreach (ShapeGroup group in list)
                    {
                        for (int i = 0; i < group.ChildCount(); i++)
                        {
                            PathGeometry3 figure = (PathGeometry3)group[i];
                            item.AddChild(figure);
                        }
                        this.Value.SetNestedEntity(item);
                    }
                }
            }
        }
        // isInitialized is set last, once Value is in Keys.
        this.Keys.Add(this.Value);
        this.isInitialized = true;
    }

    /// <summary>
    /// Clearing the flag makes the next Add call rebuild Value and Keys before it adds anything.
    /// </summary>
    public override IList<VisitableNode2> GetValueList()
    {
        this.isInitialized = false;
        return base.GetValueList();
    }

    /// <summary>
    /// Drops the current figure and re-runs setup, which gives a fresh Value node.
    /// </summary>
    public override void SetDashArray(float[] dashes)
    {
        this.RemoveFigure();
        this.__n37ec4eedb5c68c12656e5ec7(0);
    }

    /// <summary>
    /// SaveState sets the glyph's brushes, drawing mode and tracking from the current state.
    /// </summary>
    public void ApplyPen(FontGlyph glyph)
    {
        this.SaveState(glyph);
    }

    /// <summary>
    /// True only between a setup run and the next GetValueList call.
    /// </summary>
    public bool IsPathClosed()
    {
        return this.isInitialized;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ITextRenderer GetPathData()
    {
        return this.renderer;
    }

    /// <summary>
    /// Styles a group from the current state. It applies an ayoi transform of -buda when buda is
    /// nonzero. It adds a fill brush and PolygonFillMode when the state's anchor brush is set, and
    /// a pen when __n61ebc25cb677cdf9dcab52e8 is set.
    /// </summary>
    protected internal void BuildGeometry(ShapeGroup group)
    {
        this.state = (ObjectGroupState)((PageView)this.GetState()).GetCurrent();
        this.buda = this.state.GetEffects().bdak();
        if (this.buda != 0f)
        {
            Transform2 item = new Transform2();
            item.ayoi(0.0 - this.buda);
            group.SetCurrent(item);
        }
        if (this.state.GetAnchor() != null)
        {
            if (this.state.__n61ebc25cb677cdf9dcab52e8() != null && this.bucd != null)
            {
                this.bucd.__n863b6e90e44488de331adf7f(this.state.__n61ebc25cb677cdf9dcab52e8());
            }
            group.__na2028729eeacc9e341b77e27(BrushFactory.CreateBrushWithScale(this.state.GetAnchor(), this.state.__n61ebc25cb677cdf9dcab52e8(), this.__n98e06a8deccf104882abafca() * this.GetScaleX2(), this.__n712bbdef73991d72b993dc05() * this.GetScaleY2()));
            group.SetClip((PolygonFillMode)this.state.GetBlendMode());
        }
        if (this.state.__n61ebc25cb677cdf9dcab52e8() != null)
        {
            // Pen width is the state's scale over |budd|, so scale 3 with budd -1.5 gives 2. The
            // start cap also serves as the end cap, and the state's font, when set, supplies the
            // dash pattern.
            float width = this.state.GetScale() / Math.Abs(this.budd);
            PenSettings pen = new PenSettings(BrushFactory.CreateBrushWithScale(this.state.__n61ebc25cb677cdf9dcab52e8(), null, this.budd, this.bude), width);
            pen.SetStartCap((LineCap3)CodeMapping2.GetFlag(this.state.__n8f1bdafe3a3293dddc9e287c()));
            pen.SetEndCap(pen.GetStartCap());
            pen.SetCustomEndCap((LineJoinStyle)OffsetTables.GetTertiaryOffset(this.state.GetMaterial()));
            pen.SetMiterLimit(this.state.__n0be9fc2c1ad171795fffca29());
            if (this.state.GetFont() != null)
            {
                float[] arr = this.state.GetFont().__n6381ab7b527d67f046204723(1f, 1f);
                pen.SetDashPattern(arr);
            }
            group.__n19e5a9addd6a0a6ef4851aa5(pen);
        }
    }

    /// <summary>
    /// Copies both brushes onto glyph and picks its mode from which of them are present: fill only,
    /// stroke only, both, or Invisible when neither is.
    /// </summary>
    protected internal override void SaveState(FontGlyph glyph)
    {
        this.state = (ObjectGroupState)((PageView)this.GetState()).GetCurrent();
        glyph.SetRangeStart(this.state.GetAnchor());
        glyph.SetRangeEnd(this.state.__n61ebc25cb677cdf9dcab52e8());
        if (this.state.GetAnchor() != null && this.state.__n61ebc25cb677cdf9dcab52e8() == null)
        {
            glyph.SetMode(ActionCode.Fill);
        }
        else if (this.state.GetAnchor() == null && this.state.__n61ebc25cb677cdf9dcab52e8() != null)
        {
            glyph.SetMode(ActionCode.Stroke);
        }
        else if (this.state.GetAnchor() != null && this.state.__n61ebc25cb677cdf9dcab52e8() != null)
        {
            glyph.SetMode(ActionCode.FillStroke);
        }
        else
        {
            glyph.SetMode(ActionCode.Invisible);
        }
        // Tracking is the state's scale, or glyph size times radius when radius is nonzero,
        // divided by |budd|; e.g. size 12, radius 0.5 and budd 2 give 3.
        float num = this.state.GetScale();
        if (this.state.GetRadius() != 0f)
        {
            num = glyph.Size() * this.state.GetRadius();
        }
        glyph.SetTracking(num / Math.Abs(this.budd));
    }

    /// <summary>
    /// Queues a finished figure for the next Save and sets budh. Pending segments are left as they
    /// are.
    /// </summary>
    private void AddToPath(PathGeometry3 figure)
    {
        this.falj.Add(figure);
        this.budh = true;
    }

    /// <summary>
    /// Draws one figure at once: pending segments are discarded, and the figure gets its own group,
    /// which BuildGeometry styles and which is placed like the groups in BeginPath2.
    /// </summary>
    private void DrawFigure(PathGeometry3 figure)
    {
        this.budp.Clear();
        ShapeGroup item = new ShapeGroup();
        item.AddChild(figure);
        this.BuildGeometry(item);
        if (this.Value.__n85d7affde94dbc39d11de3a6() != null)
        {
            this.Value.AddChild(item);
        }
        else
        {
            item.SetCurrent(this.Value.GetCurrent().ayos());
            ((PageView)this.GetState()).erqu.AddChild(item);
        }
    }
}
