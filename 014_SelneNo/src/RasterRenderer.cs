/*
 * Holds five rendering settings (compositing, interpolation, smoothing, text hint and page unit).
 * RenderToBitmap applies them to a Graphics created over a bitmap and hands it to the
 * RenderOnGraphics hook, which does nothing here. The three-argument Draw checks for a RasterImage
 * and calls the same hook directly, while the one-argument Draw goes through the shared script
 * engine. The static helpers convert between units by way of inches and compute integer, inflated
 * bounding boxes after the Graphics transform and a page-unit scale are applied. Equality and
 * hashing use the same five settings.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using SelneNo.Extensions;

internal abstract class RasterRenderer : IRenderSettings3, IUnitProvider
{
    private SelneNo.CompositingQuality compositingQuality;

    private SelneNo.InterpolationMode interpolationMode;

    private SelneNo.SmoothingMode smoothingMode;

    private SelneNo.TextRenderingHint textRenderingHint;

    /// <summary>
    /// Defaults to Display, and SetUnit maps a zero value back to Display as well.
    /// </summary>
    private SelneNo.GraphicsUnit unit = SelneNo.GraphicsUnit.Display;

    protected RasterRenderer()
    {
    }

    public SelneNo.CompositingQuality GetCompositingQuality()
    {
        return compositingQuality;
    }

    public void SetCompositingQuality(SelneNo.CompositingQuality value)
    {
        compositingQuality = value;
    }

    public SelneNo.InterpolationMode GetInterpolationMode()
    {
        return interpolationMode;
    }

    public void SetInterpolationMode(SelneNo.InterpolationMode value)
    {
        interpolationMode = value;
    }

    public SelneNo.SmoothingMode GetSmoothingMode()
    {
        return smoothingMode;
    }

    public void SetSmoothingMode(SelneNo.SmoothingMode value)
    {
        smoothingMode = value;
    }

    public SelneNo.TextRenderingHint GetTextRenderingHint()
    {
        return textRenderingHint;
    }

    public void SetTextRenderingHint(SelneNo.TextRenderingHint value)
    {
        textRenderingHint = value;
    }

    public SelneNo.GraphicsUnit GetUnit()
    {
        return unit;
    }

    public void SetUnit(SelneNo.GraphicsUnit value)
    {
        // A zero value is stored as Display, so GetUnit never returns zero after this setter.
        if (value == 0)
        {
            unit = SelneNo.GraphicsUnit.Display;
        }
        else
        {
            unit = value;
        }
    }

    public static SelneNo.RectangleF TransformBounds(Matrix matrix, SelneNo.RectangleF bounds)
    {
        // A null or identity matrix returns the input unchanged. Otherwise all four corners are
        // transformed and the axis-aligned box around them is returned, which grows under
        // rotation. For example, a 45-degree rotation of (0, 0, 10, 10) moves the corners to (0,
        // 0), (7.07, 7.07), (0, 14.14) and (-7.07, 7.07), giving x -7.07, y 0, and width and
        // height 14.14.
        if (matrix == null || matrix.IsIdentity)
        {
            return bounds;
        }

        PointF[] corners = new PointF[4];
        corners[0] = new PointF(bounds.Left, bounds.Top);
        corners[1] = new PointF(bounds.Right, bounds.Top);
        corners[2] = new PointF(bounds.Right, bounds.Bottom);
        corners[3] = new PointF(bounds.Left, bounds.Bottom);
        matrix.TransformPoints(corners);
        float minX = corners[0].X;
        float minY = corners[0].Y;
        int i;
        float maxX = minX;
        float maxY = minY;
        for (i = 1; i < corners.Length; i++)
        {
            float pointX = corners[i].X;
            float pointY = corners[i].Y;
            minX = Math.Min(minX, pointX);
            maxX = Math.Max(maxX, pointX);
            minY = Math.Min(minY, pointY);
            maxY = Math.Max(maxY, pointY);
        }

        return new SelneNo.RectangleF(minX, minY, maxX - minX, maxY - minY);
    }

    public static SelneNo.RectangleF TransformPointsBounds(Matrix matrix, SelneNo.PointF[] points)
    {
        // A null or empty array gives RectangleF.Empty. Otherwise the points are converted with
        // ToGdiPoints, transformed when the matrix is non-identity, and bounded as in
        // TransformBounds, so a single point gives a zero-size rectangle at that point.
        if (points == null || points.Length == 0)
        {
            return SelneNo.RectangleF.Empty;
        }

        PointF[] corners = points.ToGdiPoints();
        if (matrix != null && !matrix.IsIdentity)
        {
            matrix.TransformPoints(corners);
        }

        float minX = corners[0].X;
        float minY = corners[0].Y;
        int i;
        float maxX = minX;
        float maxY = minY;
        for (i = 1; i < corners.Length; i++)
        {
            float pointX = corners[i].X;
            float pointY = corners[i].Y;
            minX = Math.Min(minX, pointX);
            maxX = Math.Max(maxX, pointX);
            minY = Math.Min(minY, pointY);
            maxY = Math.Max(maxY, pointY);
        }

        return new SelneNo.RectangleF(minX, minY, maxX - minX, maxY - minY);
    }

    public virtual void Draw(SelneNo.Image image)
    {
        // Passes this renderer and the image to the shared engine's nzs call, together with the
        // resource stream and a fixed string, instead of rendering here.
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "\u0022\u0032\u005f\u0070\u006d\u0060\u0035\u0054\u0061\u004f", new object[]
        {
            this,
            image
        });
    }

    public void Draw(SelneNo.Image image, Bitmap bitmap, Graphics graphics)
    {
        // Only RasterImage instances are accepted; any other image, or null, raises ImageException
        // before the hook runs.
        SelneNo.RasterImage rasterImage = image as SelneNo.RasterImage;
        if (rasterImage == null)
        {
            throw new SelneNo.CoreExceptions.ImageException(StringTable.GetString(1522908336));
        }

        RenderOnGraphics(rasterImage, bitmap, graphics);
    }

    public virtual SelneNo.Rectangle GetClipBounds(Graphics graphics)
    {
        RectangleF clipBounds;
        // The clip Region is disposed after use. With no clip, an infinite region supplies the
        // bounds.
        using (Region clip = graphics.Clip)
        {
            if (clip != null)
            {
                clipBounds = clip.GetBounds(graphics);
            }
            else
            {
                using (Region region = new Region())
                {
                    region.MakeInfinite();
                    clipBounds = region.GetBounds(graphics);
                }
            }
        }

        // Position is floored and size ceiled independently, so X 1.5 with Width 2.2 becomes X 1
        // with Width 3. The result is then passed through the page-unit transform and inflated.
        SelneNo.Rectangle bounds = new SelneNo.Rectangle((int)Math.Floor(clipBounds.X), (int)Math.Floor(clipBounds.Y), (int)Math.Ceiling(clipBounds.Width), (int)Math.Ceiling(clipBounds.Height));
        return GetBoundsInflated(graphics, (GraphicsUnit)GetUnit(), (SelneNo.RectangleF)bounds);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        // Any RasterRenderer compares equal to another when the five settings match; state added
        // by subclasses is not compared.
        if (this == obj)
        {
            return true;
        }

        RasterRenderer other = obj as RasterRenderer;
        return other != null && EqualsCore(other);
    }

    public override int GetHashCode()
    {
        // Combines the same five values that EqualsCore compares, multiplying by 397 and XOR-ing
        // at each step, so renderers that are equal hash equally.
        return ((((int)compositingQuality * 397 ^ (int)interpolationMode) * 397 ^ (int)smoothingMode) * 397 ^ (int)textRenderingHint) * 397 ^ (int)GetUnit();
    }

    internal static double ConvertUnits(GraphicsUnit sourceUnit, GraphicsUnit targetUnit, double value, float sourceDpi, float targetDpi)
    {
        // Between device units with equal DPI, the value comes back unchanged. Otherwise it goes
        // through inches: device units divide by DPI, points by 72, Document units by 300 and
        // millimetres by 25.4 stored as a float, and the target side multiplies back. For example,
        // 10 mm to Pixel at 96 DPI is 10 / 25.4 = 0.394 inches, times 96 = 37.8 pixels.
        if (IsDeviceUnit(sourceUnit) && IsDeviceUnit(targetUnit) && sourceDpi == targetDpi)
        {
            return value;
        }

        double inches;
        switch (sourceUnit)
        {
            case GraphicsUnit.World:
            case GraphicsUnit.Pixel:
                inches = value / sourceDpi;
                break;
            case GraphicsUnit.Display:
                inches = value / sourceDpi;
                break;
            case GraphicsUnit.Point:
                inches = value / 72.0;
                break;
            case GraphicsUnit.Inch:
                inches = value;
                break;
            case GraphicsUnit.Document:
                inches = value / 300.0;
                break;
            case GraphicsUnit.Millimeter:
                inches = value / 25.399999618530273;
                break;
            // Values outside the seven named units throw ArgumentException, with a different
            // second string for source and target.
            default:
                throw new ArgumentException(StringTable.GetString(1522908976), StringTable.GetString(1522908949));
        }

        double result;
        switch (targetUnit)
        {
            case GraphicsUnit.World:
            case GraphicsUnit.Pixel:
                result = inches * targetDpi;
                break;
            case GraphicsUnit.Display:
                result = inches * targetDpi;
                break;
            case GraphicsUnit.Point:
                result = inches * 72.0;
                break;
            case GraphicsUnit.Inch:
                result = inches;
                break;
            case GraphicsUnit.Document:
                result = inches * 300.0;
                break;
            case GraphicsUnit.Millimeter:
                result = inches * 25.399999618530273;
                break;
            default:
                throw new ArgumentException(StringTable.GetString(1522908976), StringTable.GetString(1522908958));
        }

        return result;
    }

    protected static SelneNo.Rectangle GetBoundsInflated(Graphics graphics, GraphicsUnit pageUnit, SelneNo.RectangleF bounds)
    {
        // The matrix from GetUnitTransform is disposed here once the rectangle has been computed.
        Matrix matrix = GetUnitTransform(graphics, pageUnit);
        SelneNo.Rectangle result;
        if (matrix == null || matrix.IsIdentity)
        {
            result = new SelneNo.Rectangle((int)Math.Floor(bounds.X), (int)Math.Floor(bounds.Y), (int)Math.Ceiling(bounds.Width), (int)Math.Ceiling(bounds.Height));
        }
        else
        {
            SelneNo.RectangleF transformed = TransformBounds(matrix, bounds);
            result = new SelneNo.Rectangle((int)Math.Floor(transformed.X), (int)Math.Floor(transformed.Y), (int)Math.Ceiling(transformed.Width), (int)Math.Ceiling(transformed.Height));
        }

        if (matrix != null)
        {
            matrix.Dispose();
        }

        // An empty result is returned without inflation; a non-empty one is grown by Inflate(20,
        // 20).
        if (!result.IsEmpty)
        {
            result.Inflate(20, 20);
        }

        return result;
    }

    protected static SelneNo.Rectangle GetPathBoundsInflated(Graphics graphics, GraphicsUnit pageUnit, SelneNo.PointF[] points)
    {
        SelneNo.RectangleF transformed;
        // Works like GetBoundsInflated but for a point set; the using block disposes the matrix,
        // and an empty array yields a zero rectangle.
        using (Matrix matrix = GetUnitTransform(graphics, pageUnit))
        {
            transformed = TransformPointsBounds(matrix, points);
        }

        SelneNo.Rectangle result = new SelneNo.Rectangle((int)Math.Floor(transformed.X), (int)Math.Floor(transformed.Y), (int)Math.Ceiling(transformed.Width), (int)Math.Ceiling(transformed.Height));
        if (!result.IsEmpty)
        {
            result.Inflate(20, 20);
        }

        return result;
    }

    protected virtual void RenderToBitmap(SelneNo.RasterImage image, Bitmap bitmap)
    {
        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
            // The SelneNo enum values are cast by number to the System.Drawing enums, and the page
            // unit is set before the hook runs. The Graphics is disposed when the hook returns.
            graphics.SmoothingMode = (SmoothingMode)this.smoothingMode;
            graphics.TextRenderingHint = (TextRenderingHint)this.textRenderingHint;
            graphics.CompositingQuality = (CompositingQuality)this.compositingQuality;
            graphics.InterpolationMode = (InterpolationMode)this.interpolationMode;
            graphics.PageUnit = (GraphicsUnit)GetUnit();
            RenderOnGraphics(image, bitmap, graphics);
        }
    }

    /// <summary>
    /// Does nothing here; both the three-argument Draw and RenderToBitmap end in this call.
    /// </summary>
    protected virtual void RenderOnGraphics(SelneNo.RasterImage image, Bitmap bitmap, Graphics graphics)
    {
    }

    private static Matrix GetUnitTransform(Graphics graphics, GraphicsUnit pageUnit)
    {
        // Starts from the Graphics transform. Pixel, and units whose 96-DPI scale to pixels is 1
        // (Display and World), keep it unchanged. Other units get a uniform scale in pixels per
        // unit, such as 96 / 72 = 1.333 for Point or 96 for Inch. The caller disposes the returned
        // matrix.
        Matrix matrix = graphics.Transform;
        if (pageUnit != GraphicsUnit.Pixel)
        {
            double scale = ConvertUnits(pageUnit, GraphicsUnit.Pixel, 1.0, 96f, 96f);
            if (Math.Abs(scale - 1.0) > 1E-45)
            {
                if (matrix == null || matrix.IsIdentity)
                {
                    if (matrix != null)
                    {
                        matrix.Dispose();
                    }

                    matrix = new Matrix();
                    matrix.Scale((float)scale, (float)scale);
                }
                else
                {
                    // With a non-identity transform, the scale is combined with it in a new matrix
                    // and the old one is disposed.
                    Matrix scaled = new Matrix();
                    scaled.Scale((float)scale, (float)scale);
                    scaled.Multiply(matrix);
                    matrix.Dispose();
                    matrix = scaled;
                }
            }
        }

        return matrix;
    }

    /// <summary>
    /// Display, Pixel and World are the DPI-based units that ConvertUnits may return unchanged when
    /// both DPIs match.
    /// </summary>
    private static bool IsDeviceUnit(GraphicsUnit value)
    {
        return value == GraphicsUnit.Display || value == GraphicsUnit.Pixel || value == GraphicsUnit.World;
    }

    private bool EqualsCore(RasterRenderer other)
    {
        return compositingQuality == other.compositingQuality && interpolationMode == other.interpolationMode && smoothingMode == other.smoothingMode && textRenderingHint == other.textRenderingHint && GetUnit() == other.GetUnit();
    }
}
