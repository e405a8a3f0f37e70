/*
 * Turns a CMX gradient into a brush descriptor sized to the given bounds. A linear gradient
 * becomes a LinearGradientFill with colour stops and an angle transform. An elliptical gradient
 * with more than one colour becomes a path gradient over an enlarged ellipse, and any other case
 * falls back to a red hatch brush. Colours pass through the supplied converter, and each offset is
 * read at the same index from the parallel Offsets array.
 */
using System;
using System.Drawing.Drawing2D;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class GradientBrushFactory : IBoundsMapper
{
    private readonly CmxGradient gradient;
    private readonly IConverter<CmxColor, ArgbColor> colorConverter;

    public GradientBrushFactory(CmxGradient gradient, IConverter<CmxColor, ArgbColor> cmxToGdiColorConverter)
    {
        this.gradient = gradient;
        colorConverter = cmxToGdiColorConverter;
    }

    public BrushDescriptor CreateShape(SelneNo.RectangleF bounds)
    {
        switch (gradient.Type)
        {
            case GradientTypes.Linear:
            {
                GradientStop2[] array;
                // With no edge offset, colours and offsets map one to one. Offsets must then have
                // at least as many entries as Colors.
                if (gradient.EdgeOffset == 0)
                {
                    array = new GradientStop2[gradient.Colors.Length];
                    for (var i = 0; i < gradient.Colors.Length; i++)
                    {
                        array[i] = new GradientStop2(colorConverter.Convert(gradient.Colors[i]), gradient.Offsets[i]);
                    }
                }
                else
                {
                    // With a non-zero edge offset the stops are pulled toward 0.5. Two extra stops
                    // pin the first colour at 0 and the last at 1, so both ends stay solid. An
                    // empty Colors array throws here.
                    array = new GradientStop2[gradient.Colors.Length + 2];
                    array[0] = new GradientStop2(colorConverter.Convert(gradient.Colors[0]), 0.0f);
                    array[^1] = new GradientStop2(colorConverter.Convert(gradient.Colors[^1]), 1f);
                    for (var i = 0; i < gradient.Colors.Length; i++)
                    {
                        array[i + 1] = new GradientStop2(colorConverter.Convert(gradient.Colors[i]),
                            AdjustOffset(gradient.Offsets[i], gradient.EdgeOffset));
                    }
                }

                var fill = new LinearGradientFill(
                    new System.Drawing.RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height),
                    ArgbColor.Black, ArgbColor.Black);
                fill.aned(array);
                // Without this matrix the gradient would run unrotated across the bounds.
                fill.burw(CreateAngleTransform(bounds, gradient.Angle));
                return fill;
            }
            // An elliptical gradient with a single colour skips this case and takes the hatch
            // fallback.
            case GradientTypes.Elliptical when gradient.Colors.Length > 1:
            {
                var composite = new CompositeShape();
                var shape = new ClosedShape();
                var sqrt2 = (float)Math.Sqrt(2.0);
                // An inset of about 0.207 centres the rectangle enlarged by √2: a 100-wide box
                // becomes 141.4 wide, starting 20.7 to the left. The ellipse then passes exactly
                // through the box corners.
                var inset = (sqrt2 - 1f) / 2f;
                var rectangleF = new System.Drawing.RectangleF(bounds.X - (bounds.Width * inset),
                    bounds.Y - (bounds.Height * inset), bounds.Width * sqrt2, bounds.Height * sqrt2);
                shape.AddSegments(new ArcGeometry(rectangleF));
                composite.AddChild(shape);
                var brush = new PathGradientBrushData(composite,
                    new System.Drawing.PointF(bounds.X + (bounds.Width / 2f), bounds.Y + (bounds.Height / 2f)));
                brush.aned(new GradientStop2[gradient.Colors.Length]);
                for (var i = 0; i < brush.anec().Length; i++)
                {
                    var stop = new GradientStop2(colorConverter.Convert(gradient.Colors[i]), gradient.Offsets[i]);
                    brush.anec()[i] = stop;
                }

                // The centre colour is taken from the last stop.
                brush.CenterColor = brush.anec()[brush.anec().Length - 1].GetColor();
                return brush;
            }
            default:
                return new HatchBrushFactory(ArgbColor.Red).CreateShape(bounds);
        }
    }

    private static TransformMatrix CreateAngleTransform(SelneNo.RectangleF bounds, float angle)
    {
        // Non-positive width or height, or a zero angle, returns a new matrix without transforms.
        // This also avoids dividing by zero width or height below.
        if (bounds.Width <= 0f || bounds.Height <= 0f || angle == 0f)
        {
            return new TransformMatrix();
        }

        // The gradient is stretched to the diagonal's length projected onto the angle. For a
        // 4-wide, 3-high box the diagonal is 5; at an angle equal to the diagonal's, the scales
        // are 5/4 and 5/3.
        var diagonal = Math.Sqrt((bounds.Width * bounds.Width) + (bounds.Height * bounds.Height));
        var diagonalAngle = Math.Atan2(bounds.Height, bounds.Width);
        var angleDelta = Math.Abs(angle - diagonalAngle);
        var projected = diagonal * Math.Cos(angleDelta);
        var halfWidth = bounds.Width / 2f;
        var halfHeight = bounds.Height / 2f;
        var matrix = new TransformMatrix();
        // Every step is appended, so they apply in this order: move the centre to the origin,
        // scale, rotate, then move back.
        matrix.bonq(-bounds.X - halfWidth, -bounds.Y - halfHeight,
            MatrixOrder.Append);
        matrix.bonp((float)projected / bounds.Width, (float)projected / bounds.Height,
            MatrixOrder.Append);
        matrix.bons((float)AngleConverter.bpcz(angle), MatrixOrder.Append);
        matrix.bonq(bounds.X + halfWidth, bounds.Y + halfHeight,
            MatrixOrder.Append);
        return matrix;
    }

    private static float AdjustOffset(float offset, ushort edgeOffset)
    {
        // Example: an edgeOffset of 25 gives a factor of 0.5, so 0.1 becomes 0.3 and 0.9 becomes
        // 0.7. An edgeOffset of 50 collapses every offset to 0.5.
        var factor = 1f - (edgeOffset / 50f);
        float distance;
        if (offset < 0.5f)
        {
            distance = 0.5f - offset;
            distance *= factor;
            return 0.5f - distance;
        }

        distance = offset - 0.5f;
        distance *= factor;
        return 0.5f + distance;
    }
}
