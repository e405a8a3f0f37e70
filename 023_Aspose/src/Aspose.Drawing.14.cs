/*
 * Wraps one Graphics surface and carries out the canvas operations on it, turning each wrapper
 * argument into the library object the surface expects. Pens come from PenHandle.GetPen, brushes
 * from BrushProvider.CreateBrush, images from a cast to ImageHolder and GetImage, text layout from
 * TextFormat.GetStringFormat and color settings from ImageAttributesWrapper2.GetImageAttributes.
 * Nearly every method is a single forwarded call, so all drawing state lives in the wrapped
 * surface and is shared by every call on the canvas: clip, world transform, page unit and scale,
 * and the quality modes. BeginContainer and Save hand out holder objects that wrap tokens of this
 * one surface, and EndContainer takes a container holder back. After Dispose, every other method
 * works on a disposed surface.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

/// <summary>
/// A canvas backed by exactly one Graphics object and no other state of its own, so two canvases
/// built on the same Graphics see each other's clip and transform changes at once.
/// </summary>
internal sealed class GraphicsCanvas2 : GraphicsCanvas
{
    /// <summary>
    /// The wrapped surface. It is assigned only in the constructor, never replaced afterwards, and
    /// disposed by Dispose.
    /// </summary>
    private Graphics graphics;

    /// <summary>
    /// Takes ownership of the given surface, because Dispose later disposes it. No null check is
    /// made here, so a null surface first fails with a NullReferenceException on the first
    /// forwarded call.
    /// </summary>
    internal GraphicsCanvas2(Graphics graphics)
    {
        this.graphics = graphics;
    }

    /// <summary>
    /// Disposes the wrapped surface itself, not just this wrapper. A surface that the caller
    /// received from elsewhere is therefore disposed too, and later calls on this canvas, or on the
    /// object returned by GetGraphics, act on a disposed surface.
    /// </summary>
    public override void Dispose()
    {
        graphics.Dispose();
    }

    /// <summary>
    /// Returns the wrapped surface itself, which is how SetClip reads the clip of another canvas of
    /// this type. Changes made through the returned object show up in this canvas as well.
    /// </summary>
    public Graphics GetGraphics()
    {
        return graphics;
    }

    /// <summary>
    /// Fills the surface with a single color; no pen or brush is involved, so there is nothing to
    /// null-check.
    /// </summary>
    public override void Clear(Color color)
    {
        graphics.Clear(color);
    }

    /// <summary>
    /// Copies a block of blockRegionSize screen pixels, read at upperLeftSource in screen
    /// coordinates, to upperLeftDestination on this surface with a plain copy. For example, source
    /// (100,50), destination (0,0) and size 200x100 copy the screen area from (100,50) to (300,150)
    /// into the surface's top-left corner.
    /// </summary>
    public override void CopyFromScreen(Point upperLeftSource, Point upperLeftDestination, Size blockRegionSize)
    {
        graphics.CopyFromScreen(upperLeftSource, upperLeftDestination, blockRegionSize);
    }

    /// <summary>
    /// The same copy, except that copyPixelOperation picks the raster operation that combines
    /// screen pixels with the pixels already on the surface.
    /// </summary>
    public override void CopyFromScreen(Point upperLeftSource, Point upperLeftDestination, Size blockRegionSize, CopyPixelOperation copyPixelOperation)
    {
        graphics.CopyFromScreen(upperLeftSource, upperLeftDestination, blockRegionSize, copyPixelOperation);
    }

    /// <summary>
    /// Coordinate form of the same copy: (sourceX, sourceY) and (destinationX, destinationY) take
    /// the place of the two points.
    /// </summary>
    public override void CopyFromScreen(int sourceX, int sourceY, int destinationX, int destinationY, Size blockRegionSize, CopyPixelOperation copyPixelOperation)
    {
        graphics.CopyFromScreen(sourceX, sourceY, destinationX, destinationY, blockRegionSize, copyPixelOperation);
    }

    public override void DrawPie(PenHandle pen, Rectangle rect, float startAngle, float sweepAngle)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815206));
        }

        graphics.DrawArc(pen.GetPen(), rect, startAngle, sweepAngle);
    }

    public override void DrawPie(PenHandle pen, RectangleF rect, float startAngle, float sweepAngle)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815199));
        }

        graphics.DrawArc(pen.GetPen(), rect, startAngle, sweepAngle);
    }

    /// <summary>
    /// Strokes part of an ellipse outline. The ellipse fits the box x, y, width, height; startAngle
    /// is in degrees, clockwise from the positive x-axis, and sweepAngle continues from there. For
    /// example, box (0,0,100,100) with start 0 and sweep 90 draws the quarter from the right-most
    /// point (100,50) down to the bottom point (50,100). Integer angles cannot express fractions of
    /// a degree.
    /// </summary>
    public override void DrawArc(PenHandle pen, int x, int y, int width, int height, int startAngle, int sweepAngle)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815180));
        }

        graphics.DrawArc(pen.GetPen(), x, y, width, height, startAngle, sweepAngle);
    }

    /// <summary>
    /// Float form of the arc. The box and angles mean the same as before, and a negative sweepAngle
    /// runs counterclockwise.
    /// </summary>
    public override void DrawArc(PenHandle pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815173));
        }

        graphics.DrawArc(pen.GetPen(), x, y, width, height, startAngle, sweepAngle);
    }

    /// <summary>
    /// Draws one cubic Bezier that starts at pt1 and ends at pt4. pt2 and pt3 only pull the curve
    /// toward themselves and are generally not passed through.
    /// </summary>
    public override void DrawBezier(PenHandle pen, PointF pt1, PointF pt2, PointF pt3, PointF pt4)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405814898));
        }

        graphics.DrawBezier(pen.GetPen(), pt1, pt2, pt3, pt4);
    }

    /// <summary>
    /// Integer-point form of the same single Bezier segment.
    /// </summary>
    public override void DrawBezier(PenHandle pen, Point pt1, Point pt2, Point pt3, Point pt4)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405814891));
        }

        graphics.DrawBezier(pen.GetPen(), pt1, pt2, pt3, pt4);
    }

    /// <summary>
    /// Coordinate form: (x1,y1) and (x4,y4) are the ends, and (x2,y2) and (x3,y3) are the control
    /// points.
    /// </summary>
    public override void DrawBezier(PenHandle pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405814888));
        }

        graphics.DrawBezier(pen.GetPen(), x1, y1, x2, y2, x3, y3, x4, y4);
    }

    public override void DrawLines(PenHandle pen, Point[] points)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405814865));
        }

        graphics.DrawBeziers(pen.GetPen(), points);
    }

    public override void DrawLines(PenHandle pen, PointF[] points)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405814862));
        }

        graphics.DrawBeziers(pen.GetPen(), points);
    }

    public override void DrawPolygon2(PenHandle pen, PointF[] points)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405814855));
        }

        graphics.DrawClosedCurve(pen.GetPen(), points);
    }

    public override void DrawPolygon2(PenHandle pen, Point[] points)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405814836));
        }

        graphics.DrawClosedCurve(pen.GetPen(), points);
    }

    /// <summary>
    /// Draws a cardinal spline through every point and back to the first, so the outline is always
    /// closed. A tension of 0 gives straight sides, and larger values bend the curve more around
    /// each point. fillMode is required by the surface but does not change an outline.
    /// </summary>
    public override void DrawClosedCurve(PenHandle pen, Point[] points, float tension, FillMode fillMode)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405814829));
        }

        graphics.DrawClosedCurve(pen.GetPen(), points, tension, fillMode);
    }

    /// <summary>
    /// Float-point form of the closed spline; tension and fillMode behave as in the integer form.
    /// </summary>
    public override void DrawClosedCurve(PenHandle pen, PointF[] points, float tension, FillMode fillMode)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405814810));
        }

        graphics.DrawClosedCurve(pen.GetPen(), points, tension, fillMode);
    }

    /// <summary>
    /// Draws an open cardinal spline through the points in order with the surface's default tension
    /// of 0.5. Each corner is rounded according to its neighbouring points instead of meeting at a
    /// sharp angle.
    /// </summary>
    public override void DrawCurve(PenHandle pen, Point[] points)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405814803));
        }

        graphics.DrawCurve(pen.GetPen(), points);
    }

    /// <summary>
    /// Float-point form of the default-tension open spline.
    /// </summary>
    public override void DrawCurve(PenHandle pen, PointF[] points)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405814800));
        }

        graphics.DrawCurve(pen.GetPen(), points);
    }

    /// <summary>
    /// The caller chooses the tension: 0 draws straight segments between the points, and larger
    /// values swing the curve wider around each point.
    /// </summary>
    public override void DrawCurve(PenHandle pen, PointF[] points, float tension)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815033));
        }

        graphics.DrawCurve(pen.GetPen(), points, tension);
    }

    /// <summary>
    /// Integer-point form of the open spline with an explicit tension.
    /// </summary>
    public override void DrawCurve(PenHandle pen, Point[] points, float tension)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815030));
        }

        graphics.DrawCurve(pen.GetPen(), points, tension);
    }

    /// <summary>
    /// Draws only part of the spline, starting at points[offset] and spanning numberOfSegments
    /// segments, while the points outside that span still shape its ends. For example, with 6
    /// points, offset 1 and 3 segments, the curve runs from points[1] to points[4]. The span must
    /// not run past the last point.
    /// </summary>
    public override void DrawCurve(PenHandle pen, PointF[] points, int offset, int numberOfSegments)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815023));
        }

        graphics.DrawCurve(pen.GetPen(), points, offset, numberOfSegments);
    }

    /// <summary>
    /// Partial spline with an explicit tension on integer points; offset and numberOfSegments pick
    /// the span as in the float overload without tension.
    /// </summary>
    public override void DrawCurve(PenHandle pen, Point[] points, int offset, int numberOfSegments, float tension)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815004));
        }

        graphics.DrawCurve(pen.GetPen(), points, offset, numberOfSegments, tension);
    }

    /// <summary>
    /// Float-point partial spline with an explicit tension.
    /// </summary>
    public override void DrawCurve(PenHandle pen, PointF[] points, int offset, int numberOfSegments, float tension)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405814997));
        }

        graphics.DrawCurve(pen.GetPen(), points, offset, numberOfSegments, tension);
    }

    public override void DrawRectangle(PenHandle pen, Rectangle rect)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405814978));
        }

        graphics.DrawEllipse(pen.GetPen(), rect);
    }

    public override void DrawRectangle(PenHandle pen, RectangleF rect)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405814971));
        }

        graphics.DrawEllipse(pen.GetPen(), rect);
    }

    public override void DrawRectangle2(PenHandle pen, int x, int y, int width, int height)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405814968));
        }

        graphics.DrawEllipse(pen.GetPen(), x, y, width, height);
    }

    public override void DrawRectangle2(PenHandle pen, float x, float y, float width, float height)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405814945));
        }

        graphics.DrawEllipse(pen.GetPen(), x, y, width, height);
    }

    /// <summary>
    /// Scales the icon to fill targetRect.
    /// </summary>
    public override void DrawIcon(Icon icon, Rectangle targetRect)
    {
        if (icon == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405814942));
        }

        graphics.DrawIcon(icon, targetRect);
    }

    /// <summary>
    /// Draws the icon with its top-left corner at (x, y), at the icon's own size.
    /// </summary>
    public override void DrawIcon(Icon icon, int x, int y)
    {
        if (icon == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405814935));
        }

        graphics.DrawIcon(icon, x, y);
    }

    /// <summary>
    /// Draws the icon at targetRect's location without stretching it to the rectangle's size.
    /// </summary>
    public override void DrawIconUnstretched(Icon icon, Rectangle targetRect)
    {
        if (icon == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405814916));
        }

        graphics.DrawIconUnstretched(icon, targetRect);
    }

    /// <summary>
    /// The cast goes through object, so it is checked at run time: a non-null DrawableImage that is
    /// not an ImageHolder throws InvalidCastException. The image is drawn at point at its physical
    /// size, which depends on its resolution; for example, a 200-pixel-wide image stored at 192 dpi
    /// covers 100 pixels on a 96 dpi surface.
    /// </summary>
    public override void DrawImage(DrawableImage image, Point point)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816701));
        }

        graphics.DrawImage(((ImageHolder)(object)image).GetImage(), point);
    }

    /// <summary>
    /// Float-point form of the physical-size draw.
    /// </summary>
    public override void DrawImage(DrawableImage image, PointF point)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816682));
        }

        graphics.DrawImage(((ImageHolder)(object)image).GetImage(), point);
    }

    /// <summary>
    /// destPoints holds three points, where the image's upper-left, upper-right and lower-left
    /// corners land; the fourth corner completes a parallelogram. For example, (0,0), (100,0),
    /// (0,50) draws the image 100 wide and 50 high, while (0,0), (0,100), (-50,0) turns it a
    /// quarter turn.
    /// </summary>
    public override void DrawImage(DrawableImage image, Point[] destPoints)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816675));
        }

        graphics.DrawImage(((ImageHolder)(object)image).GetImage(), destPoints);
    }

    /// <summary>
    /// Float-point form of the three-point parallelogram mapping.
    /// </summary>
    public override void DrawImage(DrawableImage image, PointF[] destPoints)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816672));
        }

        graphics.DrawImage(((ImageHolder)(object)image).GetImage(), destPoints);
    }

    /// <summary>
    /// Stretches or shrinks the whole image to fill rect. For example, a 50x50 image drawn into a
    /// 100x200 rectangle doubles in width and quadruples in height.
    /// </summary>
    public override void DrawImage(DrawableImage image, Rectangle rect)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816649));
        }

        graphics.DrawImage(((ImageHolder)(object)image).GetImage(), rect);
    }

    /// <summary>
    /// Float form of drawing the image to fill a rectangle.
    /// </summary>
    public override void DrawImage(DrawableImage image, RectangleF rect)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816646));
        }

        graphics.DrawImage(((ImageHolder)(object)image).GetImage(), rect);
    }

    /// <summary>
    /// Draws the image with its top-left corner at (x, y) at physical size, as in the Point
    /// overload.
    /// </summary>
    public override void DrawImage(DrawableImage image, int x, int y)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816639));
        }

        graphics.DrawImage(((ImageHolder)(object)image).GetImage(), x, y);
    }

    /// <summary>
    /// Float-coordinate form of the physical-size draw.
    /// </summary>
    public override void DrawImage(DrawableImage image, float x, float y)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816620));
        }

        graphics.DrawImage(((ImageHolder)(object)image).GetImage(), x, y);
    }

    /// <summary>
    /// Takes only the part of the image inside srcRect, measured in srcUnit, and scales it into
    /// destRect. For example, srcRect (0,0,50,50) in pixels drawn into destRect (0,0,100,100) shows
    /// the top-left 50-pixel square at twice its size.
    /// </summary>
    public override void DrawImage(DrawableImage image, Rectangle destRect, Rectangle srcRect, GraphicsUnit srcUnit)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816613));
        }

        graphics.DrawImage(((ImageHolder)(object)image).GetImage(), destRect, srcRect, srcUnit);
    }

    /// <summary>
    /// Float form of drawing a source rectangle into a destination rectangle.
    /// </summary>
    public override void DrawImage(DrawableImage image, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816594));
        }

        graphics.DrawImage(((ImageHolder)(object)image).GetImage(), destRect, srcRect, srcUnit);
    }

    /// <summary>
    /// Maps the srcRect part of the image onto the parallelogram given by the three destPoints,
    /// with the same corner order as the points-only overload.
    /// </summary>
    public override void DrawImage(DrawableImage image, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816587));
        }

        graphics.DrawImage(((ImageHolder)(object)image).GetImage(), destPoints, srcRect, srcUnit);
    }

    /// <summary>
    /// Float form of mapping a source part onto a parallelogram.
    /// </summary>
    public override void DrawImage(DrawableImage image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816584));
        }

        graphics.DrawImage(((ImageHolder)(object)image).GetImage(), destPoints, srcRect, srcUnit);
    }

    /// <summary>
    /// A null imageAttributes is passed on as null, which draws without color adjustment. Otherwise
    /// the wrapped ImageAttributes applies its settings to the srcRect part while it is mapped onto
    /// destPoints.
    /// </summary>
    public override void DrawImage(DrawableImage image, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit, ImageAttributesWrapper2 imageAttributes)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816817));
        }

        graphics.DrawImage(((ImageHolder)(object)image).GetImage(), destPoints, srcRect, srcUnit, imageAttributes == null ? null : imageAttributes.GetImageAttributes());
    }

    /// <summary>
    /// Float form of the parallelogram draw with optional image attributes.
    /// </summary>
    public override void DrawImage(DrawableImage image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit, ImageAttributesWrapper2 imageAttributes)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816814));
        }

        graphics.DrawImage(((ImageHolder)(object)image).GetImage(), destPoints, srcRect, srcUnit, imageAttributes == null ? null : imageAttributes.GetImageAttributes());
    }

    /// <summary>
    /// Scales the whole image into the box at (x, y) with the given width and height.
    /// </summary>
    public override void DrawImage(DrawableImage image, int x, int y, int width, int height)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816807));
        }

        graphics.DrawImage(((ImageHolder)(object)image).GetImage(), x, y, width, height);
    }

    /// <summary>
    /// Float form of scaling the whole image into a box.
    /// </summary>
    public override void DrawImage(DrawableImage image, float x, float y, float width, float height)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816788));
        }

        graphics.DrawImage(((ImageHolder)(object)image).GetImage(), x, y, width, height);
    }

    /// <summary>
    /// Draws only the srcRect part of the image, measured in srcUnit, with its top-left corner at
    /// (x, y).
    /// </summary>
    public override void DrawImage(DrawableImage image, int x, int y, Rectangle srcRect, GraphicsUnit srcUnit)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816781));
        }

        graphics.DrawImage(((ImageHolder)(object)image).GetImage(), x, y, srcRect, srcUnit);
    }

    /// <summary>
    /// Float form of drawing a source part at a point.
    /// </summary>
    public override void DrawImage(DrawableImage image, float x, float y, RectangleF srcRect, GraphicsUnit srcUnit)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816762));
        }

        graphics.DrawImage(((ImageHolder)(object)image).GetImage(), x, y, srcRect, srcUnit);
    }

    /// <summary>
    /// srcX, srcY, srcWidth and srcHeight form the source rectangle in srcUnit, which is scaled
    /// into destRect. For example, source 0,0,25,25 into a 100x100 destRect enlarges that corner
    /// fourfold.
    /// </summary>
    public override void DrawImage(DrawableImage image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816755));
        }

        graphics.DrawImage(((ImageHolder)(object)image).GetImage(), destRect, srcX, srcY, srcWidth, srcHeight, srcUnit);
    }

    /// <summary>
    /// Same mapping as the integer-source overload, but the source rectangle may use fractional
    /// coordinates.
    /// </summary>
    public override void DrawImage(DrawableImage image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816752));
        }

        graphics.DrawImage(((ImageHolder)(object)image).GetImage(), destRect, srcX, srcY, srcWidth, srcHeight, srcUnit);
    }

    /// <summary>
    /// Integer source rectangle scaled into destRect; a null imageAttributes draws without color
    /// adjustment, as in the other attribute overloads.
    /// </summary>
    public override void DrawImage(DrawableImage image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit, ImageAttributesWrapper2 imageAttributes)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816729));
        }

        graphics.DrawImage(((ImageHolder)(object)image).GetImage(), destRect, srcX, srcY, srcWidth, srcHeight, srcUnit, imageAttributes == null ? null : imageAttributes.GetImageAttributes());
    }

    /// <summary>
    /// Fractional source rectangle into destRect with optional image attributes.
    /// </summary>
    public override void DrawImage(DrawableImage image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit, ImageAttributesWrapper2 imageAttributes)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816726));
        }

        graphics.DrawImage(((ImageHolder)(object)image).GetImage(), destRect, srcX, srcY, srcWidth, srcHeight, srcUnit, imageAttributes == null ? null : imageAttributes.GetImageAttributes());
    }

    /// <summary>
    /// Draws the image at point at its physical size, ignoring any destination scaling.
    /// </summary>
    public override void DrawImageUnscaled(DrawableImage image, Point point)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816719));
        }

        graphics.DrawImageUnscaled(((ImageHolder)(object)image).GetImage(), point);
    }

    /// <summary>
    /// Only rect's location is used: its width and height neither scale nor clip the image.
    /// </summary>
    public override void DrawImageUnscaled(DrawableImage image, Rectangle rect)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816444));
        }

        graphics.DrawImageUnscaled(((ImageHolder)(object)image).GetImage(), rect);
    }

    /// <summary>
    /// Draws the image at its physical size with its top-left corner at (x, y).
    /// </summary>
    public override void DrawImageUnscaled(DrawableImage image, int x, int y)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816437));
        }

        graphics.DrawImageUnscaled(((ImageHolder)(object)image).GetImage(), x, y);
    }

    /// <summary>
    /// Only x and y position the image; width and height do not change its size.
    /// </summary>
    public override void DrawImageUnscaled(DrawableImage image, int x, int y, int width, int height)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816418));
        }

        graphics.DrawImageUnscaled(((ImageHolder)(object)image).GetImage(), x, y, width, height);
    }

    /// <summary>
    /// Draws the image at its own size and cuts off whatever lies outside rect. For example, a
    /// 300x300 image in a 100x100 rectangle shows only its top-left 100x100 part.
    /// </summary>
    public override void DrawImageUnscaledAndClipped(DrawableImage image, Rectangle rect)
    {
        if (image == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816411));
        }

        graphics.DrawImageUnscaledAndClipped(((ImageHolder)(object)image).GetImage(), rect);
    }

    /// <summary>
    /// Draws a straight segment from pt1 to pt2 using the pen's width, dash style and caps.
    /// </summary>
    public override void DrawLine(PenHandle pen, PointF pt1, PointF pt2)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816408));
        }

        graphics.DrawLine(pen.GetPen(), pt1, pt2);
    }

    /// <summary>
    /// Integer-point form of the straight segment.
    /// </summary>
    public override void DrawLine(PenHandle pen, Point pt1, Point pt2)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816385));
        }

        graphics.DrawLine(pen.GetPen(), pt1, pt2);
    }

    public override void DrawEllipse(PenHandle pen, int x1, int y1, int x2, int y2)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816382));
        }

        graphics.DrawLine(pen.GetPen(), x1, y1, x2, y2);
    }

    public override void DrawEllipse(PenHandle pen, float x1, float y1, float x2, float y2)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816375));
        }

        graphics.DrawLine(pen.GetPen(), x1, y1, x2, y2);
    }

    public override void DrawPolygon(PenHandle pen, PointF[] points)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816356));
        }

        graphics.DrawLines(pen.GetPen(), points);
    }

    public override void DrawPolygon(PenHandle pen, Point[] points)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816349));
        }

        graphics.DrawLines(pen.GetPen(), points);
    }

    /// <summary>
    /// Strokes every figure of path. Only the pen is checked, so a null path is left for the
    /// surface to reject.
    /// </summary>
    public override void DrawPath(PenHandle pen, GraphicsPath path)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816330));
        }

        graphics.DrawPath(pen.GetPen(), path);
    }

    /// <summary>
    /// Outlines a pie wedge: the arc of the ellipse in rect plus two straight radii back to the
    /// ellipse's center. For example, start 0 and sweep 90 closes off the lower-right quarter.
    /// </summary>
    public override void DrawPie2(PenHandle pen, Rectangle rect, float startAngle, float sweepAngle)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816323));
        }

        graphics.DrawPie(pen.GetPen(), rect, startAngle, sweepAngle);
    }

    /// <summary>
    /// Float-rectangle form of the wedge outline.
    /// </summary>
    public override void DrawPie2(PenHandle pen, RectangleF rect, float startAngle, float sweepAngle)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816576));
        }

        graphics.DrawPie(pen.GetPen(), rect, startAngle, sweepAngle);
    }

    public override void DrawArc2(PenHandle pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816553));
        }

        graphics.DrawPie(pen.GetPen(), x, y, width, height, startAngle, sweepAngle);
    }

    public override void DrawArc2(PenHandle pen, int x, int y, int width, int height, int startAngle, int sweepAngle)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816550));
        }

        graphics.DrawPie(pen.GetPen(), x, y, width, height, startAngle, sweepAngle);
    }

    public override void DrawCurve2(PenHandle pen, Point[] points)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816543));
        }

        graphics.DrawPolygon(pen.GetPen(), points);
    }

    public override void DrawCurve2(PenHandle pen, PointF[] points)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816524));
        }

        graphics.DrawPolygon(pen.GetPen(), points);
    }

    public override void DrawEllipse(PenHandle pen, Rectangle rect)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816517));
        }

        graphics.DrawRectangle(pen.GetPen(), rect);
    }

    /// <summary>
    /// Strokes the rectangle's outline. With a one-pixel pen, box (0,0,10,10) puts the right and
    /// bottom edges on x=10 and y=10, so the outline covers 11 pixels across.
    /// </summary>
    public override void DrawRectangle(PenHandle pen, float x, float y, float width, float height)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816498));
        }

        graphics.DrawRectangle(pen.GetPen(), x, y, width, height);
    }

    /// <summary>
    /// Integer form of the rectangle outline, with the same width-plus-one pixel coverage.
    /// </summary>
    public override void DrawRectangle(PenHandle pen, int x, int y, int width, int height)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816491));
        }

        graphics.DrawRectangle(pen.GetPen(), x, y, width, height);
    }

    /// <summary>
    /// Strokes each rectangle in rects, in array order, with the same pen.
    /// </summary>
    public override void DrawRectangles(PenHandle pen, RectangleF[] rects)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816488));
        }

        graphics.DrawRectangles(pen.GetPen(), rects);
    }

    /// <summary>
    /// Integer form of stroking several rectangles.
    /// </summary>
    public override void DrawRectangles(PenHandle pen, Rectangle[] rects)
    {
        if (pen == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816465));
        }

        graphics.DrawRectangles(pen.GetPen(), rects);
    }

    /// <summary>
    /// Only the brush is checked; text and font go straight to the surface. The text wraps inside
    /// layoutRectangle and is cut off at its edges, using the default layout.
    /// </summary>
    public override void DrawString(string text, Font font, BrushProvider brush, RectangleF layoutRectangle)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816462));
        }

        graphics.DrawString(text, font, brush.CreateBrush(), layoutRectangle);
    }

    /// <summary>
    /// Draws the text starting at point, breaking lines only where the text itself contains line
    /// breaks.
    /// </summary>
    public override void DrawString(string text, Font font, BrushProvider brush, PointF point)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816455));
        }

        graphics.DrawString(text, font, brush.CreateBrush(), point);
    }

    /// <summary>
    /// A null format becomes a null StringFormat, which the surface treats as its default layout.
    /// </summary>
    public override void DrawString(string text, Font font, BrushProvider brush, PointF point, TextFormat format)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816180));
        }

        graphics.DrawString(text, font, brush.CreateBrush(), point, format == null ? null : format.GetStringFormat());
    }

    /// <summary>
    /// Wraps the text inside layoutRectangle with the given format's alignment and trimming; a null
    /// format falls back to the default layout.
    /// </summary>
    public override void DrawString(string text, Font font, BrushProvider brush, RectangleF layoutRectangle, TextFormat format)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816173));
        }

        graphics.DrawString(text, font, brush.CreateBrush(), layoutRectangle, format == null ? null : format.GetStringFormat());
    }

    /// <summary>
    /// Coordinate form of drawing text from a starting point with the default layout.
    /// </summary>
    public override void DrawString(string text, Font font, BrushProvider brush, float x, float y)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816154));
        }

        graphics.DrawString(text, font, brush.CreateBrush(), x, y);
    }

    /// <summary>
    /// Coordinate form with a format; a null format means the default layout.
    /// </summary>
    public override void DrawString(string text, Font font, BrushProvider brush, float x, float y, TextFormat format)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816147));
        }

        graphics.DrawString(text, font, brush.CreateBrush(), x, y, format == null ? null : format.GetStringFormat());
    }

    /// <summary>
    /// Closes the container held by container and brings the surface back to the state it had when
    /// that container began; containers begun inside it are closed as well. The null check prevents
    /// GetGraphics from being called on nothing.
    /// </summary>
    public override void EndContainer(GraphicsState3 container)
    {
        if (container == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816144));
        }

        graphics.EndContainer(container.GetGraphics());
    }

    /// <summary>
    /// Opens a nested container. Transform, clip and quality changes made afterwards last only
    /// until EndContainer receives the returned holder.
    /// </summary>
    public override GraphicsState3 BeginContainer()
    {
        return new GraphicsState3(graphics.BeginContainer());
    }

    /// <summary>
    /// The new container also maps srcRect, measured in unit, onto dstRect. For example, srcRect
    /// (0,0,100,100) with dstRect (0,0,200,200) makes every later drawing unit twice as large.
    /// </summary>
    public override GraphicsState3 BeginContainer(Rectangle dstRect, Rectangle srcRect, GraphicsUnit unit)
    {
        return new GraphicsState3(graphics.BeginContainer(dstRect, srcRect, unit));
    }

    /// <summary>
    /// Float form of the container that maps a source rectangle onto a destination rectangle.
    /// </summary>
    public override GraphicsState3 BeginContainer(RectangleF dstRect, RectangleF srcRect, GraphicsUnit unit)
    {
        return new GraphicsState3(graphics.BeginContainer(dstRect, srcRect, unit));
    }

    /// <summary>
    /// Captures the surface's current transform, clip and quality settings in a holder without
    /// changing the surface.
    /// </summary>
    public override GraphicsStateHolder Save()
    {
        return new GraphicsStateHolder(graphics.Save());
    }

    public override void DrawMetafile(GraphicsStateHolder state)
    {
        if (state == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816121));
        }

        graphics.Restore(state.GetState());
    }

    /// <summary>
    /// Adds data as a comment record, which has meaning only when the surface records into a
    /// metafile.
    /// </summary>
    public override void AddMetafileComment(byte[] data)
    {
        graphics.AddMetafileComment(data);
    }

    /// <summary>
    /// Removes rect from the clip region, so later drawing inside rect is cut off. For example,
    /// clip (0,0,100,100) minus (25,25,50,50) leaves a frame 25 pixels wide.
    /// </summary>
    public override void ExcludeClip2(Rectangle rect)
    {
        graphics.ExcludeClip(rect);
    }

    public override void SetClip2(Region region)
    {
        graphics.ExcludeClip(region);
    }

    public override void FillPolygon(BrushProvider brush, PointF[] points)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816118));
        }

        graphics.FillClosedCurve(brush.CreateBrush(), points);
    }

    public override void FillPolygon(BrushProvider brush, Point[] points)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816111));
        }

        graphics.FillClosedCurve(brush.CreateBrush(), points);
    }

    public override void FillPolygon(BrushProvider brush, PointF[] points, FillMode fillMode)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816092));
        }

        graphics.FillClosedCurve(brush.CreateBrush(), points, fillMode);
    }

    public override void FillPolygon(BrushProvider brush, Point[] points, FillMode fillMode)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816085));
        }

        graphics.FillClosedCurve(brush.CreateBrush(), points, fillMode);
    }

    /// <summary>
    /// Fills the closed cardinal spline through the points, bent by tension. fillMode decides which
    /// overlapping areas count as inside: Alternate leaves areas crossed an even number of times
    /// empty, while Winding fills them.
    /// </summary>
    public override void FillClosedCurve(BrushProvider brush, PointF[] points, FillMode fillMode, float tension)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816066));
        }

        graphics.FillClosedCurve(brush.CreateBrush(), points, fillMode, tension);
    }

    /// <summary>
    /// Integer-point form of filling the closed spline.
    /// </summary>
    public override void FillClosedCurve(BrushProvider brush, Point[] points, FillMode fillMode, float tension)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816315));
        }

        graphics.FillClosedCurve(brush.CreateBrush(), points, fillMode, tension);
    }

    public override void FillRectangle(BrushProvider brush, Rectangle rect)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816312));
        }

        graphics.FillEllipse(brush.CreateBrush(), rect);
    }

    public override void FillRectangle(BrushProvider brush, RectangleF rect)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816289));
        }

        graphics.FillEllipse(brush.CreateBrush(), rect);
    }

    public override void FillRectangle(BrushProvider brush, float x, float y, float width, float height)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816286));
        }

        graphics.FillEllipse(brush.CreateBrush(), x, y, width, height);
    }

    public override void FillRectangle(BrushProvider brush, int x, int y, int width, int height)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816279));
        }

        graphics.FillEllipse(brush.CreateBrush(), x, y, width, height);
    }

    /// <summary>
    /// Fills the inside of every figure in path using the path's own fill mode; path itself is not
    /// checked here.
    /// </summary>
    public override void FillPath(BrushProvider brush, GraphicsPath path)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816260));
        }

        graphics.FillPath(brush.CreateBrush(), path);
    }

    /// <summary>
    /// Fills a pie wedge cut from the ellipse in rect. For example, start 270 and sweep 90 fills
    /// the upper-right quarter, because angles run clockwise from the positive x-axis.
    /// </summary>
    public override void FillPie(BrushProvider brush, Rectangle rect, float startAngle, float sweepAngle)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816253));
        }

        graphics.FillPie(brush.CreateBrush(), rect, startAngle, sweepAngle);
    }

    /// <summary>
    /// Integer form of filling the wedge inside the box x, y, width, height.
    /// </summary>
    public override void FillPie(BrushProvider brush, int x, int y, int width, int height, int startAngle, int sweepAngle)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816234));
        }

        graphics.FillPie(brush.CreateBrush(), x, y, width, height, startAngle, sweepAngle);
    }

    /// <summary>
    /// Float form of filling the wedge; a negative sweepAngle runs counterclockwise.
    /// </summary>
    public override void FillPie(BrushProvider brush, float x, float y, float width, float height, float startAngle, float sweepAngle)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816227));
        }

        graphics.FillPie(brush.CreateBrush(), x, y, width, height, startAngle, sweepAngle);
    }

    /// <summary>
    /// Fills the polygon through the points, closing it from the last point back to the first, with
    /// the Alternate fill mode.
    /// </summary>
    public override void FillPolygon2(BrushProvider brush, PointF[] points)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816224));
        }

        graphics.FillPolygon(brush.CreateBrush(), points);
    }

    /// <summary>
    /// Integer-point form of the polygon fill with the Alternate mode.
    /// </summary>
    public override void FillPolygon2(BrushProvider brush, Point[] points)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816201));
        }

        graphics.FillPolygon(brush.CreateBrush(), points);
    }

    /// <summary>
    /// fillMode chooses the inside. For example, with a five-pointed star drawn as one crossing
    /// outline, Alternate leaves the center pentagon empty and Winding fills it.
    /// </summary>
    public override void FillPolygon2(BrushProvider brush, Point[] points, FillMode fillMode)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816198));
        }

        graphics.FillPolygon(brush.CreateBrush(), points, fillMode);
    }

    /// <summary>
    /// Float-point form of the polygon fill with an explicit fill mode.
    /// </summary>
    public override void FillPolygon2(BrushProvider brush, PointF[] points, FillMode fillMode)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815935));
        }

        graphics.FillPolygon(brush.CreateBrush(), points, fillMode);
    }

    public override void FillEllipse(BrushProvider brush, RectangleF rect)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815916));
        }

        graphics.FillRectangle(brush.CreateBrush(), rect);
    }

    public override void FillEllipse(BrushProvider brush, Rectangle rect)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815909));
        }

        graphics.FillRectangle(brush.CreateBrush(), rect);
    }

    public override void FillEllipse(BrushProvider brush, int x, int y, int width, int height)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815890));
        }

        graphics.FillRectangle(brush.CreateBrush(), x, y, width, height);
    }

    public override void FillEllipse(BrushProvider brush, float x, float y, float width, float height)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815883));
        }

        graphics.FillRectangle(brush.CreateBrush(), x, y, width, height);
    }

    /// <summary>
    /// Fills each rectangle in rects with the same brush.
    /// </summary>
    public override void FillRectangles(BrushProvider brush, Rectangle[] rects)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815880));
        }

        graphics.FillRectangles(brush.CreateBrush(), rects);
    }

    /// <summary>
    /// Float form of filling several rectangles.
    /// </summary>
    public override void FillRectangles(BrushProvider brush, RectangleF[] rects)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815857));
        }

        graphics.FillRectangles(brush.CreateBrush(), rects);
    }

    /// <summary>
    /// Fills every area of region; only the brush is checked.
    /// </summary>
    public override void FillRegion(BrushProvider brush, Region region)
    {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815854));
        }

        graphics.FillRegion(brush.CreateBrush(), region);
    }

    /// <summary>
    /// Asks the surface to carry out pending operations without waiting for them to finish.
    /// </summary>
    public override void Flush()
    {
        graphics.Flush();
    }

    /// <summary>
    /// FlushIntention.Sync waits until pending operations are finished, while FlushIntention.Flush
    /// returns at once.
    /// </summary>
    public override void Flush(FlushIntention intention)
    {
        graphics.Flush(intention);
    }

    /// <summary>
    /// Returns the color nearest to color that the surface can actually display.
    /// </summary>
    public override Color GetNearestColor(Color color)
    {
        return graphics.GetNearestColor(color);
    }

    public override void ExcludeClip(Region region)
    {
        graphics.IntersectClip(region);
    }

    /// <summary>
    /// Narrows the clip to its overlap with rect. For example, clip (0,0,100,100) and rect
    /// (50,50,100,100) leave (50,50,50,50).
    /// </summary>
    public override void IntersectClip(RectangleF rect)
    {
        graphics.IntersectClip(rect);
    }

    public override void ExcludeClip(Rectangle rect)
    {
        graphics.IntersectClip(rect);
    }

    /// <summary>
    /// Reports whether point falls inside the visible clip region, in world coordinates.
    /// </summary>
    public override bool IsVisible(Point point)
    {
        return graphics.IsVisible(point);
    }

    /// <summary>
    /// Reports whether rect falls in the visible clip region.
    /// </summary>
    public override bool IsVisible(RectangleF rect)
    {
        return graphics.IsVisible(rect);
    }

    public override bool IsVisible(PointF point)
    {
        return graphics.IsVisible(point);
    }

    public override bool IsVisible(Rectangle rect)
    {
        return graphics.IsVisible(rect);
    }

    /// <summary>
    /// Coordinate form of the point visibility test.
    /// </summary>
    public override bool IsVisible(float x, float y)
    {
        return graphics.IsVisible(x, y);
    }

    public override bool IsVisible(int x, int y)
    {
        return graphics.IsVisible(x, y);
    }

    /// <summary>
    /// Coordinate form of the rectangle visibility test.
    /// </summary>
    public override bool IsVisible(float x, float y, float width, float height)
    {
        return graphics.IsVisible(x, y, width, height);
    }

    public override bool IsVisible(int x, int y, int width, int height)
    {
        return graphics.IsVisible(x, y, width, height);
    }

    /// <summary>
    /// Returns one region for each character range set on the StringFormat, covering where those
    /// characters would be drawn inside layoutRect.
    /// </summary>
    public override Region[] MeasureCharacterRanges(string text, Font font, RectangleF layoutRect, TextFormat format)
    {
        return graphics.MeasureCharacterRanges(text, font, layoutRect, format == null ? null : format.GetStringFormat());
    }

    /// <summary>
    /// Measures the text laid out without wrapping, so only line breaks in the text start new
    /// lines.
    /// </summary>
    public override SizeF MeasureString(string text, Font font)
    {
        return graphics.MeasureString(text, font);
    }

    /// <summary>
    /// Text wraps at layoutArea's width, and the returned height covers the wrapped lines.
    /// </summary>
    public override SizeF MeasureString(string text, Font font, SizeF layoutArea)
    {
        return graphics.MeasureString(text, font, layoutArea);
    }

    /// <summary>
    /// Wraps the text at width, so the same text measures taller as width shrinks.
    /// </summary>
    public override SizeF MeasureString(string text, Font font, int width)
    {
        return graphics.MeasureString(text, font, width);
    }

    /// <summary>
    /// Wraps within layoutArea using the given format; a null format falls back to the default
    /// layout.
    /// </summary>
    public override SizeF MeasureString(string text, Font font, SizeF layoutArea, TextFormat format)
    {
        return graphics.MeasureString(text, font, layoutArea, format == null ? null : format.GetStringFormat());
    }

    /// <summary>
    /// Wraps at width using the given format; a null format falls back to the default layout.
    /// </summary>
    public override SizeF MeasureString(string text, Font font, int width, TextFormat format)
    {
        return graphics.MeasureString(text, font, width, format == null ? null : format.GetStringFormat());
    }

    /// <summary>
    /// Measures the text laid out from origin with the given format; a null format falls back to
    /// the default layout.
    /// </summary>
    public override SizeF MeasureString(string text, Font font, PointF origin, TextFormat format)
    {
        return graphics.MeasureString(text, font, origin, format == null ? null : format.GetStringFormat());
    }

    /// <summary>
    /// Also reports how much of the text fits in layoutArea. For example, if only two lines fit,
    /// linesFilled is 2 and charactersFitted counts the characters on those lines.
    /// </summary>
    public override SizeF MeasureString(string text, Font font, SizeF layoutArea, TextFormat format, out int charactersFitted, out int linesFilled)
    {
        return graphics.MeasureString(text, font, layoutArea, format == null ? null : format.GetStringFormat(), out charactersFitted, out linesFilled);
    }

    /// <summary>
    /// Multiplies matrix into the world transform, prepended, so matrix acts on points before the
    /// existing transform.
    /// </summary>
    public override void MultiplyTransform(Matrix matrix)
    {
        graphics.MultiplyTransform(matrix);
    }

    /// <summary>
    /// order chooses the side: Append applies matrix after the existing transform, and Prepend
    /// applies it before.
    /// </summary>
    public override void MultiplyTransform(Matrix matrix, MatrixOrder order)
    {
        graphics.MultiplyTransform(matrix, order);
    }

    /// <summary>
    /// Replaces the clip with an unlimited region, so the whole surface can be drawn on again.
    /// </summary>
    public override void ResetClip()
    {
        graphics.ResetClip();
    }

    /// <summary>
    /// Sets the world transform back to the identity matrix.
    /// </summary>
    public override void ResetTransform()
    {
        graphics.ResetTransform();
    }

    /// <summary>
    /// Rotates by angle degrees, prepended, about the origin. For example, 90 sends (10,0) to
    /// (0,10), which on a y-down surface is a clockwise turn.
    /// </summary>
    public override void RotateTransform(float angle)
    {
        graphics.RotateTransform(angle);
    }

    /// <summary>
    /// Rotation with the side chosen by order, which matters once other transforms are present.
    /// </summary>
    public override void RotateTransform(float angle, MatrixOrder order)
    {
        graphics.RotateTransform(angle, order);
    }

    /// <summary>
    /// Scales world coordinates, prepended. For example, sx 2 and sy 3 send (1,1) to (2,3).
    /// </summary>
    public override void ScaleTransform2(float sx, float sy)
    {
        graphics.ScaleTransform(sx, sy);
    }

    public override void TranslateTransform(float sx, float sy, MatrixOrder order)
    {
        graphics.ScaleTransform(sx, sy, order);
    }

    /// <summary>
    /// Replaces the clip with rect.
    /// </summary>
    public override void SetClip(RectangleF rect)
    {
        graphics.SetClip(rect);
    }

    /// <summary>
    /// Replaces the clip with the area enclosed by path.
    /// </summary>
    public override void SetClip(GraphicsPath path)
    {
        graphics.SetClip(path);
    }

    public override void SetClip(Rectangle rect)
    {
        graphics.SetClip(rect);
    }

    /// <summary>
    /// Copies the other canvas's clip. The checked cast throws InvalidCastException if canvas is a
    /// different kind of GraphicsCanvas.
    /// </summary>
    public override void SetClip(GraphicsCanvas canvas)
    {
        if (canvas == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815847));
        }

        graphics.SetClip(((GraphicsCanvas2)(object)canvas).GetGraphics());
    }

    /// <summary>
    /// Returns the surface's current clip as a Region.
    /// </summary>
    public override Region GetClip()
    {
        return graphics.Clip;
    }

    /// <summary>
    /// Assigning the property replaces the clip with region.
    /// </summary>
    public override void SetClip(Region region)
    {
        graphics.Clip = region;
    }

    /// <summary>
    /// Combines the other canvas's clip into this one; the cast needs a canvas of this type, as in
    /// the single-argument overload.
    /// </summary>
    public override void SetClip(GraphicsCanvas canvas, CombineMode combineMode)
    {
        if (canvas == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815828));
        }

        graphics.SetClip(((GraphicsCanvas2)(object)canvas).GetGraphics(), combineMode);
    }

    /// <summary>
    /// combineMode decides how rect meets the current clip. For example, Union of clip (0,0,10,10)
    /// with rect (10,0,10,10) gives (0,0,20,10), while Intersect of the same pair leaves no area.
    /// </summary>
    public override void SetClip(Rectangle rect, CombineMode combineMode)
    {
        graphics.SetClip(rect, combineMode);
    }

    public override void SetClip(RectangleF rect, CombineMode combineMode)
    {
        graphics.SetClip(rect, combineMode);
    }

    /// <summary>
    /// Combines region with the current clip according to combineMode.
    /// </summary>
    public override void SetClip(Region region, CombineMode combineMode)
    {
        graphics.SetClip(region, combineMode);
    }

    /// <summary>
    /// Combines the area enclosed by path with the current clip according to combineMode.
    /// </summary>
    public override void SetClip(GraphicsPath path, CombineMode combineMode)
    {
        graphics.SetClip(path, combineMode);
    }

    /// <summary>
    /// Converts the points in place from srcSpace to destSpace. For example, with a world transform
    /// that translates by (10,5), World to Device turns (0,0) into (10,5).
    /// </summary>
    public override void TransformPoints(CoordinateSpace destSpace, CoordinateSpace srcSpace, PointF[] points)
    {
        graphics.TransformPoints(destSpace, srcSpace, points);
    }

    /// <summary>
    /// Integer form of the in-place conversion, so converted coordinates are stored as whole
    /// numbers.
    /// </summary>
    public override void TransformPoints(CoordinateSpace destSpace, CoordinateSpace srcSpace, Point[] points)
    {
        graphics.TransformPoints(destSpace, srcSpace, points);
    }

    /// <summary>
    /// Moves the clip region. For example, dx 5 and dy -3 turn clip (0,0,10,10) into (5,-3,10,10).
    /// </summary>
    public override void TranslateClip(int dx, int dy)
    {
        graphics.TranslateClip(dx, dy);
    }

    public override void ScaleTransform(float dx, float dy)
    {
        graphics.TranslateClip(dx, dy);
    }

    /// <summary>
    /// Translates world coordinates, prepended. For example, (10,5) sends (0,0) to (10,5).
    /// </summary>
    public override void TranslateTransform(float dx, float dy)
    {
        graphics.TranslateTransform(dx, dy);
    }

    public override void ScaleTransform(float dx, float dy, MatrixOrder order)
    {
        graphics.TranslateTransform(dx, dy, order);
    }

    /// <summary>
    /// Returns the bounding rectangle of the clip, in world units.
    /// </summary>
    public override RectangleF GetClipBounds()
    {
        return graphics.ClipBounds;
    }

    /// <summary>
    /// SourceOver blends drawn pixels with the pixels behind them, while SourceCopy overwrites
    /// them, alpha included.
    /// </summary>
    public override CompositingMode GetCompositingMode()
    {
        return graphics.CompositingMode;
    }

    public override void SetCompositingMode(CompositingMode mode)
    {
        graphics.CompositingMode = mode;
    }

    /// <summary>
    /// Chooses the quality of blending when pixels are composited.
    /// </summary>
    public override CompositingQuality GetCompositingQuality()
    {
        return graphics.CompositingQuality;
    }

    public override void SetCompositingQuality(CompositingQuality quality)
    {
        graphics.CompositingQuality = quality;
    }

    /// <summary>
    /// Horizontal resolution of the surface in dots per inch, which sets how physical units map to
    /// pixels.
    /// </summary>
    public override float GetDpiX()
    {
        return graphics.DpiX;
    }

    public override float GetDpiY()
    {
        return graphics.DpiY;
    }

    /// <summary>
    /// Chooses how pixels are sampled when an image is drawn scaled or rotated.
    /// </summary>
    public override InterpolationMode GetInterpolationMode()
    {
        return graphics.InterpolationMode;
    }

    public override void SetInterpolationMode(InterpolationMode mode)
    {
        graphics.InterpolationMode = mode;
    }

    /// <summary>
    /// True when the clip has no area, so nothing can be drawn.
    /// </summary>
    public override bool IsClipEmpty()
    {
        return graphics.IsClipEmpty;
    }

    /// <summary>
    /// True when the clip, narrowed to the surface's visible area, has no area.
    /// </summary>
    public override bool IsVisibleClipEmpty()
    {
        return graphics.IsVisibleClipEmpty;
    }

    /// <summary>
    /// PageScale multiplies the page unit. For example, with PageUnit Pixel and scale 2, one world
    /// unit covers two pixels.
    /// </summary>
    public override float GetPageScale()
    {
        return graphics.PageScale;
    }

    public override void SetPageScale(float scale)
    {
        graphics.PageScale = scale;
    }

    /// <summary>
    /// The page unit converts world units to device units through the resolution. For example, with
    /// Inch and DpiX 96, one unit spans 96 pixels.
    /// </summary>
    public override GraphicsUnit GetPageUnit()
    {
        return graphics.PageUnit;
    }

    public override void SetPageUnit(GraphicsUnit unit)
    {
        graphics.PageUnit = unit;
    }

    /// <summary>
    /// Chooses how pixel centers are offset while drawing; Half shifts them by half a pixel.
    /// </summary>
    public override PixelOffsetMode GetPixelOffsetMode()
    {
        return graphics.PixelOffsetMode;
    }

    public override void SetPixelOffsetMode(PixelOffsetMode mode)
    {
        graphics.PixelOffsetMode = mode;
    }

    /// <summary>
    /// Origin used for dithering and for the start of hatch brush patterns.
    /// </summary>
    public override Point GetRenderingOrigin()
    {
        return graphics.RenderingOrigin;
    }

    public override void SetRenderingOrigin(Point origin)
    {
        graphics.RenderingOrigin = origin;
    }

    /// <summary>
    /// Chooses antialiasing for lines, curves and the edges of filled shapes; text has its own
    /// hint.
    /// </summary>
    public override SmoothingMode GetSmoothingMode()
    {
        return graphics.SmoothingMode;
    }

    public override void SetSmoothingMode(SmoothingMode mode)
    {
        graphics.SmoothingMode = mode;
    }

    /// <summary>
    /// Gamma correction used for antialiased text, in the range 0 to 12.
    /// </summary>
    public override int GetTextContrast()
    {
        return graphics.TextContrast;
    }

    public override void Clear(int contrast)
    {
        graphics.TextContrast = contrast;
    }

    /// <summary>
    /// Chooses how text is rendered, such as grid-fitted or antialiased.
    /// </summary>
    public override TextRenderingHint GetTextRenderingHint()
    {
        return graphics.TextRenderingHint;
    }

    public override void SetTextRenderingHint(TextRenderingHint hint)
    {
        graphics.TextRenderingHint = hint;
    }

    /// <summary>
    /// Returns the world transform as a Matrix.
    /// </summary>
    public override Matrix GetTransform()
    {
        return graphics.Transform;
    }

    /// <summary>
    /// Replaces the world transform with matrix.
    /// </summary>
    public override void SetTransform(Matrix matrix)
    {
        graphics.Transform = matrix;
    }

    /// <summary>
    /// Returns the bounds of the visible clip: the clip narrowed to the surface's visible area.
    /// </summary>
    public override RectangleF GetVisibleClipBounds()
    {
        return graphics.VisibleClipBounds;
    }

    /// <summary>
    /// Passes each record of the metafile to callback, and a callback returning false ends the
    /// enumeration. The checked casts mean the DrawableImage must be an ImageHolder whose image is
    /// a Metafile; otherwise InvalidCastException follows the null check. destPoints place the
    /// metafile as a parallelogram.
    /// </summary>
    public override void EnumerateMetafile(DrawableImage metafile, PointF[] destPoints, Graphics.EnumerateMetafileProc callback)
    {
        if (metafile == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815821));
        }

        graphics.EnumerateMetafile((Metafile)(object)((ImageHolder)(object)metafile).GetImage(), destPoints, callback);
    }

    /// <summary>
    /// Integer form of enumerating records placed on a three-point parallelogram.
    /// </summary>
    public override void EnumerateMetafile(DrawableImage metafile, Point[] destPoints, Graphics.EnumerateMetafileProc callback)
    {
        if (metafile == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816058));
        }

        graphics.EnumerateMetafile((Metafile)(object)((ImageHolder)(object)metafile).GetImage(), destPoints, callback);
    }

    /// <summary>
    /// Enumerates records for the metafile placed at destPoint.
    /// </summary>
    public override void EnumerateMetafile(DrawableImage metafile, Point destPoint, Graphics.EnumerateMetafileProc callback)
    {
        if (metafile == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816051));
        }

        graphics.EnumerateMetafile((Metafile)(object)((ImageHolder)(object)metafile).GetImage(), destPoint, callback);
    }

    /// <summary>
    /// Float form of enumerating records at a point.
    /// </summary>
    public override void EnumerateMetafile(DrawableImage metafile, PointF destPoint, Graphics.EnumerateMetafileProc callback)
    {
        if (metafile == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816048));
        }

        graphics.EnumerateMetafile((Metafile)(object)((ImageHolder)(object)metafile).GetImage(), destPoint, callback);
    }

    /// <summary>
    /// Enumerates records for the metafile scaled into destRect.
    /// </summary>
    public override void EnumerateMetafile(DrawableImage metafile, Rectangle destRect, Graphics.EnumerateMetafileProc callback)
    {
        if (metafile == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816025));
        }

        graphics.EnumerateMetafile((Metafile)(object)((ImageHolder)(object)metafile).GetImage(), destRect, callback);
    }

    /// <summary>
    /// Float form of enumerating records into a destination rectangle.
    /// </summary>
    public override void EnumerateMetafile(DrawableImage metafile, RectangleF destRect, Graphics.EnumerateMetafileProc callback)
    {
        if (metafile == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816022));
        }

        graphics.EnumerateMetafile((Metafile)(object)((ImageHolder)(object)metafile).GetImage(), destRect, callback);
    }

    /// <summary>
    /// Enumerates records for only the srcRect part of the metafile, measured in srcUnit, placed at
    /// destPoint.
    /// </summary>
    public override void EnumerateMetafile(DrawableImage metafile, Point destPoint, Rectangle srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback)
    {
        if (metafile == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405816015));
        }

        graphics.EnumerateMetafile((Metafile)(object)((ImageHolder)(object)metafile).GetImage(), destPoint, srcRect, srcUnit, callback);
    }

    /// <summary>
    /// Float form of enumerating a source part placed at a point.
    /// </summary>
    public override void EnumerateMetafile(DrawableImage metafile, PointF destPoint, RectangleF srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback)
    {
        if (metafile == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815996));
        }

        graphics.EnumerateMetafile((Metafile)(object)((ImageHolder)(object)metafile).GetImage(), destPoint, srcRect, srcUnit, callback);
    }

    /// <summary>
    /// Enumerates records for the srcRect part mapped onto the parallelogram given by destPoints.
    /// </summary>
    public override void EnumerateMetafile(DrawableImage metafile, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback)
    {
        if (metafile == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815989));
        }

        graphics.EnumerateMetafile((Metafile)(object)((ImageHolder)(object)metafile).GetImage(), destPoints, srcRect, srcUnit, callback);
    }

    /// <summary>
    /// Float form of enumerating a source part on a parallelogram.
    /// </summary>
    public override void EnumerateMetafile(DrawableImage metafile, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback)
    {
        if (metafile == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815970));
        }

        graphics.EnumerateMetafile((Metafile)(object)((ImageHolder)(object)metafile).GetImage(), destPoints, srcRect, srcUnit, callback);
    }

    /// <summary>
    /// Enumerates records for the srcRect part scaled into destRect.
    /// </summary>
    public override void EnumerateMetafile(DrawableImage metafile, Rectangle destRect, Rectangle srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback)
    {
        if (metafile == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815963));
        }

        graphics.EnumerateMetafile((Metafile)(object)((ImageHolder)(object)metafile).GetImage(), destRect, srcRect, srcUnit, callback);
    }

    /// <summary>
    /// Float form of enumerating a source part scaled into a rectangle; the checked casts apply
    /// here too.
    /// </summary>
    public override void EnumerateMetafile(DrawableImage metafile, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback)
    {
        if (metafile == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405815960));
        }

        graphics.EnumerateMetafile((Metafile)(object)((ImageHolder)(object)metafile).GetImage(), destRect, srcRect, srcUnit, callback);
    }
}
