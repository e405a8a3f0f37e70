using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using SelneNo.CoreExceptions;
using SelneNo.Extensions;
using SelneNo.ImageLoadOptions;

using Graphics = System.Drawing.Graphics;
using RectangleF = SelneNo.RectangleF;
using Point = SelneNo.Point;
using Image = SelneNo.Image;
using RasterImage = SelneNo.RasterImage;
using Rectangle = SelneNo.Rectangle;

/// <summary>
/// Base for rendering onto a GDI+ drawing surface with configurable quality settings.
/// </summary>
internal abstract class RenderSurfaceBase : IRenderSettings, IPageSettings
{
    private SelneNo.CompositingQuality compositingQuality;
    private SelneNo.InterpolationMode interpolationMode;
    private SelneNo.SmoothingMode smoothingMode;
    private SelneNo.TextRenderingHint textRenderingHint;
    /// <summary>
    /// The page unit starts as Display, and the setter stores Display for a zero value, so zero
    /// never reaches equality, hashing or the Graphics.PageUnit assignment.
    /// </summary>
    private SelneNo.GraphicsUnit pageUnit = SelneNo.GraphicsUnit.Display;

    /// <summary>
    /// Gets the quality of rendering that is used when drawing to the GDI+ drawing surface.
    /// </summary>
    public SelneNo.CompositingQuality GetCompositingQuality()
    {
        return this.compositingQuality;
    }

    /// <summary>
    /// Sets the quality of rendering that is used when drawing to the GDI+ drawing surface.
    /// </summary>
    public void SetCompositingQuality(SelneNo.CompositingQuality value)
    {
        this.compositingQuality = value;
    }

    /// <summary>
    /// Gets the interpolation mode associated with the current Graphics object.
    /// </summary>
    public SelneNo.InterpolationMode GetInterpolationMode()
    {
        return this.interpolationMode;
    }

    /// <summary>
    /// Sets the interpolation mode associated with the current Graphics object.
    /// </summary>
    public void SetInterpolationMode(SelneNo.InterpolationMode value)
    {
        this.interpolationMode = value;
    }

    /// <summary>
    /// Gets the rendering mode that is used when drawing to the GDI+ drawing surface.
    /// </summary>
    public SelneNo.SmoothingMode GetSmoothingMode()
    {
        return this.smoothingMode;
    }

    /// <summary>
    /// Sets the rendering mode that is used when drawing to the GDI+ drawing surface.
    /// </summary>
    public void SetSmoothingMode(SelneNo.SmoothingMode value)
    {
        this.smoothingMode = value;
    }

    /// <summary>
    /// Gets the rendering mode for text associated with the current Graphics object.
    /// </summary>
    public SelneNo.TextRenderingHint GetTextRenderingHint()
    {
        return this.textRenderingHint;
    }

    /// <summary>
    /// Sets the rendering mode for text associated with the current Graphics object.
    /// </summary>
    public void SetTextRenderingHint(SelneNo.TextRenderingHint value)
    {
        this.textRenderingHint = value;
    }

    /// <summary>
    /// Gets or sets unit of measure for the current Graphics object.
    /// </summary>
    public SelneNo.GraphicsUnit PageUnit
    {
        get
        {
            return this.pageUnit;
        }

        set
        {
            // Zero is stored as Display. Otherwise an object set to zero would differ from a
            // default one in Equals and GetHashCode while meaning the same unit.
            this.pageUnit = value == 0 ? SelneNo.GraphicsUnit.Display : value;
        }
    }


    /// <summary>
    /// Gets bounding rectangle for the given 'matrix' transformation applied to the 'rectangle'
    /// </summary>
    /// <param name="matrix">Matrix used for transformation</param>
    /// <param name="rectangle">Rectangle to transform</param>
    /// <returns>Bounding rectangle</returns>
    public static RectangleF TransformRectBounds(Matrix matrix, RectangleF rectangle)
    {
        // A null matrix makes the conditional expression null, and null != false is true. So null
        // and identity both return the rectangle unchanged.
        if (matrix?.IsIdentity != false)
        {
            return rectangle;
        }

        // All four corners are transformed because rotation or skew can move any corner to an
        // extreme. For example, rotating (0, 0, 10, 5) by 90 degrees gives corners (0,0), (0,10),
        // (-5,10) and (-5,0), so the bounds are (-5, 0, 5, 10).
        var points = new PointF[4] {
            new PointF(rectangle.Left, rectangle.Top),
            new PointF(rectangle.Right, rectangle.Top),
            new PointF(rectangle.Right, rectangle.Bottom),
            new PointF(rectangle.Left, rectangle.Bottom)
        };
        // TransformPoints writes the results back into the same array.
        matrix.TransformPoints(points);

        float minX;
        float minY;
        float maxX;
        float maxY;
        minX = maxX = points[0].X;
        minY = maxY = points[0].Y;

        for (int index = 1; index < points.Length; index++)
        {
            float tmpx = points[index].X;
            float tmpy = points[index].Y;

            minX = Math.Min(minX, tmpx);
            minY = Math.Min(minY, tmpy);
            maxX = Math.Max(maxX, tmpx);
            maxY = Math.Max(maxY, tmpy);
        }

        // The result is the axis-aligned box around the transformed corners, so width and height
        // are never negative.
        return new RectangleF(minX, minY, maxX - minX, maxY - minY);
    }

    /// <summary>
    /// Gets bounding rectangle for the given 'matrix' transformation applied to the 'path'
    /// </summary>
    /// <param name="matrix">Matrix used for transformation</param>
    /// <param name="path">Points to transform</param>
    /// <returns>Bounding rectangle</returns>
    public static RectangleF TransformPointsBounds(Matrix matrix, SelneNo.PointF[] path)
    {
        // Null or empty input returns Empty, so points[0] below is never read from an empty array.
        if (path == null || path.Length == 0)
        {
            return RectangleF.Empty;
        }

        var points = path.ToGdiPoints();
        // With a null or identity matrix the points are used as given.
        if (matrix != null)
        {
            if (!matrix.IsIdentity)
            {
                matrix.TransformPoints(points);
            }
        }

        float minX;
        float minY;
        float maxX;
        float maxY;
        minX = maxX = points[0].X;
        minY = maxY = points[0].Y;

        for (int index = 1; index < points.Length; index++)
        {
            float tmpx = points[index].X;
            float tmpy = points[index].Y;

            minX = Math.Min(minX, tmpx);
            minY = Math.Min(minY, tmpy);
            maxX = Math.Max(maxX, tmpx);
            maxY = Math.Max(maxY, tmpy);
        }

        return new RectangleF(minX, minY, maxX - minX, maxY - minY);
    }

    /// <summary>
    /// Draws into the specified image using full canvas.
    /// </summary>
    /// <param name="image">The image to draw into.</param>
    public virtual void RenderImage(Image image)
    {
        InBitmapLoadOptions options = new InBitmapLoadOptions
        {
            AfterLoadAction = (bitmap) =>
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    this.ApplySettings(graphics);
                    this.RenderImage(image, bitmap, graphics);
                }
            }
        };
        // The requested area is the whole image, starting at the origin. The callback draws into
        // the loaded bitmap with the stored settings, as RenderToBitmap does, and its Graphics is
        // disposed when drawing ends.
        image.LoadPartialBitmap(Rectangle.Trim(new Rectangle(Point.Empty, image.Size)), options);
    }

    /// <summary>
    /// Draws into the specified bitmap using full canvas.
    /// </summary>
    /// <param name="image">The image to draw into.</param>
    /// <param name="bitmap">Bitmap to modify.</param>
    /// <param name="graphics">Graphics to draw to</param>
    public void RenderImage(Image image, Bitmap bitmap, Graphics graphics)
    {
        var rasterImage = image as RasterImage;
        if (rasterImage == null)
        {
            // Only RasterImage can be drawn on. Any other image type throws here, before anything
            // is drawn.
            throw new ImageException("Only RasterImage is supported");
        }

        this.RenderCore(rasterImage, bitmap, graphics);
    }


    /// <summary>
    /// Gets the bounding box for the drawing whole 
    /// canvas using the specified GDI+ drawing surface, transformed to device pixels.
    /// </summary>
    /// <param name="g">Graphics to use.</param>
    public virtual Rectangle MeasureBounds(Graphics g)
    {
        System.Drawing.RectangleF bounds;
        // The clip bounds are in page units. When there is no clip, the bounds of an infinite
        // region are used instead.
        using (var current = g.Clip)
        {
            if (current != null)
            {
                bounds = current.GetBounds(g);
            }
            else
            {
                using (var clip = new System.Drawing.Region())
                {
                    clip.MakeInfinite();
                    bounds = clip.GetBounds(g);
                }
            }
        }

        // The origin is floored and the size ceiled. For example, (0.5, 1.2, 10.1, 4.0) becomes
        // (0, 1, 11, 4).
        Rectangle originalBounds = new Rectangle(
            (Int32)Math.Floor(bounds.X),
            (Int32)Math.Floor(bounds.Y),
            (Int32)Math.Ceiling(bounds.Width),
            (Int32)Math.Ceiling(bounds.Height));

        // PageUnit is cast by numeric value to the System.Drawing enum.
        return ToDeviceRectangle(g, (System.Drawing.GraphicsUnit)this.PageUnit, (RectangleF)originalBounds);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // Any RenderSurfaceBase subtype is accepted, so two different derived types with the same
        // five settings compare equal.
        var bt = obj as RenderSurfaceBase;
        if (bt != null)
        {
            return AreEquals(bt);
        }

        return false;
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // This hashes the same five values that AreEquals compares, so equal objects get equal
            // hashes. Unchecked lets the multiply-by-397 steps wrap on overflow instead of
            // throwing.
            int hash = (int)this.compositingQuality;
            hash = (hash * 397) ^ (int)this.interpolationMode;
            hash = ((hash * 397) ^ (int)this.smoothingMode);
            hash = (hash * 397) ^ (int)this.textRenderingHint;
            hash = (hash * 397) ^ (int)this.PageUnit;
            return hash;
        }
    }

    internal static double ConvertUnits(System.Drawing.GraphicsUnit prevUnit, System.Drawing.GraphicsUnit newUnit, double dist, float prevDpi, float newDpi)
    {
        // Display, Pixel and World all scale with dpi. When both units are of that kind and the
        // dpi values match, the distance is returned unchanged.
        if (IsDisplayOrPixelOrWorld(prevUnit) && IsDisplayOrPixelOrWorld(newUnit) && prevDpi == newDpi)
        {
            return dist;
        }

        // convert the 'dist' parameter to inches
        double point;

        // Both conversions go through inches: 72 points, 300 document units or 25.4 millimetres
        // make one inch. For example, 1 Point to Pixel at 96 dpi is 1 / 72 * 96 ≈ 1.333.
        switch (prevUnit)
        {
            case System.Drawing.GraphicsUnit.World:
            case System.Drawing.GraphicsUnit.Pixel:
                point = dist / prevDpi;
                break;
            case System.Drawing.GraphicsUnit.Display:
                point = dist / prevDpi;
                break;
            case System.Drawing.GraphicsUnit.Point:
                point = dist / 72d;
                break;
            case System.Drawing.GraphicsUnit.Inch:
                point = dist;
                break;
            case System.Drawing.GraphicsUnit.Document:
                point = dist / 300d;
                break;
            case System.Drawing.GraphicsUnit.Millimeter:
                point = dist / 25.4f;
                break;
            default:
                // Units outside this list throw ArgumentException, naming the parameter that held
                // them.
                throw new ArgumentException("Unknown graphicsUnit", nameof(prevUnit));
        }

        // convert the inches value to the desired 'newUnit'
        double result;
        switch (newUnit)
        {
            case System.Drawing.GraphicsUnit.World:
            case System.Drawing.GraphicsUnit.Pixel:
                result = point * newDpi;
                break;
            case System.Drawing.GraphicsUnit.Display:
                result = point * newDpi;
                break;
            case System.Drawing.GraphicsUnit.Point:
                result = point * 72d;
                break;
            case System.Drawing.GraphicsUnit.Inch:
                result = point;
                break;
            case System.Drawing.GraphicsUnit.Document:
                result = point * 300d;
                break;
            case System.Drawing.GraphicsUnit.Millimeter:
                result = point * 25.4f;
                break;
            default:
                throw new ArgumentException("Unknown graphicsUnit", nameof(newUnit));
        }

        return result;
    }

    protected static Rectangle ToDeviceRectangle(Graphics g, System.Drawing.GraphicsUnit graphicsUnit, RectangleF originalBounds)
    {
        // This combines the Graphics transform with the page-unit scale to map page coordinates to
        // device pixels.
        Matrix m = CalculateMatrix(g, graphicsUnit);
        Rectangle rasterBounds;
        if (m == null || m.IsIdentity)
        {
            rasterBounds = new Rectangle(
                (Int32)Math.Floor(originalBounds.X),
                (Int32)Math.Floor(originalBounds.Y),
                (Int32)Math.Ceiling(originalBounds.Width),
                (Int32)Math.Ceiling(originalBounds.Height));
        }
        else
        {
            var transformedBounds = TransformRectBounds(m, originalBounds);
            rasterBounds = new Rectangle(
                (Int32)Math.Floor(transformedBounds.X),
                (Int32)Math.Floor(transformedBounds.Y),
                (Int32)Math.Ceiling(transformedBounds.Width),
                (Int32)Math.Ceiling(transformedBounds.Height));
        }

        if (m != null)
        {
            m.Dispose();
        }

        // A non-empty result is inflated by 20 in each direction. An empty rectangle stays empty,
        // so callers can still detect that nothing is to be drawn.
        if (!rasterBounds.IsEmpty)
        {
            rasterBounds.Inflate(20, 20);
        }
        
        return rasterBounds;
    }

    protected static Rectangle ToDevicePointsBounds(Graphics g, System.Drawing.GraphicsUnit graphicsUnit, SelneNo.PointF[] path)
    {
        RectangleF transformedBounds;
        using (Matrix m = CalculateMatrix(g, graphicsUnit))
        {
            // A null or empty path yields an empty rectangle, which skips the inflation below.
            transformedBounds = TransformPointsBounds(m, path);
        }

        var rasterBounds = new Rectangle(
            (Int32)Math.Floor(transformedBounds.X),
            (Int32)Math.Floor(transformedBounds.Y),
            (Int32)Math.Ceiling(transformedBounds.Width),
            (Int32)Math.Ceiling(transformedBounds.Height));
        if (!rasterBounds.IsEmpty)
        {
            rasterBounds.Inflate(20, 20);
        }
        
        return rasterBounds;
    }

    /// <summary>
    /// The stored settings are copied onto a new Graphics, cast by numeric value, before RenderCore
    /// runs. The Graphics is disposed afterwards, so RenderCore must not keep it.
    /// </summary>
    protected virtual void RenderToBitmap(RasterImage rasterImage, Bitmap bitmap)
    {
        using (Graphics g = Graphics.FromImage(bitmap))
        {
            this.ApplySettings(g);
            this.RenderCore(rasterImage, bitmap, g);
        }
    }

    /// <summary>
    /// Copies the stored settings onto the Graphics, cast by numeric value to the System.Drawing
    /// enums.
    /// </summary>
    private void ApplySettings(Graphics g)
    {
        g.SmoothingMode = (SmoothingMode)this.smoothingMode;
        g.TextRenderingHint = (System.Drawing.Text.TextRenderingHint)this.textRenderingHint;
        g.CompositingQuality = (CompositingQuality)this.compositingQuality;
        g.InterpolationMode = (InterpolationMode)this.interpolationMode;
        g.PageUnit = (System.Drawing.GraphicsUnit)this.PageUnit;
    }

    /// <summary>
    /// The base does nothing. Derived surfaces override this to do the actual drawing.
    /// </summary>
    protected virtual void RenderCore(RasterImage image, Bitmap bitmap, Graphics graphics)
    {
    }

    private static Matrix CalculateMatrix(Graphics g, System.Drawing.GraphicsUnit graphicsUnit)
    {
        Matrix m = g.Transform;
        if (graphicsUnit != System.Drawing.GraphicsUnit.Pixel)
        {
            // The unit-to-pixel scale uses a fixed 96 dpi on both sides. Inch gives 96, Point
            // about 1.333, and Millimeter about 3.78. Display and World give exactly 1, so no
            // scale is added.
            double scale = ConvertUnits(graphicsUnit, System.Drawing.GraphicsUnit.Pixel, 1d, 96f, 96f);

            // With float.Epsilon as the threshold, any scale other than exactly 1 adds a scaling
            // step.
            if (Math.Abs(scale - 1d) > float.Epsilon)
            {
                if (m == null || m.IsIdentity)
                {
                    if (m != null)
                    {
                        m.Dispose();
                    }

                    m = new Matrix();
                    m.Scale((float)scale, (float)scale);
                }
                else
                {
                    var s = new Matrix();
                    s.Scale((float)scale, (float)scale);
                    // Multiply prepends by default, so points go through the Graphics transform
                    // first and are then scaled by the unit factor.
                    s.Multiply(m);
                    m.Dispose();
                    m = s;
                }
            }
        }

        return m;
    }

    private static bool IsDisplayOrPixelOrWorld(System.Drawing.GraphicsUnit graphicsUnit)
    {
        return graphicsUnit == System.Drawing.GraphicsUnit.Display
               || graphicsUnit == System.Drawing.GraphicsUnit.Pixel
               || graphicsUnit == System.Drawing.GraphicsUnit.World;
    }

    private bool AreEquals(RenderSurfaceBase p)
    {
        // Equality covers only the five render and page settings, not any state added by derived
        // classes.
        return this.compositingQuality == p.compositingQuality
               && this.interpolationMode == p.interpolationMode
               && this.smoothingMode == p.smoothingMode
               && this.textRenderingHint == p.textRenderingHint
               && this.PageUnit == p.PageUnit;
    }
}
