/*
 * Builds vector drawing output from path, shape and text calls, collecting geometry into pages of
 * ShapeStyle; alongside sit a locked two-way string/id table, a four-byte ARGB color holder and
 * small parser helpers. SelectionTool keeps pending segments in budp; Stroke groups them into
 * PointChain entries in cenv, Save wraps cenv into a CompositeNode set as (or appended under) the
 * current state's payload, and BeginPath2 styles that payload and adds it to the current page
 * (Value). Drawing and text methods lazily start a page through __n37ec4eedb5c68c12656e5ec7, which
 * derives the scale factors budb and budc and sets pageStarted. GetValueList clears pageStarted,
 * so the next drawing call opens a fresh page.
 */
using System.Collections.Generic;

internal sealed class SelectionTool : DrawingTool, IPathBuilder
{
    private IGraphicsState2 state;

    private bool pageStarted;

    public SelectionTool(IDocumentState documentState)
        : base(documentState)
    {
        // The cast requires documentState to be a MapEditor; a different type throws
        // InvalidCastException here and in every later GetState cast. Later methods re-read state
        // from GetCurrent before use, so this cached value only lasts until the first such call.
        state = ((MapEditor)documentState).GetCurrent();
        // The layouter receives this tool, which implements IPathBuilder, so text layout can call
        // back into the same path-building state.
        bucu = new TextLayouter(this);
        AnchorPt = new Offset2D(0f, 0f);
    }

    public override void __n709ebab9108493d3d4753fd6()
    {
        if (!pageStarted)
        {
            __n37ec4eedb5c68c12656e5ec7(0);
        }
        // After making sure a page exists, the path state is reset: both pending lists are
        // emptied, budg is set and budh cleared, and the state's payload is dropped, so segments
        // from an earlier path cannot reach the next Save.
        state = ((MapEditor)GetState()).GetCurrent();
        budp.Clear();
        budg = true;
        budh = false;
        cenv.Clear();
        ((EntityCollection4)(object)state).SetPayload(null);
    }

    public override void Stroke()
    {
        // budh is set even when nothing is pending, so a stroke call is recorded before the early
        // return.
        budh = true;
        if (budp.Count < 1)
        {
            return;
        }
        PointChain chain = new PointChain();
        // WeightedCurve entries build up the current chain; a Point3 closes that chain, stores it,
        // and is then added on its own. Example: [c1, c2, p, c3] gives cenv a closed chain(c1,
        // c2), then p, then an open chain(c3). Any other entry type is not copied and is discarded
        // by the Clear below.
        foreach (IEquatableValue current in budp)
        {
            if (current is WeightedCurve)
            {
                chain.GetPoints().Add((WeightedCurve)current);
            }
            else if (current is Point3)
            {
                if (chain.GetPoints().Count > 0)
                {
                    chain.CloseShape();
                    cenv.Add(chain);
                    chain = new PointChain();
                }
                cenv.Add((Point3)current);
            }
        }
        // The trailing chain is added without CloseShape, so only chains ended by a Point3 are
        // closed.
        if (chain.GetPoints().Count > 0)
        {
            cenv.Add(chain);
        }
        budp.Clear();
    }

    public override void Save()
    {
        state = ((MapEditor)GetState()).GetCurrent();
        // budg is cleared before Stroke so the path counts as finished while pending segments are
        // flushed into cenv.
        budg = false;
        Stroke();
        CompositeNode composite = new CompositeNode();
        foreach (CloneableBase item in cenv)
        {
            composite.Children().Add(item);
        }
        cenv.Clear();
        // An empty composite is dropped. The first non-empty one becomes the payload; later ones
        // are appended as children of that payload, so repeated Save calls nest under a single
        // root.
        if (composite.Children().Count > 0)
        {
            if (((EntityCollection4)(object)state).GetPayload() == null)
            {
                ((EntityCollection4)(object)state).SetPayload(composite);
                return;
            }
            ((EntityCollection4)(object)state).GetPayload().Children().Add(composite);
        }
    }

    public void BeginPath2()
    {
        state = ((MapEditor)GetState()).GetCurrent();
        // An open path is saved first, so segments still pending are part of the payload emitted
        // below.
        if (budg)
        {
            Save();
        }
        // With no payload, or a payload without children, nothing is added to the page and
        // deferred text items stay unprocessed.
        if (((EntityCollection4)(object)state).GetPayload() == null || ((EntityCollection4)(object)state).GetPayload().Children().Count == 0)
        {
            return;
        }
        PayloadHolderBase payload = ((EntityCollection4)(object)state).GetPayload();
        ApplyStyle(payload);
        Value.GetChildList().Add(payload);
        if (((EntityCollection4)(object)state).GetItems().Count <= 0)
        {
            return;
        }
        // Text items queued by AddPolyPolygon with deferred set get their glyph style applied only
        // here, after the geometry has been added. The item list is not cleared in this method.
        foreach (BrushBuilder item in ((EntityCollection4)(object)state).GetItems())
        {
            SaveState(item.Source());
        }
    }

    public void AddPolyPolygon(char[] text, int[] xAdvances, int[] yAdvances, bool deferred)
    {
        if (!pageStarted)
        {
            __n37ec4eedb5c68c12656e5ec7(0);
        }
        // The primary pen is refreshed from the graphics state before the layouter scale is set,
        // because font height below is computed from this pen's size.
        SetPrimaryPen(GetState().__necac11f8e5590b5bd97c59a9(true));
        state = ((MapEditor)GetState()).GetCurrent();
        // With a negative Y ratio the X scale passed to the layouter is negated, so its sign stays
        // tied to the Y direction.
        if (state.GetRatio().GetY() < 0f)
        {
            bucu.__nf522c0c69f31cfc634c31601(-state.GetRatio().GetX() * state.GetEffects().bdam());
        }
        else
        {
            bucu.__nf522c0c69f31cfc634c31601(state.GetRatio().GetX() * state.GetEffects().bdam());
        }
        // Example: pen size 12, Y ratio 1 and bdao 0.5 give a font height of 6.
        float fontHeight = GetPrimaryPen().Size() * state.GetRatio().GetY() * state.GetEffects().bdao();
        cenu.__ncce4630a744bc5338d82e51d(fontHeight, true);
        // The layouter receives mode 3 for CcOpen and mode 0 for any other style.
        if (state.GetStyle() == ModeCode.CcOpen)
        {
            bucu.__ndf87e43590884c6c7bf0fed0(3);
        }
        else
        {
            bucu.__ndf87e43590884c6c7bf0fed0(0);
        }
        FontGlyph glyph = GetPrimaryPen().Clone();
        float x = AnchorPt.GetX();
        float y = AnchorPt.GetY();
        // Per-character placement is used only when the style has its matching advance array:
        // xAdvances for CcNone, yAdvances for CcOpen. The array must hold at least text.Length
        // entries, or indexing throws IndexOutOfRangeException. Every other case falls through to
        // whole-string layout.
        if ((state.GetStyle() == ModeCode.CcNone && xAdvances != null) || (state.GetStyle() == ModeCode.CcOpen && yAdvances != null))
        {
            for (int i = 0; i < text.Length; i++)
            {
                BrushBuilder brush = ((TextLayouter)bucu).LayoutChar(text[i], x, y, glyph);
                if (brush == null)
                {
                    // A character with no brush is skipped without advancing, so the next
                    // character is placed at the same position.
                    continue;
                }
                brush.__n7ace5b8738355302eb4a6d58(buda + state.GetThickness());
                // Deferred brushes wait in the state's item list until BeginPath2 applies
                // SaveState to them; otherwise they are styled and added to the page's stops at
                // once.
                if (deferred)
                {
                    ((EntityCollection4)(object)state).GetItems().Add(brush);
                }
                else
                {
                    SaveState(brush.Source());
                    Value.GetStops().Add(brush);
                }
                // The layouter's cdgl value is swapped for buda only around the advance call and
                // restored afterwards, so later layout keeps the previous setting.
                float savedValue = bucu.cdgl();
                bucu.cdgm(buda);
                // In CcOpen mode the coordinates are passed swapped and the Y advance is scaled by
                // budc; otherwise the X advance is scaled by budb. Example: xAdvances[i] = 10 with
                // budb = 0.5 advances by 5 units.
                Offset2D position = ((state.GetStyle() != ModeCode.CcOpen) ? bucu.__n2a5ba12eb124c1e7d62a2a98(x, y, (float)xAdvances[i] * budb, 0f) : bucu.__n2a5ba12eb124c1e7d62a2a98(y, x, (float)yAdvances[i] * budc, 0f));
                x = position.GetX();
                y = position.GetY();
                bucu.cdgm(savedValue);
            }
            // The anchor is written only once, after the loop, from the final advanced position.
            AnchorPt.SetX(x);
            AnchorPt.SetY(y);
            return;
        }
        // Whole-string layout gives each brush bdak, whereas the per-character path above uses
        // buda plus the state's thickness.
        IList<BrushBuilder> list = ((TextLayouter)bucu).LayoutText(text, x, y, glyph);
        float previousValue = bucu.cdgl();
        bucu.cdgm(buda);
        if (list.Count > 0)
        {
            if (deferred)
            {
                foreach (BrushBuilder item in list)
                {
                    item.__n7ace5b8738355302eb4a6d58(state.GetEffects().bdak());
                    ((EntityCollection4)(object)state).GetItems().Add(item);
                }
            }
            else
            {
                foreach (BrushBuilder item2 in list)
                {
                    item2.__n7ace5b8738355302eb4a6d58(state.GetEffects().bdak());
                    SaveState(item2.Source());
                    Value.GetStops().Add(item2);
                }
            }
        }
        bucu.cdgm(previousValue);
        // In this branch the anchor is updated by SyncPosition rather than by setting AnchorPt
        // directly.
        SyncPosition();
    }

    public void AddArcSegment(FloatRect bounds, Offset2D start, Offset2D end, bool forward)
    {
        if (!pageStarted)
        {
            __n37ec4eedb5c68c12656e5ec7(0);
        }
        // Adding an arc marks the path as open, so a later BeginPath2 saves it first.
        if (!budg)
        {
            budg = true;
        }
        // Equal start and end points give full-bounds geometry instead of an arc, with Y moved
        // down by the height. Example: bounds (0, 0, 10, 10) become FloatBounds (0, 10, 10, 10).
        if (start.Equals(end))
        {
            budp.Add(new FloatBounds(bounds.GetX(), bounds.GetY() + bounds.GetHeight(), bounds.GetWidth(), bounds.GetHeight()));
            budh = true;
        }
        else
        {
            // Example: bounds (0, 0, 10, 10) have centre (5, 5). A start or end point exactly on
            // the centre throws ArgumentException before any radius or angle is computed.
            Offset2D center = new Offset2D(bounds.GetX() + bounds.GetWidth() / 2f, bounds.GetY() + bounds.GetHeight() / 2f);
            if (center.Equals(start) || center.Equals(end))
            {
                throw new System.ArgumentException(ResourceStrings2.GetString(-922791605));
            }
            float radius = LayoutMath.DistanceBetweenPoints(center.GetX(), start.GetX(), center.GetY(), start.GetY());
            float startAngle = LayoutMath.AngleSpanBetween(center.GetX(), center.GetY(), start.GetX(), start.GetY());
            float endAngle = LayoutMath.AngleSpanBetween(center.GetX(), center.GetY(), end.GetX(), end.GetY());
            // For the reverse direction both angles are rotated by 180 degrees.
            if (!forward)
            {
                startAngle += 180f;
                endAngle += 180f;
            }
            ArcGeometry item = new ArcGeometry(center.GetX(), center.GetY(), radius, startAngle, endAngle);
            budp.Add(item);
        }
        // The anchor moves to the arc's end point in both branches.
        AnchorPt.SetX(end.GetX());
        AnchorPt.SetY(end.GetY());
    }

    public override void AddCurvePoints(float[] points, bool relative)
    {
        if (!pageStarted)
        {
            __n37ec4eedb5c68c12656e5ec7(0);
        }
        if (!budg)
        {
            budg = true;
        }
        // The anchor is divided into unscaled units for the base call and multiplied back
        // afterwards. Example: anchor (20, -10) with budb 2 and budc -1 becomes (10, 10), then
        // returns to (20, -10). The page start above comes first, so budb and budc are set before
        // this division.
        AnchorPt = new Offset2D(AnchorPt.GetX() / budb, AnchorPt.GetY() / budc);
        base.AddCurvePoints(points, relative);
        AnchorPt = new Offset2D(AnchorPt.GetX() * budb, AnchorPt.GetY() * budc);
    }

    public void AddPoints(float[] points, bool relative)
    {
        if (!pageStarted)
        {
            __n37ec4eedb5c68c12656e5ec7(0);
        }
        if (!budg)
        {
            budg = true;
        }
        // budk takes the caller's relative flag only for the base polyline call and is restored
        // afterwards, so later calls see the earlier value.
        bool previousRelative = budk;
        budk = relative;
        DirtyFlag = true;
        AnchorPt = new Offset2D(AnchorPt.GetX() / budb, AnchorPt.GetY() / budc);
        base.AddPolyline(points);
        AnchorPt = new Offset2D(AnchorPt.GetX() * budb, AnchorPt.GetY() * budc);
        budk = previousRelative;
    }

    public void AddCurveSegment(FloatRect bounds, Offset2D start, Offset2D end, bool addToPath)
    {
        if (!pageStarted)
        {
            __n37ec4eedb5c68c12656e5ec7(0);
        }
        CloneableBase shape = null;
        // The closed shape is either full-bounds geometry or an arc joined by a straight chord
        // from start to end.
        if (start.Equals(end))
        {
            shape = new FloatBounds(bounds.GetX(), bounds.GetY() + bounds.GetHeight(), bounds.GetWidth(), bounds.GetHeight());
        }
        else
        {
            Offset2D center = new Offset2D(bounds.GetX() + bounds.GetWidth() / 2f, bounds.GetY() + bounds.GetHeight() / 2f);
            if (center.Equals(start) || center.Equals(end))
            {
                throw new System.ArgumentException(ResourceStrings2.GetString(-922791605));
            }
            float radius = LayoutMath.DistanceBetweenPoints(center.GetX(), start.GetX(), center.GetY(), start.GetY());
            float startAngle = LayoutMath.AngleSpanBetween(center.GetX(), center.GetY(), start.GetX(), start.GetY());
            float endAngle = LayoutMath.AngleSpanBetween(center.GetX(), center.GetY(), end.GetX(), end.GetY());
            // Both angles are shifted into non-negative range, and the start is raised by 360 when
            // it is below the end, so the arc runs from the end angle up to the start angle.
            // Example: start 30 and end 90 give an arc from 90 to 390.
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
            ArcGeometry item = new ArcGeometry(center.GetX(), center.GetY(), radius, endAngle, startAngle);
            PointChain chain = new PointChain();
            chain.GetPoints().Add(item);
            FloatPair6 item2 = new FloatPair6(new float[4] { start.GetX(), start.GetY(), end.GetX(), end.GetY() });
            chain.GetPoints().Add(item2);
            shape = chain;
        }
        // Only in this method does the add-to-path branch also mark the path open with budg. The
        // anchor is set to the bounds corner, not to the end point.
        if (addToPath)
        {
            if (!budg)
            {
                budg = true;
            }
            AddToCurrentPath(shape);
            AnchorPt.SetX(bounds.GetX());
            AnchorPt.SetY(bounds.GetY());
        }
        else
        {
            AddAsShape(shape);
        }
    }

    public void AddRegion(FloatRect bounds, bool addToPath)
    {
        if (!pageStarted)
        {
            __n37ec4eedb5c68c12656e5ec7(0);
        }
        // Unlike the arc methods, Y is kept as given here rather than shifted by the height.
        FloatBounds shape = new FloatBounds(bounds.GetX(), bounds.GetY(), bounds.GetWidth(), bounds.GetHeight());
        if (addToPath)
        {
            AddToCurrentPath(shape);
            AnchorPt.SetX(bounds.GetX());
            AnchorPt.SetY(bounds.GetY());
        }
        else
        {
            AddAsShape(shape);
        }
    }

    public void AddPathOutline(FloatRect bounds, bool addToPath)
    {
        if (!pageStarted)
        {
            __n37ec4eedb5c68c12656e5ec7(0);
        }
        Frame shape = new Frame(bounds.GetX(), bounds.GetY(), bounds.GetWidth(), bounds.GetHeight());
        if (addToPath)
        {
            AddToCurrentPath(shape);
            AnchorPt.SetX(bounds.GetX());
            AnchorPt.SetY(bounds.GetY());
        }
        else
        {
            AddAsShape(shape);
        }
    }

    public void AddEllipse(FloatRect bounds, float skewX, float skewY, bool addToPath)
    {
        if (!pageStarted)
        {
            __n37ec4eedb5c68c12656e5ec7(0);
        }
        // Same handling as AddPathOutline, but the frame's skew values are set before it is
        // placed.
        Frame shape = new Frame(bounds.GetX(), bounds.GetY(), bounds.GetWidth(), bounds.GetHeight());
        shape.SetSkewX(skewX);
        shape.SetSkewY(skewY);
        if (addToPath)
        {
            AddToCurrentPath(shape);
            AnchorPt.SetX(bounds.GetX());
            AnchorPt.SetY(bounds.GetY());
        }
        else
        {
            AddAsShape(shape);
        }
    }

    public void AddLineSegment(FloatRect bounds, Offset2D start, Offset2D end, bool addToPath)
    {
        if (!pageStarted)
        {
            __n37ec4eedb5c68c12656e5ec7(0);
        }
        CloneableBase shape = null;
        // This builds a pie outline: a line from the centre to the end, an arc from the end back
        // to the start, and a line from the start to the centre. The angles use the same
        // normalisation as AddCurveSegment.
        Offset2D center = new Offset2D(bounds.GetX() + bounds.GetWidth() / 2f, bounds.GetY() + bounds.GetHeight() / 2f);
        if (center.Equals(start) || center.Equals(end))
        {
            throw new System.ArgumentException(ResourceStrings2.GetString(-922791605));
        }
        float radius = LayoutMath.DistanceBetweenPoints(center.GetX(), start.GetX(), center.GetY(), start.GetY());
        float startAngle = LayoutMath.AngleSpanBetween(center.GetX(), center.GetY(), start.GetX(), start.GetY());
        float endAngle = LayoutMath.AngleSpanBetween(center.GetX(), center.GetY(), end.GetX(), end.GetY());
        FloatPair6 item = new FloatPair6(new float[4]
        {
            center.GetX(),
            center.GetY(),
            end.GetX(),
            end.GetY()
        });
        FloatPair6 item2 = new FloatPair6(new float[4]
        {
            start.GetX(),
            start.GetY(),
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
            startAngle += 360f;
        }
        ArcGeometry item3 = new ArcGeometry(center.GetX(), center.GetY(), radius, endAngle, startAngle);
        PointChain chain = new PointChain();
        chain.GetPoints().Add(item);
        chain.GetPoints().Add(item3);
        chain.GetPoints().Add(item2);
        shape = chain;
        if (addToPath)
        {
            AddToCurrentPath(shape);
            AnchorPt.SetX(bounds.GetX());
            AnchorPt.SetY(bounds.GetY());
        }
        else
        {
            AddAsShape(shape);
        }
    }

    public override void __n37ec4eedb5c68c12656e5ec7(int a)
    {
        state = ((MapEditor)GetState()).GetCurrent();
        // budb and budc are the X and Y drawing scales; budc is negated, which flips Y.
        // AddCurvePoints and AddPoints divide by both, and SaveState uses budb for tracking.
        budb = ((CanvasNode)GetState().GetContext()).GetOpacity2() * state.GetEffects().bdam();
        budc = -((CanvasNode)GetState().GetContext()).GetOpacity2() * state.GetEffects().bdao();
        SetRotation(GetState().GetContext().GetEffect().__n92e483de7ce1e527c16fba22());
        SetScaleX(GetState().GetContext().GetEffect().__n45ccea35902016d12145d014());
        buda = state.GetEffects().bdak();
        // Clearing Keys means the list holds only the page created here.
        Keys.Clear();
        ShapeStyle style = new ShapeStyle(ContentW, ContentH);
        style.GetBrush().__ndb2b102f5666d28e42f19755(0f + state.GetEffects().bdai().GetX() * budb);
        // Because budc is negative, this Y origin is measured down from ContentH. Example:
        // ContentH 100, bdai Y of 10 and budc of -1 give 90.
        style.GetBrush().__n05dc9ee1514164d36d255c9a(ContentH + state.GetEffects().bdai().GetY() * budc);
        style.GetBrush().__n7ace5b8738355302eb4a6d58(buda);
        style.GetBrush().__n817f19e5c5e202aa98a37cf9(budb);
        style.GetBrush().__n259c571891aed241c689da62(budc);
        // The handler is attached only when one of its two lists has entries.
        if (((EntityCollection4)(object)state).GetHandler() != null && (((EntityCollection4)(object)state).GetHandler().eowg().Count > 0 || ((EntityCollection4)(object)state).GetHandler().eowi().Count > 0))
        {
            style.SetEffect(((EntityCollection4)(object)state).GetHandler());
        }
        Keys.Add(style);
        Value = style;
        pageStarted = true;
    }

    public override IList<ShapeStyle> GetValueList()
    {
        // Clearing the flag makes the next drawing call start a new page before it adds geometry.
        pageStarted = false;
        return base.GetValueList();
    }

    public override void SetDashArray(float[] dashes)
    {
        // The current page is removed if empty and replaced by a newly started page.
        RemoveEmptyPage();
        __n37ec4eedb5c68c12656e5ec7(0);
    }

    public void ApplyPen(FontGlyph glyph)
    {
        SaveState(glyph);
    }

    public bool IsPathClosed()
    {
        // The result is the page-started flag, not any property of a path.
        return pageStarted;
    }

    protected internal void ApplyStyle(PayloadHolderBase holder)
    {
        state = ((MapEditor)GetState()).GetCurrent();
        // The state's scale is divided by the absolute value of budd, so a negative budd still
        // gives a result with the sign of the scale.
        holder.GetPayload().__na40a1dd6daa17896ae0023df(state.GetScale() / System.Math.Abs(budd));
        holder.GetPayload().__nc55503cbf7c1521225b519ca(state.__n8f1bdafe3a3293dddc9e287c());
        holder.GetPayload().__ne1c0ac2a1b3b32731ed385be(state.GetMaterial());
        holder.GetPayload().__n723a2d7061c8aee35dde72ad((int)state.__n0be9fc2c1ad171795fffca29());
        // The flag starts false and is set true only at the end, when the state's second optional
        // value is present.
        holder.GetPayload().__n18cc346bc923a12a3b443956(false);
        if (state.GetFont() != null)
        {
            float[] pattern = state.GetFont().__n6381ab7b527d67f046204723(1f, 1f);
            holder.GetPayload().__n7d858113ee8d3eb934279d1b(pattern);
        }
        // When an anchor is present, the payload gets it plus a resource string, which is replaced
        // by a different one when the blend mode is GmFont.
        if (state.GetAnchor() != null)
        {
            holder.GetPayload().__nb0cc099aff51739bd25535a3(true);
            if (state.__n61ebc25cb677cdf9dcab52e8() != null && bucd != null)
            {
                bucd.__n863b6e90e44488de331adf7f(state.__n61ebc25cb677cdf9dcab52e8());
            }
            holder.GetPayload().__n1ee5514a79e24fb04360e472(state.GetAnchor());
            holder.GetPayload().__nc6d647aa3bda26a0ae005afe(ResourceStrings2.GetString(-922792658));
            if (state.GetBlendMode() == aaay.GmFont)
            {
                holder.GetPayload().__nc6d647aa3bda26a0ae005afe(ResourceStrings2.GetString(-922791559));
            }
        }
        if (state.__n61ebc25cb677cdf9dcab52e8() != null)
        {
            holder.GetPayload().__n18cc346bc923a12a3b443956(true);
            holder.GetPayload().__na2b135b2369c880cd05099a3(state.__n61ebc25cb677cdf9dcab52e8());
        }
    }

    protected internal override void SaveState(FontGlyph glyph)
    {
        state = ((MapEditor)GetState()).GetCurrent();
        // Both optional state values are copied onto the glyph first; the mode chosen below
        // depends only on which of them are non-null.
        glyph.SetRangeStart(state.GetAnchor());
        glyph.SetRangeEnd(state.__n61ebc25cb677cdf9dcab52e8());
        if (state.GetAnchor() != null && state.__n61ebc25cb677cdf9dcab52e8() == null)
        {
            glyph.SetMode(ActionCode.CftOverline);
        }
        else if (state.GetAnchor() == null && state.__n61ebc25cb677cdf9dcab52e8() != null)
        {
            glyph.SetMode(ActionCode.CftUnderline);
        }
        else if (state.GetAnchor() != null && state.__n61ebc25cb677cdf9dcab52e8() != null)
        {
            glyph.SetMode(ActionCode.CftBoth);
        }
        else
        {
            glyph.SetMode(ActionCode.CftNone);
        }
        // Tracking is set only for a non-zero radius. Example: size 12, radius 0.1 and budb 2 give
        // a tracking of 2.4.
        if (state.GetRadius() != 0f)
        {
            float tracking = glyph.Size() * state.GetRadius() * budb;
            glyph.SetTracking(tracking);
        }
    }

    private void AddToCurrentPath(CloneableBase shape)
    {
        // Shapes go straight into cenv, so Stroke never regroups them into a chain; budh marks the
        // path as having content.
        cenv.Add(shape);
        budh = true;
    }

    private void AddAsShape(CloneableBase shape)
    {
        // A standalone shape drops pending path segments and goes directly onto the current page,
        // without any Save.
        budp.Clear();
        ApplyStyle(shape);
        Value.GetChildList().Add(shape);
    }
}
/// <summary>
/// A two-way name/id table guarded by a reader/writer lock: lookups share the read lock, and
/// additions take the write lock.
/// </summary>
internal sealed class ResourceTable3
{
    private readonly System.Threading.ReaderWriterLockSlim syncLock = new System.Threading.ReaderWriterLockSlim();

    private readonly System.Collections.Generic.Dictionary<string, int> idsByName = new System.Collections.Generic.Dictionary<string, int>();

    private readonly System.Collections.Generic.Dictionary<int, string> namesById = new System.Collections.Generic.Dictionary<int, string>();

    internal string GetString(int id)
    {
        syncLock.EnterReadLock();
        try
        {
            // An id of -1 or an unknown id returns an empty string, never null.
            if (id != -1 && namesById.TryGetValue(id, out var value))
            {
                return value;
            }
            return string.Empty;
        }
        finally
        {
            syncLock.ExitReadLock();
        }
    }

    internal void GetOrAddId(string name, out int id)
    {
        syncLock.EnterWriteLock();
        try
        {
            // A null or empty name leaves the id at -1. A known name returns its stored id. A new
            // name gets the current count, so ids run 0, 1, 2 in order of first addition.
            id = -1;
            if (!string.IsNullOrEmpty(name) && !idsByName.TryGetValue(name, out id))
            {
                id = idsByName.Count;
                idsByName.Add(name, id);
                namesById.Add(id, name);
            }
        }
        finally
        {
            syncLock.ExitWriteLock();
        }
    }
}
/// <summary>
/// A color held as four separate bytes plus an empty flag. Only the copy constructor takes the flag
/// from another color; the other constructors set it to false.
/// </summary>
internal sealed class Color3
{
    private byte alpha;

    private byte red;

    private byte green;

    private byte blue;

    private bool isEmpty;

    public byte GetAlpha()
    {
        return alpha;
    }

    public void SetAlpha(byte value)
    {
        alpha = value;
    }

    public byte GetRed()
    {
        return red;
    }

    public void SetRed(byte value)
    {
        red = value;
    }

    public byte GetGreen()
    {
        return green;
    }

    public void SetGreen(byte value)
    {
        green = value;
    }

    public byte GetBlue()
    {
        return blue;
    }

    public void SetBlue(byte value)
    {
        blue = value;
    }

    public bool GetIsEmpty()
    {
        return isEmpty;
    }

    public void SetIsEmpty(bool value)
    {
        isEmpty = value;
    }

    public Color3()
    {
        SetIsEmpty(false);
    }

    public Color3(Color3 other)
    {
        SetIsEmpty(other.GetIsEmpty());
        CopyFrom(other);
    }

    public Color3(byte alphaValue, byte redValue, byte greenValue, byte blueValue)
    {
        SetIsEmpty(false);
        SetComponents(alphaValue, redValue, greenValue, blueValue);
    }

    public int ToArgb()
    {
        // Alpha sits in the top byte, so an alpha of 128 or more yields a negative int. Example:
        // A=0x80, R=0xFF, G=0x40, B=0x20 give 0x80FF4020.
        return (GetAlpha() << 24) | (GetRed() << 16) | (GetGreen() << 8) | GetBlue();
    }

    internal byte[] ToBytes()
    {
        // The bytes are in blue, green, red, alpha order, which is the same order SetFromBytes
        // reads, so the two round-trip.
        return new byte[4]
        {
            GetBlue(),
            GetGreen(),
            GetRed(),
            GetAlpha()
        };
    }

    public static int ToNetworkOrder(int value)
    {
        return ColorMath.PremultiplyArgb(value);
    }

    public static int ToHostOrder(int value)
    {
        return ColorTable.ApplyTable(value);
    }

    public void SetComponents(byte alphaValue, byte redValue, byte greenValue, byte blueValue)
    {
        SetAlpha(alphaValue);
        SetRed(redValue);
        SetGreen(greenValue);
        SetBlue(blueValue);
    }

    public void CopyFrom(Color3 other)
    {
        SetComponents(other.GetAlpha(), other.GetRed(), other.GetGreen(), other.GetBlue());
    }

    public void SetFromArgb(int argb)
    {
        // The unsigned shift together with the byte cast keeps only the eight bits of each
        // channel, so a negative argb decodes without sign extension.
        SetAlpha((byte)(argb >>> 24));
        SetRed((byte)(argb >>> 16));
        SetGreen((byte)(argb >>> 8));
        SetBlue((byte)argb);
    }

    public void SetFromBytes(byte[] data, int offset)
    {
        // data must have at least offset + 4 bytes, or indexing throws IndexOutOfRangeException.
        SetComponents(data[offset + 3], data[offset + 2], data[offset + 1], data[offset]);
    }

    public Color3 WithOffset(int value)
    {
        Color3 result = new Color3();
        // The result is a new, non-empty color built from ColorMath.BlendPixel applied to this
        // color's ARGB and value; this instance is left unchanged.
        result.SetFromArgb((int)ColorMath.BlendPixel((uint)ToArgb(), (uint)value));
        return result;
    }
}
internal sealed class DpCommand : KindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override OperationCode GetKind()
    {
        return OperationCode.Dp;
    }

    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
    {
        // This command produces no plot object, so the output is always null.
        plotObject = null;
    }
}
internal sealed class NumberTokenFactory : ExtractorBase
{
    private bool seenLetter;

    private readonly System.Collections.Generic.List<byte> letters = new System.Collections.Generic.List<byte>();

    private readonly System.Collections.Generic.List<byte> digits = new System.Collections.Generic.List<byte>();

    /// <summary>
    /// The lists hold the ASCII codes for A–Z, a–z and 0–9.
    /// </summary>
    internal NumberTokenFactory()
    {
        for (byte upper = 65; upper <= 90; upper++)
        {
            letters.Add(upper);
        }
        for (byte lower = 97; lower <= 122; lower++)
        {
            letters.Add(lower);
        }
        for (byte digit = 48; digit <= 57; digit++)
        {
            digits.Add(digit);
        }
    }

    public override bool __n30739c64ffaf20fea1bebacd(IHasFlag source, out DataChunk3 chunk)
    {
        StreamTokenParser parser = source as StreamTokenParser;
        // A source that is not a StreamTokenParser returns false with a null chunk; otherwise the
        // parser reads the token, using this factory to test its bytes.
        if (parser == null)
        {
            chunk = null;
            return false;
        }
        if (parser.ReadToken(this, out chunk))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Letters are always accepted and set seenLetter. Digits are accepted only after a letter has
    /// been seen, and the flag stays set for the rest of this instance's life. Example: on a fresh
    /// instance '1' is rejected, but after 'A' it is accepted.
    /// </summary>
    internal bool IsAlphaNumericByte(byte value)
    {
        foreach (byte item in letters)
        {
            if (item == value)
            {
                seenLetter = true;
                return true;
            }
        }
        foreach (byte item2 in digits)
        {
            if (item2 == value && seenLetter)
            {
                return true;
            }
        }
        return false;
    }

    internal DataChunk3 CreateItem(long position, byte[] data, string text)
    {
        return new PointRecord3(position, data, text);
    }
}
internal sealed class ByteRecord : ElementSource2
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override NodeKind6 GetElement()
    {
        return NodeKind6.Length;
    }

    /// <summary>
    /// The payload must have at least one element for index 0 to be read.
    /// </summary>
    internal byte ReadFirstByte()
    {
        return GetPayload()[0];
    }
}
