/*
 * Computes the fill or stroke for each face of a 3D shape from a set of light samples. ApplyLayout
 * must run before Layout, because it sets the fill that Layout clones and the base and extrusion
 * colors that lighting starts from. Layout sorts each face by fill mode. It keeps the glyph's own
 * fill, gives a solid color from ComputeColor, or builds a textured fill that is warped for
 * perspective or moved by the extrusion depth. Light directions are cached per sample across
 * calls.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.Drawing;
using global::System.Drawing.Drawing2D;
using global::System.IO;

#pragma warning disable 1591

/// <summary>
///     Computes the lit colors and the fills of the faces of a 3D shape.
/// </summary>
internal sealed class ShapeRenderer5 : IShapeLayout
{
    /// <summary>
    /// A copy of the caller's array, so later changes to that array do not affect the lighting.
    /// </summary>
    private readonly SurfaceSample[] mSamples;
    private readonly Dictionary<SurfaceSample, Brush2> mDirections;
    private HsvColor mBaseColor;
    private FillSource2 mFill;
    private bool mHasFill;
    private readonly float mAmbient;
    private readonly float mSpecular;
    /// <summary>
    /// Squared once here. For example, intensity 0.8 gives 0.64, which scales both the diffuse and
    /// the wrapped terms.
    /// </summary>
    private readonly float mIntensitySquared;
    private readonly bool mIsBright;
    private HsvColor mExtrusionColor;
    private readonly bool mMultiplyHighlight;
    private readonly EffectOptions mOptions;
    private readonly bool mIsPackedRenderer;
    private readonly ContextOptions2 mContext;
    private bool mBoundsProcessed;
    private RectangleF mBounds = RectangleF.Empty;

    internal ShapeRenderer5(SurfaceSample[] samples, EffectOptions options, bool isPackedRenderer, ContextOptions2 context)
    {
        mDirections = new Dictionary<SurfaceSample, Brush2>();
        mSamples = new SurfaceSample[samples.Length];
        samples.CopyTo(mSamples, 0);
        mAmbient = options.GetAmbient();
        mSpecular = options.GetSpecular();
        mIntensitySquared = (float)Math.Pow(options.GetIntensity(), 2);
        mIsBright = options.IsBright();
        mMultiplyHighlight = options.IsMultiplyHighlight();
        mOptions = options;
        mIsPackedRenderer = isPackedRenderer;
        mContext = context;
    }


    public void ApplyLayout(FillSource2 fill)
    {
        // When neither color is set, the shape color on the shared options object is changed to
        // the default before anything reads it.
        if (mOptions.GetExtrusionColor() == ColorValue2.Empty &&
            mOptions.GetShapeColor() == ColorValue2.Empty)
            mOptions.SetShapeColor(ColorValue2.Default);

        mExtrusionColor = new HsvColor(mOptions.GetExtrusionColor() != ColorValue2.Empty
            ? mOptions.GetExtrusionColor()
            : mOptions.GetShapeColor());
        // At this point mExtrusionColor falls back to the shape color, and it supplies the solid
        // fill used when no fill was passed in.
        mFill = fill ?? new SolidFill(mExtrusionColor.ToColor());
        mBaseColor = new HsvColor(fill is SolidFill ? ((SolidFill)fill).GetColor() : mOptions.GetShapeColor());
        // Recomputed after mBaseColor: when no extrusion color is set, side faces now take the
        // base color, which for a solid fill is that fill's color.
        mExtrusionColor = mOptions.GetExtrusionColor() != ColorValue2.Empty
            ? new HsvColor(mOptions.GetExtrusionColor())
            : mBaseColor;
        mHasFill = fill != null;
    }


    public void ApplyOptions(NodeWriter2 options) { }


    DrawingShape IShapeLayout.Layout(DrawingShape shape, Glyph2 glyph, AffineMatrix2 matrix, RectangleF bounds)
    {
        Brush2 normal = glyph.GetNormal();
        FillMode2 mode = glyph.GetFillMode();
        // Cloned on each call, so the per-face transform changes in CreateTextureFill do not build
        // up on mFill.
        FillSource2 fill = mFill.Clone();

        if (mBounds != bounds)
        {
            mBounds = bounds;
            mBoundsProcessed = false;
        }

        if (mode == FillMode2.ContourFront || mode == FillMode2.ContourBack)
        {
            // A contour gets a lit stroke only when the fill is fully opaque and solid. Otherwise
            // the stroke is transparent.
            shape.SetStroke(fill.GetFillKind() == FillKind.Solid && ((SolidFill)fill).GetColor().GetAlpha() == 255
                ? new NodeWriter2(ComputeColor(normal, mode))
                : new NodeWriter2(ColorValue2.Transparent));
        }
        else if (glyph.GetFill() != null && glyph.GetFill().GetFillKind() == FillKind.Solid &&
                 FlagChecker.IsFace(mode) && mOptions.GetExtrusionColor() == ColorValue2.Default)
        {
            // Keeps the glyph's solid fill for face modes when the extrusion color equals the
            // default value.
            shape.SetFill(glyph.GetFill());
        }
        else if (mHasFill || !FlagChecker.IsFace(mode))
        {
            shape.SetFill(CreateFill(shape, normal, mode, matrix, fill));
        }
        else
        {
            // Without a caller fill, a face keeps the glyph's fill and stroke. A ColorValue2(0)
            // solid is used when the glyph has no fill.
            shape.SetFill(glyph.GetFill() ?? new SolidFill(new ColorValue2(0)));
            shape.SetStroke(glyph.GetStroke());
        }

        return shape;
    }


    private FillSource2 CreateFill(DrawingShape shape, Brush2 normal, FillMode2 mode, AffineMatrix2 matrix, FillSource2 fill)
    {
        // Sides and other modes that are neither front nor back, and any opaque solid fill, become
        // a flat lit color. Only front and back faces with other fills get a texture.
        if (mode != FillMode2.Front && mode != FillMode2.Back ||
            fill.GetFillKind() == FillKind.Solid && ((SolidFill)fill).GetColor().GetAlpha() == 255)
            return new SolidFill(ComputeColor(normal, mode));

        return CreateTextureFill(shape, matrix, mode, fill);
    }


    private FillSource2 CreateTextureFill(DrawingShape shape, AffineMatrix2 matrix, FillMode2 mode, FillSource2 fill)
    {
        BrushTarget target = (BrushTarget)fill;
        // The transform is replaced with a copy before any change, so changes here do not reach a
        // transform shared with other fills.
        target.SetTransform(target.GetTransform().Clone());

        // The perspective warp needs exactly one figure whose only segment is a PathShape3.
        // Anything else falls through to the depth transform.
        if (mOptions.GetWrapType() == WrapType2.Perspective && shape.GetPath().GetFigureCount() == 1)
        {
            PathFigure figure = shape.GetPath().GetFigures()[0];
            PathShape3 segment = figure.GetSegmentCount() == 1 ? figure.GetSegments()[0] as PathShape3 : null;
            if (segment != null)
            {
                RectangleF bounds = BoundsMeasurer.MeasureShape(segment);
                PointList2 corners = new PointList2();
                // Corner points are made relative to the segment's bounds origin and converted to
                // pixels, so the warped image starts at 0,0.
                for (int i = 0; i < segment.GetPoints().Count(); i++)
                {
                    PointF point = segment.GetPoints()[i];
                    corners.Add(new PointF(
                        (float)UnitConverter.ToPixels(point.X - bounds.X),
                        (float)UnitConverter.ToPixels(point.Y - bounds.Y)));
                }

                WarpImage(target, corners);
                // The warp puts the perspective into the image itself, so the old transform is
                // dropped and a fresh one is built.
                target.SetTransform(new TransformMatrix());
                // The transform scales the image by 1.01 about its centre, then moves it to the
                // bounds. A 100-unit-wide face grows by 1 unit, half on each side.
                target.GetTransform().Translate(-bounds.Width / 2f, -bounds.Height / 2f, MatrixOrder.Append);
                target.GetTransform().Scale(1.01f, 1.01f, MatrixOrder.Append);
                target.GetTransform().Translate(bounds.Width / 2f, bounds.Height / 2f, MatrixOrder.Append);
                target.GetTransform().Translate(bounds.X, bounds.Y, MatrixOrder.Append);
                return target;
            }
        }

        return ApplyDepthTransform(target, matrix, mode);
    }


    private FillSource2 ApplyDepthTransform(BrushTarget target, AffineMatrix2 matrix, FillMode2 mode)
    {
        // The front face moves by +depth, and the back face by the negative of depth plus contour
        // width. With depth 10 and contour 2, the back face gets -12.
        float depth = mode == FillMode2.Front
            ? mOptions.GetDepth()
            : -mOptions.GetDepth() - mOptions.GetContourWidth();
        AffineMatrix2 transform = new AffineMatrix2();
        transform.Translate(0d, 0d, depth);
        transform.Multiply(matrix);
        matrix = transform;
        // Only the 2D parts of the combined 3D matrix are kept, and they are appended after the
        // brush's existing transform.
        target.GetTransform().Multiply(
            new TransformMatrix((float)matrix.GetM11(), (float)matrix.GetM12(), (float)matrix.GetM21(),
                (float)matrix.GetM22(), (float)matrix.GetOffsetX(), (float)matrix.GetOffsetY()),
            MatrixOrder.Append);
        return target;
    }


    private ColorValue2 ComputeColor(Brush2 normal, FillMode2 mode)
    {
        // Front and back faces are lit from the base color, and all other modes from the extrusion
        // color.
        HsvColor baseColor = mode == FillMode2.Front || mode == FillMode2.Back ? mBaseColor : mExtrusionColor;
        float ambient = mAmbient * baseColor.GetBrightness();
        float lighting = 0f;
        float highlight = 0f;

        for (int i = 0; i < mSamples.Length; i++)
        {
            Brush2 direction = GetDirection(mSamples[i]);
            float dot = normal.Dot(direction);
            if (mSamples[i].IsDirectional())
            {
                // Directional samples add a diffuse term and a highlight, and other samples add a
                // wrapped term that also lights faces turned partly away.
                lighting += ComputeDiffuse(dot, baseColor.GetBrightness(), mSamples[i].GetIntensity());
                highlight += ComputeHighlight(direction, normal);
            }
            else
            {
                lighting += ComputeWrapped(dot, baseColor.GetBrightness(), mSamples[i].GetIntensity());
            }
        }

        float brightness = ambient + lighting;
        // The lower bound of ambient keeps a face from going darker than its ambient term, and the
        // upper bound caps brightness at 255.
        brightness = MathUtil.Clamp(brightness, ambient, 255f);
        HsvColor shaded = new HsvColor(baseColor.GetAlpha(), baseColor.GetHue(), baseColor.GetSaturation(), brightness);
        ColorValue2 color = shaded.ToColor();
        int red = color.GetRed();
        int green = color.GetGreen();
        int blue = color.GetBlue();

        if (mMultiplyHighlight)
        {
            // In multiply mode the highlight becomes a factor. A highlight of 0.25 gives 1.3, so a
            // red of 100 becomes 130.
            highlight *= 1.2f;
            highlight++;
            red = (int)MathUtil.Clamp(red * highlight, 0f, 255f);
            green = (int)MathUtil.Clamp(green * highlight, 0f, 255f);
            blue = (int)MathUtil.Clamp(blue * highlight, 0f, 255f);
        }
        else
        {
            // In additive mode the highlight is scaled to 0..255 and added. A highlight of 0.25
            // adds 63.75, so a red of 100 becomes 163 after clamping and truncation.
            red = (int)MathUtil.Clamp(red + highlight * 255f, 0f, 255f);
            green = (int)MathUtil.Clamp(green + highlight * 255f, 0f, 255f);
            blue = (int)MathUtil.Clamp(blue + highlight * 255f, 0f, 255f);
        }

        return new ColorValue2(color.GetAlpha(), red, green, blue);
    }


    private float ComputeHighlight(Brush2 direction, Brush2 normal)
    {
        Brush2 up = new Brush2(0d, 0d, 1d);
        // The axis is the cross product of the normal with the z axis. It is zero when the normal
        // points straight along z, and then the direction is used unprojected.
        Brush2 axis = normal.Cross(up);
        if (axis.Length() != 0d)
            direction = ProjectOntoPlane(direction, axis);

        float lightAngle = (float)Math.Acos(normal.Dot(direction));
        float normalAngle = (float)Math.Acos(normal.Dot(up));
        // The normal's tilt is added or subtracted depending on which side of the axis the light
        // lies on.
        int sign = axis.IsSameDirection(normal.Cross(direction)) ? 1 : -1;
        float angle = lightAngle + sign * normalAngle;
        // A highlight appears only within 30 degrees (pi/6 radians). An angle of 0 gives half the
        // specular value.
        if (!(Math.Abs(angle) >= 0.5235988f))
            return (float)Math.Cos(angle) * mSpecular / 2f;

        return 0f;
    }


    private static Brush2 ProjectOntoPlane(Brush2 vector, Brush2 axis)
    {
        float dot = (float)(vector.GetX() * axis.GetX() + vector.GetY() * axis.GetY() + vector.GetZ() * axis.GetZ());
        // Removes from the vector the axis scaled by their dot product.
        return vector.Subtract(new Brush2(axis.GetX() * dot, axis.GetY() * dot, axis.GetZ() * dot));
    }


    private Brush2 GetDirection(SurfaceSample sample)
    {
        Brush2 direction;
        // Directions are cached by sample, so each sample's vector is built only once for the
        // renderer's lifetime.
        if (!mDirections.TryGetValue(sample, out direction))
        {
            direction = new Brush2(sample.GetDirection().GetX(), sample.GetDirection().GetY(), sample.GetDirection().GetZ());
            mDirections.Add(sample, direction);
        }

        return direction;
    }


    private float ComputeDiffuse(float dot, float brightness, float intensity)
    {
        // Faces turned away get no diffuse light. For example, with ambient 0.3, brightness 200,
        // intensity 0.7, dot 0.5 and intensity squared 1, the result is 0.7*200*1.0*0.5 = 70.
        float factor = dot > 0f ? dot : 0f;
        return (1f - mAmbient) * brightness * (mAmbient + intensity) * factor * mIntensitySquared;
    }


    private float ComputeWrapped(float dot, float brightness, float intensity)
    {
        // Scales linearly from dot -1 to dot 1. With brightness 200, intensity 0.5 and dot 0, it
        // gives 200*0.5/2*1 = 50 times the squared intensity.
        return brightness * intensity / 2f * (1f + dot) * mIntensitySquared;
    }


    private void WarpImage(BrushTarget target, PointList2 corners)
    {
        // Only quadrilaterals are warped. Any other corner count leaves the image untouched.
        if (corners.Count() != 4)
            return;

        Bitmap2 source = new Bitmap2(target.GetImageBytes());
        Size sourceSize = new Size(source.GetWidth(), source.GetHeight());
        ColorValue2[,] pixels = ReadPixels(source, sourceSize);
        Size targetSize = GetBoundingSize(corners);
        Bitmap2 result = new Bitmap2(targetSize.Width, targetSize.Height);

        PointF corner0 = corners[0];
        PointF corner1 = corners[1];
        PointF corner2 = corners[2];
        PointF corner3 = corners[3];
        LineSegment3 edge01 = new LineSegment3(corner0, corner1);
        LineSegment3 edge03 = new LineSegment3(corner0, corner3);
        LineSegment3 edge12 = new LineSegment3(corner1, corner2);
        LineSegment3 edge23 = new LineSegment3(corner2, corner3);
        LineSegment3[] edges = { edge03, edge01, edge12, edge23 };

        PointF[] intersection = new PointF[1];
        // Each pair of opposite edges gives a vanishing point, and a failed intersection marks
        // that pair as parallel.
        bool firstParallel = !LineSegment3.Intersect(edge01, edge23, intersection, true);
        PointF firstVanishing = intersection[0];
        bool secondParallel = !LineSegment3.Intersect(edge03, edge12, intersection, true);
        PointF secondVanishing = intersection[0];

        for (int y = 0; y < targetSize.Height; y++)
        {
            for (int x = 0; x < targetSize.Width; x++)
            {
                PointF point = new PointF(x, y);
                Point sourcePoint = MapToSource(
                    FindEdgePoints(edges, corners, point, firstParallel, secondParallel, firstVanishing, secondVanishing),
                    point, sourceSize);
                // A coordinate equal to the width or height is still allowed, because SampleColor
                // treats out-of-range neighbours as transparent.
                if (sourcePoint.X <= sourceSize.Width && sourcePoint.Y <= sourceSize.Height)
                {
                    ColorValue2 color = SampleColor(sourcePoint, sourceSize, pixels);
                    // Pixels whose sampled alpha is zero are not written.
                    if (color.GetAlpha() != 0)
                        result.SetPixel(x, y, color);
                }
            }
        }

        // The result is encoded in the source image's format, and the source rectangle is cleared
        // because the new image is used whole.
        target.SetImageBytes(ToBytes(result, source.GetFormat()));
        target.SetSourceRect(RectangleF.Empty);
    }


    private static ColorValue2[,] ReadPixels(Bitmap2 bitmap, Size size)
    {
        // Indexed as [x, y], matching SampleColor.
        ColorValue2[,] pixels = new ColorValue2[size.Width, size.Height];
        for (int x = 0; x < size.Width; x++)
        {
            for (int y = 0; y < size.Height; y++)
                pixels[x, y] = new ColorValue2(bitmap.GetPixel(x, y));
        }

        return pixels;
    }


    private static PointF[] FindEdgePoints(LineSegment3[] edges, PointList2 corners, PointF point, bool firstParallel,
        bool secondParallel, PointF firstVanishing, PointF secondVanishing)
    {
        PointF corner0 = corners[0];
        PointF corner1 = corners[1];
        PointF corner2 = corners[2];
        PointF corner3 = corners[3];
        // Each guide runs toward its vanishing point, or follows an edge when that pair of edges
        // is parallel. Where an edge line is missed, the matching corner is used instead.
        LineSegment3 firstGuide = firstParallel ? edges[1] : new LineSegment3(point, firstVanishing);
        LineSegment3 secondGuide = secondParallel ? edges[2] : new LineSegment3(secondVanishing, point);
        PointF[] intersection = new PointF[1];
        LineSegment3 firstLine = firstGuide.ThroughPoint(point);
        LineSegment3 secondLine = secondGuide.ThroughPoint(point);

        PointF edgePoint0 = LineSegment3.Intersect(firstLine, edges[0], intersection, true) ? intersection[0] : corner0;
        PointF edgePoint1 = LineSegment3.Intersect(secondLine, edges[1], intersection, true) ? intersection[0] : corner1;
        PointF edgePoint2 = LineSegment3.Intersect(firstLine, edges[2], intersection, true) ? intersection[0] : corner2;
        PointF edgePoint3 = LineSegment3.Intersect(secondLine, edges[3], intersection, true) ? intersection[0] : corner3;
        return new PointF[] { edgePoint0, edgePoint1, edgePoint2, edgePoint3 };
    }


    private static Point MapToSource(PointF[] edgePoints, PointF point, Size sourceSize)
    {
        // Each fraction is the pixel's distance from one edge point over the span to the opposite
        // one. A pixel midway across gives 0.5, so x becomes half the source width.
        double horizontal = GeometryHelper3.Distance(edgePoints[0], point) / GeometryHelper3.Distance(edgePoints[0], edgePoints[2]);
        double vertical = GeometryHelper3.Distance(edgePoints[1], point) / GeometryHelper3.Distance(edgePoints[1], edgePoints[3]);
        return new Point((int)(sourceSize.Width * horizontal), (int)(sourceSize.Height * vertical));
    }


    private static Size GetBoundingSize(PointList2 points)
    {
        int maxWidth = int.MinValue;
        int maxHeight = int.MinValue;
        for (int i = 0; i < points.Count(); i++)
        {
            PointF point = points[i];
            // Only maxima are taken, because the corners were made relative to their bounds
            // origin. A maximum that truncates to 0 becomes 1, so the bitmap is never zero-sized.
            maxWidth = Math.Max(maxWidth, (int)point.X);
            maxHeight = Math.Max(maxHeight, (int)point.Y);
        }

        if (maxWidth == 0)
            maxWidth = 1;
        if (maxHeight == 0)
            maxHeight = 1;
        return new Size(maxWidth, maxHeight);
    }


    private static ColorValue2 SampleColor(Point point, Size size, ColorValue2[,] pixels)
    {
        ColorValue2[,] neighbours = new ColorValue2[2, 2];

        for (int i = 0; i < 2; ++i)
        {
            for (int j = 0; j < 2; ++j)
            {
                int index1 = point.X + i;
                int index2 = point.Y + j;

                neighbours[i, j] = index1 < size.Width && index2 < size.Height
                    ? pixels[index1, index2]
                    : ColorValue2.Transparent;
            }
        }

        // Averages each column pair, then the two results. That gives the four neighbours equal
        // weight.
        for (int i = 0; i < 2; ++i)
            neighbours[0, i] = CombineColors(neighbours[0, i], neighbours[1, i]);

        return CombineColors(neighbours[0, 0], neighbours[0, 1]);
    }


    private static byte[] ToBytes(Bitmap2 bitmap, ImageFormat3 format)
    {
        byte[] bytes = new byte[0];
        using (MemoryStream stream = new MemoryStream())
        {
            bitmap.Save(stream, format);
            bytes = StreamUtil.ReadAllBytes(stream);
        }

        return bytes;
    }


    private static ColorValue2 CombineColors(ColorValue2 color1, ColorValue2 color2)
    {
        // Integer averaging truncates: alphas of 255 and 0 give 127.
        return new ColorValue2(
            (color1.GetAlpha() + color2.GetAlpha()) / 2,
            (color1.GetRed() + color2.GetRed()) / 2,
            (color1.GetGreen() + color2.GetGreen()) / 2,
            (color1.GetBlue() + color2.GetBlue()) / 2);
    }
}
