/*
 * Wraps a LayoutEngine built over a graphics object and keeps four LayerState slots: primary,
 * secondary, pivot and crop. Each draw method passes the slots to the engine just before its
 * drawing call. Text drawing gets a list of bounds and an origin back from the engine. It then
 * draws each entry as a shape under a temporary primary state offset from that origin, and
 * restores the saved primary afterward. The render methods map a box or shape through the primary
 * state. They then combine the result, using the given mode, into the NativeRegion that the
 * engine's jhh() returns.
 */
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using System;

internal sealed class PlacementController
{
    /// <summary>
    /// Assigned only in the constructor; every draw and render call goes through it.
    /// </summary>
    private LayoutEngine engine;
    /// <summary>
    /// Read only in ApplyShape, where its OriginX and OriginY size the rectangle used for modes
    /// other than Intersect.
    /// </summary>
    private GraphicsCommandBase graphics;
    private LayerState primaryBounds;
    /// <summary>
    /// Null unless set. Text drawing then passes the primary state in its place and skips the
    /// secondary offset and shape mapping in DrawRuns.
    /// </summary>
    private LayerState secondaryBounds;
    /// <summary>
    /// Pivot and crop start null and are passed to the engine as they are, null included.
    /// </summary>
    private LayerState pivotBounds;
    private LayerState cropBounds;

    public PlacementController(GraphicsCommandBase graphics)
    {
        this.engine = new LayoutEngine(graphics);
        this.SetPrimaryBounds(new LayerState());
        this.SetAutoSize(false);
        this.graphics = graphics;
    }

    public LayerState GetPrimaryBounds()
    {
        return this.primaryBounds;
    }

    public void SetPrimaryBounds(LayerState value)
    {
        this.primaryBounds = value;
    }

    public LayerState GetSecondaryBounds()
    {
        return this.secondaryBounds;
    }

    public void SetSecondaryBounds(LayerState value)
    {
        this.secondaryBounds = value;
    }

    public LayerState GetPivotBounds()
    {
        return this.pivotBounds;
    }

    public void SetPivotBounds(LayerState value)
    {
        this.pivotBounds = value;
    }

    public LayerState GetCropBounds()
    {
        return this.cropBounds;
    }

    public void SetCropBounds(LayerState value)
    {
        this.cropBounds = value;
    }

    public bool HasLayout()
    {
        return this.engine.jhj();
    }

    public void SetAutoSize(bool value)
    {
        this.engine.v(value);
    }

    public NativeRegion GetLayoutEngine()
    {
        return this.engine.jhh();
    }

    /// <summary>
    /// Each draw overload passes primary, pivot and crop in this order immediately before its
    /// drawing call. The engine therefore receives the values current at call time, not those from
    /// an earlier draw.
    /// </summary>
    public void DrawItem(GradientKind item, LayoutStyle style)
    {
        this.engine.d(this.GetPrimaryBounds());
        this.engine.c(this.GetPivotBounds());
        this.engine.t(this.GetCropBounds());
        this.engine.d(item, style);
    }

    public void DrawItem(BoundingBox item, LayoutStyle style)
    {
        this.engine.d(this.GetPrimaryBounds());
        this.engine.c(this.GetPivotBounds());
        this.engine.t(this.GetCropBounds());
        this.engine.d(item, style);
    }

    public void DrawSource(GraphicsCommandBase source, BoundingBox box, LayerState state, LayoutStyle style)
    {
        this.engine.d(this.GetPrimaryBounds());
        this.engine.c(this.GetPivotBounds());
        this.engine.t(this.GetCropBounds());
        this.engine.d(source, box, state, style);
    }

    public void DrawTemplate(LayoutTemplate template, int x, int y, LayoutStyle style, BoundsValue bounds)
    {
        this.engine.d(this.GetPrimaryBounds());
        this.engine.c(this.GetPivotBounds());
        this.engine.t(this.GetCropBounds());
        this.engine.d(template, x, y, style, bounds);
    }

    /// <summary>
    /// Also passes the secondary state, or the primary one when no secondary is set. The first
    /// engine call is chosen when the Vertical flag is set on the engine's d() result or either of
    /// its izf() and t() values is negative. Both paths return a list and an origin that DrawRuns
    /// draws.
    /// </summary>
    public void DrawText(string text, BoundingBox box, LayoutStyle style)
    {
        this.engine.d(this.GetPrimaryBounds());
        this.engine.v(this.GetSecondaryBounds() ?? this.GetPrimaryBounds());
        this.engine.c(this.GetPivotBounds());
        this.engine.t(this.GetCropBounds());
        if ((this.engine.d().d() & LayoutFlags.Vertical) != 0 || (this.engine.d().izf() < 0f || this.engine.d().t() < 0f))
        {
            this.engine.v(text, box, style, out System.Collections.Generic.List<BoundsValue> list, out PointValue origin);
            this.DrawRuns(list, origin, style);
        }
        else
        {
            this.engine.d(text, box, style, out System.Collections.Generic.List<BoundsValue> list, out PointValue origin);
            this.DrawRuns(list, origin, style);
        }
    }

    public void DrawTextAt(string text, float x, float y, LayoutStyle style)
    {
        this.engine.d(this.GetPrimaryBounds());
        this.engine.v(this.GetSecondaryBounds() ?? this.GetPrimaryBounds());
        this.engine.c(this.GetPivotBounds());
        this.engine.t(this.GetCropBounds());
        // Has a single engine path, unlike DrawText, and passes true as the fifth argument.
        this.engine.d(text, x, y, style, true, out System.Collections.Generic.List<BoundsValue> list, out PointValue origin);
        this.DrawRuns(list, origin, style);
    }

    /// <summary>
    /// Each Append method builds a fresh LayerState, sets one kind of value on it, and hands it to
    /// AppendIfNonEmpty.
    /// </summary>
    public void AppendSize(float x, float y)
    {
        LayerState state = new LayerState();
        state.d(x, y);
        this.AppendIfNonEmpty(state);
    }

    public void AppendPosition(float x, float y)
    {
        LayerState state = new LayerState();
        state.v(x, y);
        this.AppendIfNonEmpty(state);
    }

    public void AppendScalar(float value)
    {
        LayerState state = new LayerState();
        state.d(value);
        this.AppendIfNonEmpty(state);
    }

    public void AppendBounds(float x, float y)
    {
        LayerState state = new LayerState();
        state.t(x, y);
        this.AppendIfNonEmpty(state);
    }

    /// <summary>
    /// Passes the state to the existing primary object's d() instead of replacing the object, so a
    /// reference obtained earlier from GetPrimaryBounds sees the change. The primary slot must not
    /// be null here.
    /// </summary>
    public void AppendIfNonEmpty(LayerState state)
    {
        if (state.iyx())
        {
            return;
        }

        this.GetPrimaryBounds().d(state);
    }

    public void ReplacePrimary(LayerState state)
    {
        this.SetPrimaryBounds(state);
    }

    /// <summary>
    /// Replaces the primary slot with a new object; a reference obtained earlier keeps its old
    /// contents and no longer affects drawing.
    /// </summary>
    public void ResetPrimaryBounds()
    {
        LayerState state = new LayerState();
        this.ReplacePrimary(state);
    }

    public void RenderLayout(NativeRegion region)
    {
        this.RenderLayoutWith(region, NativeRegion.B.Replace);
    }

    public void RenderLayoutWith(NativeRegion region, NativeRegion.B mode)
    {
        this.engine.jhh().d(region, mode);
    }

    public void RenderPointLayout(BoundingBox box, NativeRegion.B mode, bool flag)
    {
        this.ApplyBox(box, mode);
    }

    /// <summary>
    /// A shape takes the box path only when n() is false and d(ref box) returns true; otherwise it
    /// goes through ApplyShape.
    /// </summary>
    public void RenderShapeLayout(GradientKind shape, NativeRegion.B mode, bool flag)
    {
        BoundingBox box = default(BoundingBox);
        if (!shape.n() && shape.d(ref box))
        {
            this.ApplyBox(box, mode);
            return;
        }

        this.ApplyShape(shape, mode);
    }

    /// <summary>
    /// When the primary state's v() is true, the box is mapped through that state and combined
    /// directly as bounds. Otherwise it is wrapped in a shape so that ApplyShape does the mapping.
    /// </summary>
    private void ApplyBox(BoundingBox box, NativeRegion.B mode)
    {
        BoundsValue bounds;
        if (this.GetPrimaryBounds().v())
        {
            BoundingBox transformed = default(BoundingBox);
            this.GetPrimaryBounds().d(ref transformed, box);
            bounds = default(BoundsValue);
            transformed.v(ref bounds);
            this.engine.jhh().d(bounds, mode);
            return;
        }

        GradientKind shape = new GradientKind();
        shape.d(box);
        this.ApplyShape(shape, mode);
    }

    /// <summary>
    /// Maps the shape through the primary state into a new shape and calls jnx() on it when
    /// jnu().jcz() is true. Intersect works against the engine's current region. The other modes
    /// pair the shape with a rectangle from 0,0 sized by the graphics object's OriginX and OriginY.
    /// Replace hands that pair to the region directly; any other mode first builds a separate
    /// region from it and then combines that region using the mode.
    /// </summary>
    private void ApplyShape(GradientKind shape, NativeRegion.B mode)
    {
        GradientKind transformed = new GradientKind();
        shape.d(this.GetPrimaryBounds(), transformed);
        if (transformed.jnu().jcz())
        {
            transformed.jnx();
        }

        NativeRegion clip = this.engine.jhh();
        NativeRegion area = new NativeRegion();
        if (mode == NativeRegion.B.Intersect)
        {
            // When clip.v() is true, the shape is paired with the clip region itself and the
            // method returns without building a combined region.
            if (clip.v())
            {
                clip.d(transformed, clip);
                return;
            }

            area.d(clip.d());
            NativeRegion combined = new NativeRegion();
            combined.d(transformed, area);
            clip.d(combined, mode);
            return;
        }

        area.d(0, 0, this.graphics.OriginX(), this.graphics.OriginY());

        if (mode == NativeRegion.B.Replace)
        {
            clip.d(transformed, area);
            return;
        }

        NativeRegion clipped = new NativeRegion();
        clipped.d(transformed, area);
        clip.d(clipped, mode);
    }

    /// <summary>
    /// An empty list returns before the primary slot is touched. For each entry, the offset is the
    /// saved primary's iza() delegate result at the origin, minus the secondary state's result if
    /// one is set. When saved.v() is true, both coordinates round half away from zero, so 2.5
    /// becomes 3 and -2.5 becomes -3.
    /// </summary>
    private void DrawRuns(System.Collections.Generic.List<BoundsValue> runs, PointValue origin, LayoutStyle style)
    {
        if (runs.Count == 0)
        {
            return;
        }

        PointValue offset;
        LayerState saved = this.GetPrimaryBounds();
        GradientKind shape;
        GradientKind transformed;
        foreach (BoundsValue run in runs)
        {
            offset = default;
            saved.iza().Invoke(saved, origin.gwe, origin.gwf, ref offset);
            if (this.GetSecondaryBounds() != null)
            {
                PointValue secondaryOffset;
                secondaryOffset = default;
                this.GetSecondaryBounds().iza().Invoke(this.GetSecondaryBounds(), origin.gwe, origin.gwf, ref secondaryOffset);
                offset -= secondaryOffset;
            }

            if (saved.v())
            {
                offset.gwe = (float)Math.Round((double)offset.gwe, MidpointRounding.AwayFromZero);
                offset.gwf = (float)Math.Round((double)offset.gwf, MidpointRounding.AwayFromZero);
            }

            // A fresh state per entry keeps offsets from piling up across entries and leaves the
            // saved object untouched for the restore after the loop.
            this.SetPrimaryBounds(new LayerState());
            this.GetPrimaryBounds().d(offset.gwe, offset.gwf);
            shape = new GradientKind();
            shape.v(run.cli, run.clj, run.clk, run.t);
            transformed = new GradientKind();
            // With a secondary state the shape is mapped through it; without one the unmapped
            // shape is drawn.
            if (this.GetSecondaryBounds() != null)
            {
                shape.d(this.GetSecondaryBounds(), transformed);
            }
            else
            {
                transformed = shape;
            }

            this.DrawItem(transformed, style);
        }

        // Puts back the caller's primary object so the temporary per-entry states do not outlive
        // the call.
        this.SetPrimaryBounds(saved);
    }
}
