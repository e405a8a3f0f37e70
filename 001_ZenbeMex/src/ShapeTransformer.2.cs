/*
 * Builds the matrices that map a shape's coordinate box onto its output size, rotation and flips,
 * then moves path points through them. The constructor fixes the target size, option scales and
 * fit mode, and BuildTransforms produces two matrices: transform and boundsTransform.
 * boundsTransform uses the stroke-reduced inner size and a snapped angle. When feha or fehb is
 * non-zero, scaling becomes uniform and points flagged by OverflowState get fitOffset before the
 * matrix is applied. Static helpers build standalone glyph matrices and swap sizes for quarter
 * turns.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeMex.Drawing;

/// <summary>
/// Represents the transformation result.
/// Applies directly to the path fill and path outline, should not be used to transform other points.
/// </summary>
internal sealed class ShapeTransformer
{
    /// <summary>
    /// Only stored and returned through Get/SetCustomTransform; no code in this class reads it.
    /// </summary>
    private TransformMatrix customTransform;

    private readonly Shape shape;

    private readonly TransformMatrix baseTransform;

    /// <summary>
    /// Horizontal option scale, taken from duiy instead of duix when the shape sits at a quarter
    /// turn.
    /// </summary>
    private readonly float widthScale;

    private readonly float heightScale;

    private readonly float rotationOffset;

    /// <summary>
    /// A non-zero value in either fit field switches to uniform scaling with fitOffset
    /// compensation.
    /// </summary>
    private readonly int horizontalFit;

    private readonly int verticalFit;

    /// <summary>
    /// Set by BuildTransforms: None without fit, otherwise the axis whose scale was larger and so
    /// receives fitOffset.
    /// </summary>
    private FitKind fitKind;

    /// <summary>
    /// Surplus length in coordinate units on the fitted axis, added to points that overflow on that
    /// axis.
    /// </summary>
    private float fitOffset;

    private TransformMatrix transform;

    /// <summary>
    /// Chosen when callers pass isReverseMatrix = true. It scales by the inner size, rotates by the
    /// snapped sum of rotation and rotationOffset, skips the ancestor flips and ends with a stroke
    /// shift.
    /// </summary>
    private TransformMatrix boundsTransform;

    /// <summary>
    /// baseSize minus the flat stroke bounds when fehx() holds, otherwise baseSize; only
    /// boundsTransform uses it, and only outside fit mode.
    /// </summary>
    private readonly SizeF innerSize;

    /// <summary>
    /// Gap between where the pivot lands under an unrotated reference matrix and under transform;
    /// see CalculateOffset.
    /// </summary>
    private PointF offset;

    private SizeF shapeExtent;

    private SizeF scaledBaseSize;

    /// <summary>
    /// Target size in output units; an empty pageArraySize falls back to the shape's feot() size.
    /// </summary>
    private readonly SizeF baseSize = SizeF.Empty;

    internal ShapeTransformer(Shape shape, SizeF pageArraySize, IShapeOptions info)
    {
        this.shape = shape;
        // Must be set before BuildTransforms, which divides it by the coordinate extent.
        baseSize = pageArraySize.IsEmpty ? GetTargetShape().feot() : pageArraySize;

        baseTransform = info.duiw();

        // For quarter-turned shapes the duix and duiy values trade places.
        SizeF shapeSize = GetRotatedSize(shape, info.duix(), info.duiy());

        widthScale = shapeSize.Width;
        heightScale = shapeSize.Height;

        rotationOffset = info.duiz();
        fitKind = FitKind.None;
        fitOffset = 0;
        transform = null;

        horizontalFit = shape.feha();
        verticalFit = shape.fehb();

        innerSize = shape.fehx() ? ExcludeStrokeBounds(shape, baseSize) : baseSize;
        // CalculateShapeExtent reads scaledBaseSize, so CalculateScaledBaseSize has to run before
        // it.
        BuildTransforms();
        CalculateScaledBaseSize();
        CalculateShapeExtent();
    }

    /// <summary>
    /// Gets the position relative to the shape's left-top corner but without rotation.
    /// </summary>
    internal PointF AnchorPoint(PointF glyphPosition, OverflowState bounds)
    {
        float positionX = glyphPosition.X;
        float positionY = glyphPosition.Y;

        SizeF intervalSize = GetShapeExtent();
        // In fit mode an overflowing glyph moves by the gap between the fitted extent and the
        // coordinate size. For example, an extent width of 1500 against fenf() 1000 adds 500 to X.
        if (horizontalFit != 0 || verticalFit != 0)
        {
            if (bounds.HasHorizontalOverflow())
                positionX += intervalSize.Width - shape.fenf();
            if (bounds.HasVerticalOverflow())
                positionY += intervalSize.Height - shape.feng();
        }

        return new PointF(positionX, positionY);
    }

    /// <summary>
    /// Gets the scaling parameters.
    /// </summary>
    internal SizeF GetScaledBaseSize()
    {
        return scaledBaseSize;
    }

    /// <summary>
    /// Gets the interval size.
    /// </summary>
    internal SizeF GetShapeExtent()
    {
        return shapeExtent;
    }

    private void CalculateScaledBaseSize()
    {
        // For example, baseSize 200×100 with scales 1.5 and 1 gives 300×100.
        scaledBaseSize = new SizeF(widthScale * baseSize.Width, heightScale * baseSize.Height);
    }

    private void CalculateShapeExtent()
    {
        float width = shape.fenf();
        float height = shape.feng();

        // In fit mode the extent is the scaled size divided by the uniform factor. On a 1000×1000
        // box with baseSize 200×100 and unit scales, the factor is min(0.2, 0.1) = 0.1 and the
        // extent is 2000×1000.
        if (horizontalFit != 0 || verticalFit != 0)
        {
            PointF scaleFactor = GetScaleFactor();
            SizeF scaledSize = scaledBaseSize;
            width = scaledSize.Width / scaleFactor.X;
            height = scaledSize.Height / scaleFactor.Y;
        }

        shapeExtent = new SizeF(width, height);
    }

    internal static SizeF GetRotatedSize(ShapeBase shape, float width, float height)
    {
        // Width and height swap when the angle, rounded to a quarter turn, is odd; see
        // IsQuarterTurned.
        if (!IsQuarterTurned((float)shape.Rotation))
            return new SizeF(width, height);
        return new SizeF(height, width);
    }

    /// <summary>
    /// Transform by rotating the shape size if necessary.
    /// </summary>
    internal static SizeF GetRotatedSize(ShapeBase shape, SizeF size)
    {
        if (!IsQuarterTurned((float)shape.Rotation))
            return size;
        return new SizeF(size.Height, size.Width);
    }

    internal static bool IsQuarterTurned(float rotation)
    {
        // A rounded angle of 90 gives 1 and 270 gives 3, both odd, so true; 0 and 180 give even
        // quotients.
        return (int)NormalizeAngle(rotation) / 90 % 2 != 0;
    }

    internal static float NormalizeAngle(float rotation)
    {
        // Adding 45 before integer division by 90 rounds to the nearest quarter. An efpj result of
        // 134 gives 179/90 = 1, so 90, while 136 gives 181/90 = 2, so 180.
        int quarter = (int)(MathUtil.efpj((double)rotation) + 45d) / 90;
        return (float)MathUtil.efpj((double)(quarter * 90f));
    }

    internal PointF GetScaleFactor()
    {
        return GetScaleFactor(GetTargetShape(), baseSize, widthScale, heightScale);
    }

    private static PointF GetScaleFactor(ShapeBase shape, SizeF shapeBounds, float scaleX, float scaleY)
    {
        int shapeWidth = shape.fenf();
        int shapeHeight = shape.feng();
        float fitX = shapeBounds.Width / shapeWidth;
        float fitY = shapeBounds.Height / shapeHeight;
        Shape shapeNode = shape as Shape;
        // Fit mode uses the smaller ratio on both axes so the shape fits inside both target
        // dimensions.
        if (shapeNode != null && (shapeNode.feha() != 0 || shapeNode.fehb() != 0))
        {
            fitY = fitX = Math.Min(fitX, fitY);
        }
        fitX *= scaleX;
        fitY *= scaleY;

        // A zero factor becomes 1, so callers that divide by it, such as ApplyScale and
        // CalculateShapeExtent, never divide by zero.
        return new PointF(
            fitX == 0 ? 1 : fitX,
            fitY == 0 ? 1 : fitY);
    }

    internal static SizeF ApplyScale(SizeF size, ShapeBase shape, float scaleX, float scaleY)
    {
        // Converts an output size back to coordinate units with the shape's own feot() size; an
        // empty size is returned unchanged.
        if (size.IsEmpty)
            return size;

        PointF shapeFit = GetScaleFactor(shape, shape.feot(), scaleX, scaleY);
        return new SizeF(size.Width / shapeFit.X, size.Height / shapeFit.Y);
    }

    /// <summary>
    /// Applies transformation to glyph points.
    /// </summary>
    internal void TransformPoints(PointF[] points, OverflowState[] isRight, bool isReverseMatrix)
    {
        // Every point is checked before any is changed, so a bad point throws without leaving the
        // array partly offset.
        for (int i = 0; i < points.Length; i++)
            ValidatePoint(points[i]);

        // Overflow flags are matched to points by index, so isRight needs an entry for each point
        // whenever a fit offset applies.
        if (HasFitOffset())
        {
            for (int i = 0; i < points.Length; i++)
                points[i] = ApplyFitOffset(points[i], isRight[i]);
        }

        GetTransform(isReverseMatrix).elfp(points);
    }

    /// <summary>
    /// Applies transformation to a single point.
    /// </summary>
    internal PointF TransformPoint(PointF bounds, OverflowState isRight, bool isReverseMatrix)
    {
        ValidatePoint(bounds);

        if (HasFitOffset())
            bounds = ApplyFitOffset(bounds, isRight);

        return GetTransform(isReverseMatrix).elfp(bounds);
    }

    private static void ValidatePoint(PointF pt)
    {
        // The limits are about int.MaxValue as a float. Infinity also fails these tests, and NaN
        // is rejected explicitly.
        bool isOutsideRange = pt.X <= -2.1474836E+09f || pt.X >= 2.1474836E+09f || float.IsNaN(pt.X);
        bool isOutsideRangeY = pt.Y <= -2.1474836E+09f || pt.Y >= 2.1474836E+09f || float.IsNaN(pt.Y);
        if (isOutsideRange || isOutsideRangeY)
            throw new InvalidOperationException(StringTable2.Lookup(-2076760256));
    }

    private PointF ApplyFitOffset(PointF bounds, OverflowState isRight)
    {
        float x = bounds.X;
        float y = bounds.Y;
        // Only the fitted axis moves: a horizontal fit ignores vertical overflow, and a vertical
        // fit ignores horizontal overflow.
        if (fitKind == FitKind.Horizontal)
        {
            if (isRight.HasHorizontalOverflow())
                x += fitOffset;
        }
        else if (isRight.HasVerticalOverflow())
        {
            y += fitOffset;
        }
        return new PointF(x, y);
    }

    private TransformMatrix GetTransform(bool isReverseMatrix)
    {
        return isReverseMatrix ? boundsTransform : transform;
    }

    internal TransformMatrix BuildTransform(Size textSize, bool recalculateMatrix)
    {
        int coordLeft = GetTargetShape().CoordOrigin.X;
        int coordTop = GetTargetShape().CoordOrigin.Y;
        int coordRight = coordLeft + GetTargetShape().fenf();
        int coordBottom = coordTop + GetTargetShape().feng();

        // The four corners of the coordinate box, clockwise from the top-left, are run through the
        // forward transform to see where the shape lands.
        PointF[] coordinates = new PointF[]
        {
            new PointF(coordLeft, coordTop),
            new PointF(coordRight, coordTop),
            new PointF(coordRight, coordBottom),
            new PointF(coordLeft, coordBottom),
        };
        // cuvz derives a per-corner OverflowState from feha and fehb, so the corners receive the
        // same fit offset as glyph points.
        TransformPoints(coordinates, PointArrayUtil.cuvz(coordinates, GetTargetShape().feha(), GetTargetShape().fehb()), false);

        RectangleF coordBounds = GeometryHelper3.evjc(coordinates);
        float offsetX = coordBounds.X;
        float offsetY = coordBounds.Y;
        float boundsWidth = coordBounds.Width;
        float boundsHeight = coordBounds.Height;

        // When feiw() holds, width and height come from femx over the base rectangle instead of
        // from the transformed corners; the offsets still come from the corners.
        if (GetTargetShape().feiw())
        {
            RectangleF rotatedBounds = GetTargetShape().femx(new RectangleF(0f, 0f, baseSize.Width, baseSize.Height));
            boundsWidth = rotatedBounds.Width;
            boundsHeight = rotatedBounds.Height;
        }

        // Ratio of the landed size to the text size. Bounds 300×150 against text 100×100 give 3
        // and 1.5, and recalculateMatrix raises both to 3.
        float diffX = boundsWidth / textSize.Width;
        float diffY = boundsHeight / textSize.Height;
        if (recalculateMatrix)
        {
            if (diffX > diffY)
                diffY = diffX;
            else
                diffX = diffY;
        }

        TransformMatrix sizeAdjustMatrix = new TransformMatrix();
        sizeAdjustMatrix.elfq(diffX, diffY, MatrixOrder.Prepend);

        // With feiw() and a non-zero total angle, the translation switches to the first
        // transformed corner and is appended after the rotation, pinning the rotated box at that
        // corner.
        double angle = rotationOffset + GetTargetShape().Rotation;
        if (GetTargetShape().feiw() && angle != 0)
        {
            // Here we want the translation to be applied after rotation is applied.
            offsetX = coordinates[0].X;
            offsetY = coordinates[0].Y;
            sizeAdjustMatrix.elfq((float)angle, MatrixOrder.Append);
        }

        sizeAdjustMatrix.elfp(offsetX, offsetY, MatrixOrder.Append);

        return sizeAdjustMatrix;
    }

    internal static SizeF ExcludeStrokeBounds(Shape shape, SizeF size)
    {
        RectangleF flatBounds = ShapeBounds5.GetFlatBounds(shape);
        // An axis shrinks only when its feow or feox value is non-null and non-zero. Flat bounds
        // 4×6 with only feow set turn 100×50 into 96×50.
        float width = shape.feow() != null && shape.feow() != 0 ? flatBounds.Width : 0f;
        float height = shape.feox() != null && shape.feox() != 0 ? flatBounds.Height : 0f;
        if (width == 0f && height == 0f)
            return size;
        return new SizeF(size.Width - width, size.Height - height);
    }

    private void BuildTransforms()
    {
        int originX = GetTargetShape().feno();
        int originY = GetTargetShape().fenx();
        int coordWidth = GetTargetShape().fenf();
        int coordHeight = GetTargetShape().feng();
        float halfWidth = coordWidth * 0.5f;
        float halfHeight = coordHeight * 0.5f;
        // Output units per coordinate unit; baseSize 200×100 on a 1000×1000 box gives 0.2 and 0.1.
        float scaleX = baseSize.Width / coordWidth;
        float scaleY = baseSize.Height / coordHeight;
        float rotation = (float)GetTargetShape().Rotation;
        float innerScaleX = innerSize.Width / coordWidth;
        float innerScaleY = innerSize.Height / coordHeight;

        // Fit mode turns the larger axis's surplus into fitOffset and moves the pivot by half of
        // it. With 0.2 and 0.1, fitKind is Horizontal, fitOffset = 1000×(2−1) = 1000, halfWidth
        // goes from 500 to 1000, and both scales become 0.1. The inner scales are overwritten too,
        // so innerSize has no effect here.
        if (horizontalFit != 0 || verticalFit != 0)
        {
            if (scaleX > scaleY)
            {
                fitKind = FitKind.Horizontal;
                fitOffset = coordWidth * (scaleX / scaleY - 1f);
                halfWidth += fitOffset * 0.5f;
            }
            else
            {
                fitKind = FitKind.Vertical;
                fitOffset = coordHeight * (scaleY / scaleX - 1f);
                halfHeight += fitOffset * 0.5f;
            }
            scaleY = scaleX = Math.Min(scaleX, scaleY);
            innerScaleX = scaleX;
            innerScaleY = scaleY;
        }

        // Saved before the option scales are applied, because CalculateOffset needs the plain
        // coordinate-to-output scale.
        float unscaledX = scaleX;
        float unscaledY = scaleY;

        // Points move so the pivot (origin plus half extent) sits at zero, then get scaled,
        // rotated and flipped, and are moved back by the scaled half extent at the end.
        transform = new TransformMatrix();
        transform.elfp(-originX, -originY, MatrixOrder.Append);
        transform.elfp(-halfWidth, -halfHeight, MatrixOrder.Append);
        ApplyStrokeAdjustment();

        scaleX *= widthScale;
        scaleY *= heightScale;
        innerScaleX *= widthScale;
        innerScaleY *= heightScale;

        // boundsTransform is taken from transform at this point, after the pivot and stroke steps;
        // the steps appended below go to each matrix separately.
        boundsTransform = transform.elfw();
        transform.elfq(scaleX, scaleY, MatrixOrder.Append);
        boundsTransform.elfq(innerScaleX, innerScaleY, MatrixOrder.Append);
        transform.elfq(rotation, MatrixOrder.Append);
        boundsTransform.elfq(NormalizeAngle(rotation + rotationOffset), MatrixOrder.Append);
        ApplyFlip(GetTargetShape().FlipOrientation, transform);
        ApplyFlip(GetTargetShape().FlipOrientation, boundsTransform);
        // Only transform applies rotationOffset after the shape's own flip, followed by the
        // combined flip of all ancestors.
        transform.elfq(rotationOffset, MatrixOrder.Append);
        ApplyFlip(GetTargetShape().ParentNode as ShapeBase, transform);
        // Undoes the pivot shift in scaled units; halfWidth 1000 at scale 0.1 adds 100.
        transform.elfp(halfWidth * scaleX, halfHeight * scaleY, MatrixOrder.Append);
        boundsTransform.elfp(halfWidth * innerScaleX, halfHeight * innerScaleY, MatrixOrder.Append);

        // boundsTransform ends by shifting out a negative flat-bounds origin, on each axis only
        // where feow or feox is set. A flat X of −3 adds 3.
        float strokeOffsetX = 0f;
        float strokeOffsetY = 0f;
        RectangleF flatBounds = ShapeBounds5.GetFlatBounds(GetTargetShape());
        if (GetTargetShape().feow() != null && GetTargetShape().feow() != 0)
            strokeOffsetX = flatBounds.X < 0f ? -flatBounds.X : 0f;
        if (GetTargetShape().feox() != null && GetTargetShape().feox() != 0)
            strokeOffsetY = flatBounds.Y < 0f ? -flatBounds.Y : 0f;
        boundsTransform.elfp(strokeOffsetX, strokeOffsetY, MatrixOrder.Append);

        CalculateOffset(unscaledX, unscaledY, halfWidth, halfHeight, originX, originY);
    }

    private void ApplyStrokeAdjustment()
    {
        if (!GetTargetShape().Stroked)
            return;

        if (GetTargetShape().Stroke == null)
            return;

        // The shrink is the stroke weight as a fraction of the target size, rounded to two places,
        // so weight 2 on width 100 gives a scale of 0.98. It is appended while the pivot sits at
        // zero, so the shape shrinks about its centre. If rounding yields 0 on both axes, nothing
        // is appended.
        double areaStrokeWeigth = GetTargetShape().Stroke.Weight;
        float diffX = 0;
        float diffY = 0;
        if (GetTargetShape().feow() != null && GetTargetShape().feow() != 0)
            diffX = (float)Math.Round(areaStrokeWeigth / baseSize.Width, 2);
        if (GetTargetShape().feox() != null && GetTargetShape().feox() != 0)
            diffY = (float)Math.Round(areaStrokeWeigth / baseSize.Height, 2);

        if (diffX != 0 || diffY != 0)
            transform.elfq(1f - diffX, 1f - diffY, MatrixOrder.Append);
    }

    private void CalculateOffset(float scaleX, float scaleY, float centerX, float centerY, float originX, float originY)
    {
        // A reference matrix with no rotation, flip or stroke step maps the point (centerX,
        // centerY) through the origin shift, the unscaled factors, the Left/Top of nested shapes
        // and baseTransform. The same point is also sent through transform, and the difference
        // between the two results becomes offset.
        PointF[] expected = new PointF[] { new PointF(centerX, centerY) };
        TransformMatrix matrix = new TransformMatrix();
        matrix.elfp(-originX, -originY, MatrixOrder.Append);
        matrix.elfq(scaleX, scaleY, MatrixOrder.Append);
        if (!GetTargetShape().IsTopLevel)
            matrix.elfp((float)GetTargetShape().Left, (float)GetTargetShape().Top, MatrixOrder.Append);
        matrix.elfp(baseTransform, MatrixOrder.Append);
        matrix.elfp(expected);

        PointF[] actual = new PointF[] { new PointF(centerX, centerY) };
        transform.elfp(actual);
        offset = new PointF(expected[0].X - actual[0].X, expected[0].Y - actual[0].Y);
    }

    private static void ApplyFlip(ShapeBase shape, TransformMatrix matrix)
    {
        ApplyFlip(GetCombinedFlip(shape), matrix);
    }

    private static void ApplyFlip(FlipOrientation orientation, TransformMatrix matrix)
    {
        // Flips are mirror scales about the current origin; values other than the four named cases
        // throw.
        switch (orientation)
        {
            case FlipOrientation.Both:
                matrix.elfq(-1f, -1f, MatrixOrder.Append);
                break;
            case FlipOrientation.Horizontal:
                matrix.elfq(-1f, 1f, MatrixOrder.Append);
                break;
            case FlipOrientation.Vertical:
                matrix.elfq(1f, -1f, MatrixOrder.Append);
                break;
            case FlipOrientation.None:
                break;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076760169));
        }
    }

    private static FlipOrientation GetCombinedFlip(ShapeBase shape)
    {
        FlipOrientation orientation = FlipOrientation.None;

        // XOR over the shape and each ShapeBase ancestor, so the same flip appearing twice in the
        // chain cancels out.
        for (ShapeBase group = shape; group != null; group = group.ParentNode as ShapeBase)
            orientation ^= group.FlipOrientation;

        return orientation;
    }

    /// <summary>
    /// Default Matrix for glyph.
    /// </summary>
    internal static TransformMatrix CreateShapeTransform(ShapeBase shape, IShapeOptions opt)
    {
        int left = shape.feno();
        int top = shape.fenx();
        float width = (float)shape.Width;
        float height = (float)shape.Height;
        float halfWidth = width * 0.5f;
        float halfHeight = height * 0.5f;

        TransformMatrix localMatrix = new TransformMatrix();
        localMatrix.elfp(-left, -top, MatrixOrder.Append);
        localMatrix.elfp(-halfWidth, -halfHeight, MatrixOrder.Append);

        // Unlike the instance transform, rotationOffset (duiz) is added to the shape angle and
        // applied in one rotation.
        float rotation = (float)shape.Rotation + opt.duiz();
        SizeF size = GetRotatedSize(shape, opt.duix(), opt.duiy());
        float scaleX = size.Width;
        float scaleY = size.Height;

        localMatrix.elfq(scaleX, scaleY, MatrixOrder.Append);
        localMatrix.elfq(rotation, MatrixOrder.Append);
        ApplyFlip(shape, localMatrix);

        // The pivot is restored with width and height swapped only when the angle is ±90 modulo
        // 180 and the shape is not inline, not in a GroupShape, and has a WrapType other than
        // None.
        if (Math.Abs(rotation % 180) != 90 || shape.IsInline
            || shape.ParentNode is GroupShape
            || shape.WrapType == WrapType.None)
        {
            localMatrix.elfp(halfWidth * scaleX, halfHeight * scaleY, MatrixOrder.Append);
        }
        else
        {
            localMatrix.elfp(halfHeight * scaleX, halfWidth * scaleY, MatrixOrder.Append);
        }
        return localMatrix;
    }

    internal static TransformMatrix CreateScaledTransform(ShapeBase shape, SizeF size, bool isBaselineGlyph)
    {
        int left = shape.feno();
        int top = shape.fenx();
        int width = shape.fenf();
        int height = shape.feng();
        float halfWidth = width * 0.5f;
        float halfHeight = height * 0.5f;

        // An empty size falls back to the shape's feot() size.
        if (size.IsEmpty)
            size = shape.feot();

        float scaleX = size.Width / width;
        float scaleY = size.Height / height;

        // For baseline glyphs the ratios cross. A size of 300×100 on a 1000×500 box gives X 0.2
        // and Y 0.3 instead of 0.3 and 0.2.
        if (isBaselineGlyph)
        {
            scaleX = size.Height / height;
            scaleY = size.Width / width;
        }

        TransformMatrix localMatrix = new TransformMatrix();
        localMatrix.elfp(-left, -top, MatrixOrder.Append);
        localMatrix.elfp(-halfWidth, -halfHeight, MatrixOrder.Append);
        localMatrix.elfq(scaleX, scaleY, MatrixOrder.Append);
        localMatrix.elfq((float)shape.Rotation, MatrixOrder.Append);
        // Only the shape's own flip is applied here, not the ancestor chain.
        ApplyFlip(shape.FlipOrientation, localMatrix);
        localMatrix.elfp(halfWidth * scaleX, halfHeight * scaleY, MatrixOrder.Append);

        // Nested shapes are moved by their Left and Top, top-level shapes are not.
        if (!shape.IsTopLevel)
            localMatrix.elfp((float)shape.Left, (float)shape.Top, MatrixOrder.Append);

        return localMatrix;
    }

    internal PointF GetTranslationOffset()
    {
        return offset;
    }

    private bool HasFitOffset()
    {
        return fitKind != FitKind.None;
    }

    internal Shape GetTargetShape()
    {
        return shape;
    }

    internal TransformMatrix GetCustomTransform()
    {
        return customTransform;
    }

    internal void SetCustomTransform(TransformMatrix matrix)
    {
        customTransform = matrix;
    }
}
