/*
 * Reads shape adjustment attributes into an offset, a size, a rotation mode and a laid-out path,
 * then places that path at the end of a line. Create must run first, and it returns null when
 * there are no adjustments. Each BuildTransform call makes a new brush whose matrix scales,
 * rotates and moves a clone of the stored path, so the stored path stays unchanged.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeMex;

internal sealed class ShapeTransform
{
    private string units = StringTable.GetString(1247391930);
    private double offsetX;
    private double offsetY;
    /// <summary>
    /// Width and height start at 3, which ApplyImageSize treats as unset and replaces with the
    /// image size or the path bounds.
    /// </summary>
    private double width = 3;
    private double height = 3;
    private double rotationAngle;
    private GradientBrush brush;

    private bool followHorizontal;
    private bool followVertical;
    /// <summary>
    /// The scale factors stay 1 unless an image's size differs from the requested one.
    /// </summary>
    private float scaleX = 1;
    private float scaleY = 1;

    internal static ShapeTransform Create(RenderContext2 cache, ShapeOptions adjustments)
    {
        if (adjustments.GetAdjustments().Count == 0)
            return null;

        ShapeTransform nestedWarpTransform = new ShapeTransform();

        // Units stay at the default unless the attribute has content; each of the four lengths
        // falls back to its current default when absent.
        string unitsValue = adjustments.GetAttribute(StringTable.GetString(1247680299));
        if (TextUtilities.HasContent(unitsValue))
            nestedWarpTransform.units = unitsValue;

        nestedWarpTransform.offsetX = AttributeReader.ReadLength(cache, adjustments, StringTable.GetString(1247679798), (float)nestedWarpTransform.offsetX);
        nestedWarpTransform.offsetY = AttributeReader.ReadLength(cache, adjustments, StringTable.GetString(1247679768), (float)nestedWarpTransform.offsetY);
        nestedWarpTransform.width = AttributeReader.ReadLength(cache, adjustments, StringTable.GetString(1247680271), (float)nestedWarpTransform.width);
        nestedWarpTransform.height = AttributeReader.ReadLength(cache, adjustments, StringTable.GetString(1247680336), (float)nestedWarpTransform.height);

        // Writes the size just read into the options before LayoutNode receives them.
        adjustments.SetWidth(nestedWarpTransform.width);
        adjustments.SetCoordWidth(nestedWarpTransform.width);
        adjustments.SetCoordHeight(nestedWarpTransform.height);
        adjustments.SetHeight(nestedWarpTransform.height);

        // One rotation value selects horizontal follow and another selects vertical follow; any
        // other value is parsed as a fixed angle.
        if (adjustments.HasAttribute(StringTable.GetString(1247782892)))
        {
            string rotation = adjustments.GetAttribute(StringTable.GetString(1247782892));
            if (rotation == StringTable.GetString(1247159308))
                nestedWarpTransform.followHorizontal = true;
            else if (rotation == StringTable.GetString(1247391912))
                nestedWarpTransform.followVertical = true;
            else
                nestedWarpTransform.rotationAngle = DateFormatter2.ParseAngle(rotation);
        }

        // Transforms are switched off for the layout and switched back on after it.
        cache.SetTransformEnabled(false);
        nestedWarpTransform.brush = ShapeLayout.LayoutNode(cache, adjustments);
        cache.SetTransformEnabled();

        ApplyImageSize(adjustments, nestedWarpTransform);
        return nestedWarpTransform;
    }

    private static void ApplyImageSize(ShapeOptions adjustments, ShapeTransform nestedWarpTransform)
    {
        // With an image, the laid-out path's matrix is reset and unset sizes take the image's
        // size. Example: a width left at 3 with an image width of 100 becomes 100, giving scale 1;
        // a requested width of 50 gives scaleX 0.5.
        if (adjustments.HasImage())
        {
            ImageInfo metafile = adjustments.GetImageInfo();
            nestedWarpTransform.brush.SetTransform(new TransformMatrix());

            if (MathUtil.AreEqual(nestedWarpTransform.width, 3))
                nestedWarpTransform.width = metafile.GetWidth();

            if (MathUtil.AreEqual(nestedWarpTransform.height, 3))
                nestedWarpTransform.height = metafile.GetHeight();

            if (!MathUtil.AreEqual(nestedWarpTransform.width, metafile.GetWidth())
                || !MathUtil.AreEqual(nestedWarpTransform.height, metafile.GetHeight()))
            {
                nestedWarpTransform.scaleX = (float)(nestedWarpTransform.width / metafile.GetWidth());
                nestedWarpTransform.scaleY = (float)(nestedWarpTransform.height / metafile.GetHeight());
            }
        }
        else
        {
            // Without an image, unset sizes take the path bounds and the scale factors stay 1.
            RectangleF transformRect = AttributeReader.GetBounds(nestedWarpTransform.brush);

            if (MathUtil.AreEqual(nestedWarpTransform.width, 3))
                nestedWarpTransform.width = transformRect.Width;

            if (MathUtil.AreEqual(nestedWarpTransform.height, 3))
                nestedWarpTransform.height = transformRect.Height;
        }
    }

    internal GradientBrush BuildTransform(PointF start, PointF end, float defaultThickness)
    {
        return BuildTransform(start, end, defaultThickness, false);
    }

    internal GradientBrush BuildFlippedTransform(PointF start, PointF end, float defaultThickness)
    {
        return BuildTransform(start, end, defaultThickness, true);
    }

    /// <summary>
    /// In follow modes the angle points from start to end, following the line. Start (0,0) and end
    /// (10,0) give 0 degrees. Horizontal follow adds 180 when flipped, giving 180.
    /// </summary>
    private GradientBrush BuildTransform(PointF start, PointF end, float defaultThickness, bool swapStartEnd)
    {
        double angle = rotationAngle;

        if (followHorizontal || followVertical)
        {
            angle = MathUtil.ToDegrees(System.Math.Atan2(end.Y - start.Y, end.X - start.X));
        }

        // Only horizontal follow turns around when flipped; vertical follow keeps the line's
        // angle.
        if (followHorizontal && swapStartEnd)
            angle += 180;

        GradientBrush transform = new GradientBrush(null);
        transform.SetTransform(new TransformMatrix());

        float coefX = scaleX;
        float coefY = scaleY;

        // In the default units, the scale factors are multiplied by the thickness converted with
        // PointToPixel. Example: scale 1 and a thickness that converts to 4 pixels give a
        // coefficient of 4.
        if (units == StringTable.GetString(1247391930))
        {
            float arrowSize = (float)ZenbeMex.ConvertUtil.PointToPixel(defaultThickness);
            coefX *= arrowSize;
            coefY *= arrowSize;
        }

        // The scaled offset serves both as the rotation center and as the point that is moved onto
        // the line end.
        PointF rotationCenter = new PointF((float)offsetX * coefX, (float)offsetY * coefY);
        // Both prepends put the scale first, then the rotation, then the appended translate; the
        // smaller coefficient scales both axes, so coefX 2 and coefY 3 scale by 2.
        transform.GetTransform().Rotate((float)angle, rotationCenter, MatrixOrder.Prepend);
        transform.GetTransform().Scale((float)System.Math.Min(coefX, coefY), MatrixOrder.Prepend);
        // Flipped transforms are anchored at the start point, others at the end point.
        if (swapStartEnd)
            transform.GetTransform().Translate(start.X - rotationCenter.X, start.Y - rotationCenter.Y, MatrixOrder.Append);
        else
            transform.GetTransform().Translate(end.X - rotationCenter.X, end.Y - rotationCenter.Y, MatrixOrder.Append);

        // Each result gets its own path clone made with a fresh dictionary, which leaves the
        // stored brush untouched.
        transform.SetPath(brush.Clone(new System.Collections.Generic.Dictionary<object, object>()));

        return transform;
    }
}
