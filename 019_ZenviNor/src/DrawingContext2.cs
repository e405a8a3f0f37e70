/*
 * Wraps a tile renderer over one raster and keeps four transforms: a current one for drawn
 * geometry, an optional parent one used for text, and clip and root ones given to the renderer as
 * forward and reverse matrices. Every draw call first copies these into the renderer, then draws.
 * Transform calls compose into the current matrix in place. Clip calls combine rectangles or
 * paths, mapped through the current matrix, into the renderer's clip region. Text is laid out into
 * integer runs, and each run is drawn as a rectangle path at a translated origin.
 */
using System;
using System.Collections.Generic;

internal sealed class DrawingContext2
{
    private TileRenderer6 renderer;
    private RasterCodec2 raster;
    private AffineMatrix3 transform;
    private AffineMatrix3 parentTransform;
    private AffineMatrix3 clipTransform;
    private AffineMatrix3 rootTransform;

    public DrawingContext2(RasterCodec2 raster)
    {
        // The renderer must exist before SetEnabled, which forwards to it. Parent, clip and root
        // transforms start out null.
        renderer = new TileRenderer6(raster);
        SetTransform(new AffineMatrix3());
        SetEnabled(false);
        this.raster = raster;
    }

    public AffineMatrix3 GetTransform()
    {
        return transform;
    }

    public void SetTransform(AffineMatrix3 value)
    {
        transform = value;
    }

    public AffineMatrix3 GetParentTransform()
    {
        return parentTransform;
    }

    public void SetParentTransform(AffineMatrix3 value)
    {
        parentTransform = value;
    }

    public AffineMatrix3 GetClipTransform()
    {
        return clipTransform;
    }

    public void SetClipTransform(AffineMatrix3 value)
    {
        clipTransform = value;
    }

    public AffineMatrix3 GetRootTransform()
    {
        return rootTransform;
    }

    public void SetRootTransform(AffineMatrix3 value)
    {
        rootTransform = value;
    }

    public bool HasPendingState()
    {
        return renderer.IsMirrored();
    }

    public void SetEnabled(bool value)
    {
        renderer.SetMirrored(value);
    }

    public Brush5 GetStyle()
    {
        return renderer.GetClipRegion();
    }

    public void DrawPath(PathGeometry2 path, TextLayout3 layout)
    {
        // The matrices are pushed again on every draw because the transforms may have been
        // replaced or changed since the last call.
        renderer.SetWorldMatrix(GetTransform());
        renderer.SetForwardMatrix(GetClipTransform());
        renderer.SetReverseMatrix(GetRootTransform());
        renderer.DrawGeometry(path, layout);
    }

    public void DrawPoint(FloatRect2 rect, TextLayout3 layout)
    {
        renderer.SetWorldMatrix(GetTransform());
        renderer.SetForwardMatrix(GetClipTransform());
        renderer.SetReverseMatrix(GetRootTransform());
        renderer.DrawPath(rect, layout);
    }

    public void DrawImage(RasterCodec2 image, FloatRect2 rect, AffineMatrix3 matrix, TextLayout3 layout)
    {
        renderer.SetWorldMatrix(GetTransform());
        renderer.SetForwardMatrix(GetClipTransform());
        renderer.SetReverseMatrix(GetRootTransform());
        renderer.DrawQuad(image, rect, matrix, layout);
    }

    public void DrawGlyphs(PaddedRasterBuffer buffer, int x, int y, TextLayout3 layout, IntRect bounds)
    {
        renderer.SetWorldMatrix(GetTransform());
        renderer.SetForwardMatrix(GetClipTransform());
        renderer.SetReverseMatrix(GetRootTransform());
        renderer.DrawImage(buffer, x, y, layout, bounds);
    }

    public void DrawText(string text, FloatRect2 bounds, TextLayout3 layout)
    {
        renderer.SetWorldMatrix(GetTransform());
        // Without a parent transform, the current transform also serves as the scale matrix.
        renderer.SetScaleMatrix(GetParentTransform() ?? GetTransform());
        renderer.SetForwardMatrix(GetClipTransform());
        renderer.SetReverseMatrix(GetRootTransform());
        List<IntRect> runs;
        Vector22 offset;
        // Rotation, or a negative scale on either axis, selects the run-based layout; a scale of
        // (-1, 1) takes this branch. Axis-aligned positive scaling uses the plain layout.
        if ((renderer.GetWorldMatrix().GetFlags() & MatrixFlags.Rotation) != 0
            || renderer.GetWorldMatrix().GetScaleX() < 0f
            || renderer.GetWorldMatrix().GetScaleY() < 0f)
        {
            renderer.LayoutTextRuns(text, bounds, layout, out runs, out offset);
        }
        else
        {
            renderer.LayoutText(text, bounds, layout, out runs, out offset);
        }

        DrawTextRuns(runs, offset, layout);
    }

    public void DrawText(string text, float x, float y, TextLayout3 layout)
    {
        renderer.SetWorldMatrix(GetTransform());
        renderer.SetScaleMatrix(GetParentTransform() ?? GetTransform());
        renderer.SetForwardMatrix(GetClipTransform());
        renderer.SetReverseMatrix(GetRootTransform());
        List<IntRect> runs;
        Vector22 offset;
        renderer.LayoutText(text, x, y, layout, true, out runs, out offset);
        DrawTextRuns(runs, offset, layout);
    }

    public void Translate(float dx, float dy)
    {
        var matrix = new AffineMatrix3();
        matrix.Translate(dx, dy);
        MultiplyTransform(matrix);
    }

    public void Scale(float sx, float sy)
    {
        var matrix = new AffineMatrix3();
        matrix.Scale(sx, sy);
        MultiplyTransform(matrix);
    }

    public void Rotate(float angle)
    {
        var matrix = new AffineMatrix3();
        matrix.Rotate(angle);
        MultiplyTransform(matrix);
    }

    public void Skew(float sx, float sy)
    {
        var matrix = new AffineMatrix3();
        matrix.Skew(sx, sy);
        MultiplyTransform(matrix);
    }

    public void MultiplyTransform(AffineMatrix3 matrix)
    {
        // An identity matrix is skipped. Otherwise the current matrix object is modified in place,
        // so any holder of the object from GetTransform sees the change.
        if (matrix.IsIdentity())
            return;

        GetTransform().Multiply(matrix);
    }

    public void ReplaceTransform(AffineMatrix3 matrix)
    {
        // The given object itself is stored, so later Translate or Scale calls modify the caller's
        // matrix.
        SetTransform(matrix);
    }

    public void ResetTransform()
    {
        var matrix = new AffineMatrix3();
        ReplaceTransform(matrix);
    }

    public void AppendEntity(Brush5 region)
    {
        AppendWithMode(region, Brush5.AppendMode.Replace);
    }

    public void AppendWithMode(Brush5 region, Brush5.AppendMode mode)
    {
        renderer.GetClipRegion().Combine(region, mode);
    }

    public void AddText(FloatRect2 rect, Brush5.AppendMode mode, bool antialias)
    {
        ClipToRectangle(rect, mode);
    }

    public void AddGeometry(PathGeometry2 path, Brush5.AppendMode mode, bool antialias)
    {
        var rect = default(FloatRect2);
        // A non-empty path that is exactly a rectangle takes the rectangle clip; any other path is
        // clipped as a path.
        if (!path.IsEmpty() && path.TryGetRectangle(ref rect))
        {
            ClipToRectangle(rect, mode);
            return;
        }

        ClipToPath(path, mode);
    }

    private void ClipToRectangle(FloatRect2 rect, Brush5.AppendMode mode)
    {
        // An axis-aligned transform keeps the rectangle rectangular, so it is converted to an
        // outer integer rectangle and combined directly. Otherwise it becomes a rectangular path
        // so rotation or skew is honoured.
        if (GetTransform().IsAxisAligned())
        {
            var transformed = default(FloatRect2);
            GetTransform().TransformRect(ref transformed, rect);
            var outer = default(IntRect);
            transformed.ToOuterRectangle(ref outer);
            renderer.GetClipRegion().Combine(outer, mode);
            return;
        }

        var path = new PathGeometry2();
        path.AddRectangle(rect);
        ClipToPath(path, mode);
    }

    private void ClipToPath(PathGeometry2 path, Brush5.AppendMode mode)
    {
        var transformed = new PathGeometry2();
        path.TransformInto(GetTransform(), transformed);
        // A transformed path with empty bounds is cleared so it contributes no area.
        if (transformed.GetBounds().IsEmpty())
        {
            transformed.Clear();
        }

        var bounds = new Brush5();
        Brush5 clip = renderer.GetClipRegion();
        // With an infinite clip, Intersect just sets the path as the clip. Otherwise the path is
        // first bounded by the current clip's bounds, so the intersection never grows beyond the
        // existing clip.
        if (mode == Brush5.AppendMode.Intersect)
        {
            if (clip.IsInfinite())
            {
                clip.SetPath(transformed, clip);
                return;
            }

            bounds.SetBounds(clip.GetBounds());
            var intersection = new Brush5();
            intersection.SetPath(transformed, bounds);
            clip.Combine(intersection, mode);
            return;
        }

        // Every other mode bounds the path by the whole raster, from 0 to width by 0 to height.
        bounds.SetBounds(0, 0, raster.GetWidth(), raster.GetHeight());
        if (mode == Brush5.AppendMode.Replace)
        {
            clip.SetPath(transformed, bounds);
            return;
        }

        var region = new Brush5();
        region.SetPath(transformed, bounds);
        clip.Combine(region, mode);
    }

    private void DrawTextRuns(List<IntRect> runs, Vector22 offset, TextLayout3 layout)
    {
        // With no runs nothing is drawn and the current transform is left untouched.
        if (runs.Count == 0)
            return;

        Vector22 origin;
        // The current transform is saved here and restored after the loop, because each run
        // temporarily replaces it with a pure translation.
        AffineMatrix3 saved = GetTransform();
        foreach (IntRect run in runs)
        {
            origin = default(Vector22);
            // The offset is mapped through the saved transform. If a parent exists, the offset
            // mapped through the parent is subtracted, so a run point equal to the offset lands
            // exactly where the saved transform puts the offset.
            saved.GetPointTransformer().Invoke(saved, offset.X, offset.Y, ref origin);
            if (GetParentTransform() != null)
            {
                var parentOrigin = default(Vector22);
                GetParentTransform().GetPointTransformer().Invoke(GetParentTransform(), offset.X, offset.Y, ref parentOrigin);
                origin -= parentOrigin;
            }

            if (saved.IsAxisAligned())
            {
                // When axis-aligned, origins snap to whole pixels away from zero, so 10.5 becomes
                // 11 and -2.5 becomes -3.
                origin.X = (float)Math.Round(origin.X, MidpointRounding.AwayFromZero);
                origin.Y = (float)Math.Round(origin.Y, MidpointRounding.AwayFromZero);
            }

            // Each run draws with only this translation, so the saved transform's scale or
            // rotation never touches the run rectangle; a parent transform, if present, is applied
            // to the path instead.
            SetTransform(new AffineMatrix3());
            GetTransform().Translate(origin.X, origin.Y);
            var rectangle = new PathGeometry2();
            rectangle.AddRectangle((float)run.Left, (float)run.Top, (float)run.Right, (float)run.Bottom);
            var path = new PathGeometry2();
            if (GetParentTransform() != null)
            {
                rectangle.TransformInto(GetParentTransform(), path);
            }
            else
            {
                path = rectangle;
            }

            DrawPath(path, layout);
        }

        // Putting back the saved object keeps later draws using the caller's transform.
        SetTransform(saved);
    }
}
