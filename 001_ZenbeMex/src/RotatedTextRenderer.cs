/*
 * Builds a reflection for a shape group. Only bottom positions are accepted. The group is cloned
 * and, for raster output, blurred. It is then mirrored vertically and rendered to a PNG with a
 * gradient fade, then shifted downward. The Mirrored fill kind decides whether mirroring comes
 * before or after the fade, and which style value starts the gradient. Every step composes onto
 * the group's TransformMatrix by appending, creating it when absent.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Adds a mirrored, blurred and faded reflection to a shape group.
/// </summary>
internal sealed class RotatedTextRenderer : ImageFilterBase
{
    /// <summary>
    /// The left margin serves as the blur radius, the factor as the visible fraction, and the right
    /// margin and ZoomY as the two gradient values scaled to 0–255.
    /// </summary>
    private readonly ShapeStyle mStyle;

    /// <summary>
    /// Initializes a new instance.
    /// </summary>
    /// <param name="style">The style that describes the reflection.</param>
    /// <param name="context">The filter context.</param>
    public RotatedTextRenderer(ShapeStyle style, FilterContext context)
        : base(context)
    {
        this.mStyle = style;
    }

    /// <summary>
    /// Creates the reflection of the provided shape group.
    /// </summary>
    public override ShapeGroup ApplyFilter(ShapeGroup path)
    {
        // Other positions log a warning and return null instead of a group.
        if (mStyle.GetUnit() != GridPosition.Bottom && mStyle.GetUnit() != GridPosition.BottomLeft &&
            mStyle.GetUnit() != GridPosition.BottomRight)
        {
            GetContext().Warn(LogLevel.Warning, StringTable2.Lookup(-2076758593));
            return null;
        }

        // ApplyBlur returns a clone of path, blurred only under the conditions it checks; the
        // later steps work on that result.
        ShapeGroup r = ApplyBlur(path);
        return this.CreateReflection(r);
    }

    private ShapeGroup CreateReflection(ShapeGroup path)
    {
        BoundsCalculator calculator = new BoundsCalculator();
        RectangleF bounds = calculator.GetBounds(path);
        ShapeGroup r = path;
        float offsetY;

        if (GetContext().GetFillKind() == FillKind.Mirrored)
        {
            r = Mirror(r, bounds);
            TransformVisitor.Attach(r, true, false, false);
            r = RenderFaded(r);
            // Mirrored: offset is the full height plus the top margin. Otherwise only the
            // factor-scaled height is used.
            offsetY = bounds.Height + (float)mStyle.GetTopMargin();
        }
        else
        {
            r = RenderFaded(r);
            r = Mirror(r, bounds);
            offsetY = bounds.Height * (float)mStyle.GetFactor() + (float)mStyle.GetTopMargin();
        }

        // Subtracts twice the overhang below the page. Example: mirrored, height 50, top margin 5,
        // bottom 110, page bottom 100 gives 55 − 20 = 35.
        offsetY -= (bounds.Bottom - GetContext().GetPageBounds().Bottom) * 2f;

        if (r.GetTransform() == null)
        {
            r.SetTransform(new TransformMatrix());
        }

        // Appended, so the shift applies after the mirror and any existing transform.
        r.GetTransform().Translate(0f, offsetY, MatrixOrder.Append);
        return r;
    }

    /// <summary>
    /// Mirrors a given path vertically around the center of its bounds.
    /// </summary>
    private static ShapeGroup Mirror(ShapeGroup path, RectangleF bounds)
    {
        // Example: center y 20; a point at y 10 moves to −10, flips to 10, then returns to 30.
        PointF offset = GeometryHelper3.GetCenter(bounds);

        if (path.GetTransform() == null)
        {
            path.SetTransform(new TransformMatrix());
        }

        // move the center to the origin
        path.GetTransform().Translate(-offset.X, -offset.Y, MatrixOrder.Append);

        // mirror the path
        path.GetTransform().Scale(1f, -1f, MatrixOrder.Append);

        // move the path back to its original position
        path.GetTransform().Translate(offset.X, offset.Y, MatrixOrder.Append);

        return path;
    }

    private ShapeGroup ApplyBlur(ShapeGroup path)
    {
        ShapeGroup result = (ShapeGroup)path.Clone(new Dictionary<object, object>());

        // A zero left margin means no blur; the unblurred clone is returned.
        if (MathUtil.IsZero(mStyle.GetLeftMargin()))
        {
            return result;
        }

        // Blur is only possible in raster mode; other modes warn and keep the clone unblurred.
        if (GetContext().GetRenderMode() == RenderMode.Raster)
        {
            WrapperNode2 blur = new WrapperNode2();
            blur.SetRadius((double)ToDeviceUnits(mStyle.GetLeftMargin()));
            result = ((IFilter)new BitmapOverlayFilter(blur, GetContext())).Filter(result);
        }
        else
        {
            GetContext().Warn(LogLevel.Warning, StringTable2.Lookup(-2076758539));
        }

        return result;
    }

    private ShapeGroup RenderFaded(ShapeGroup path)
    {
        ContextOptions2 scaling = GetContext().GetScaleOption();

        ScalingVisitor scaler = new ScalingVisitor();
        // Scales to the default option before rendering and back afterwards, so the image is
        // rendered at default scale.
        if (ContextOptions2.Default != scaling)
        {
            scaler.ScaleByRatio(path, scaling, ContextOptions2.Default);
        }

        ShapeGroup res = RenderReflection(path);

        if (ContextOptions2.Default != scaling)
        {
            scaler.Reset();
            scaler.ScaleByRatio(res, ContextOptions2.Default, scaling);
        }

        if (res.GetTransform() == null)
        {
            res.SetTransform(new TransformMatrix());
        }

        return res;
    }

    private ShapeGroup RenderReflection(ShapeGroup path)
    {
        RectangleF pathBounds = GetBoundsCalculator().GetBounds(path);
        // Height cut away. Example: height 100, factor 0.3 gives heightY 70, leaving 30; Mirrored
        // keeps the top 30, otherwise the bottom 30.
        float heightY = pathBounds.Height * (float)(1.0 - mStyle.GetFactor());
        RectangleF reflectionBounds = GetContext().GetFillKind() == FillKind.Mirrored
            ? new RectangleF(pathBounds.X, pathBounds.Y, pathBounds.Width, pathBounds.Height - heightY)
            : new RectangleF(pathBounds.X, pathBounds.Y + heightY, pathBounds.Width, pathBounds.Height - heightY);

        ShapeGroup result = new ShapeGroup(null);

        // Skip empty rectangles
        if (MathUtil.IsGreater(reflectionBounds.Width, 0.5f)
            && MathUtil.IsGreater(reflectionBounds.Height, 0.5f))
        {
            // Rendering happens only when both sides exceed 0.5; otherwise an empty group is
            // returned.
            byte[] imageData = this.RenderToImage(reflectionBounds, path, ImageFormatKind.Png);
            ImageInfo2 reflectionSize = ImageCodecHelper.LoadFromBytes(imageData);
            SizeF size = new SizeF((float)reflectionSize.GetWidth(), (float)reflectionSize.GetHeight());
            // The image is placed at the path's top-left, sized from the decoded image's
            // dimensions.
            result.AddChild(new Border3(new PointF(pathBounds.X, pathBounds.Y), size, imageData));
        }

        return result;
    }

    private byte[] RenderToImage(RectangleF snapshotArea, ShapeGroup path, ImageFormatKind picFormat)
    {
        int reflectionWidth = UnitConverter.ToPixels((double)snapshotArea.Width);
        int reflectionHeight = UnitConverter.ToPixels((double)snapshotArea.Height);

        if (path.GetTransform() == null)
        {
            path.SetTransform(new TransformMatrix());
        }

        // Moves the snapshot corner to the origin so the bitmap covers that area; this mutates
        // path's transform.
        path.GetTransform().Translate(-snapshotArea.X, -snapshotArea.Y, MatrixOrder.Append);

        Bitmap2 bitmap = new Bitmap2(reflectionWidth, reflectionHeight);

        try
        {
            GraphicsCanvas g = new GraphicsCanvas(bitmap);
            try
            {
                g.EnableSmoothing();
                g.ClearBackground();
                GraphicsRenderer er = new GraphicsRenderer(GetContext().GetDocument().GetFontSettings());
                er.RenderNodeInContext(path, g);
            }
            finally
            {
                ((System.IDisposable)g).Dispose();
            }

            BlockNode fade = new BlockNode(bitmap);
            // The gradient arguments swap order between the two fill kinds, so the fade runs the
            // opposite way.
            if (GetContext().GetFillKind() == FillKind.Mirrored)
            {
                fade.ApplyGradient((int)(mStyle.GetRightMargin() * 255.0), (int)(mStyle.GetZoomY() * 255.0), picFormat);
            }
            else
            {
                fade.ApplyGradient((int)(mStyle.GetZoomY() * 255.0), (int)(mStyle.GetRightMargin() * 255.0), picFormat);
            }

            // The bytes are read before the finally block disposes the bitmap.
            return fade.ToBytes();
        }
        finally
        {
            ((System.IDisposable)bitmap).Dispose();
        }
    }
}
