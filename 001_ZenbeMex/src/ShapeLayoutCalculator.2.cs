/*
 * Turns a drawing shape into geometry. The shape's formulas are evaluated into an integer array,
 * which scales the vertices into points and picks or blends a text rectangle. GeometryBuilder then
 * builds the final geometry, and the shape bounds and the text rectangle are appended to it. The
 * choice of text rectangle depends on how many rectangles the shape has, whether its text flows
 * horizontally, and where its first handle's adjust value falls in that handle's range.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using System;
using System.Drawing;
internal sealed class ShapeLayoutCalculator {
    public ShapeLayoutCalculator() {
    }
    internal static ShapeGeometry CreateShapeGeometry(ZenbeMex.Drawing.Shape shape, System.Drawing.SizeF targetSize, System.Drawing.SizeF sourceSize, ShapeTransformer transformer) {
        if (shape == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2076760615));
        }
        ShapeGeometry geometry;
        int[] scaled, adjusted;
        // Vertices use formulas evaluated against the transformer's extent, so transformer must be
        // non-null. Only shape is checked.
        System.Drawing.SizeF extent = transformer.GetShapeExtent();
        scaled = ScaleCoordinates(shape, extent);
        adjusted = scaled;
        // With a non-zero origin, the text rectangle uses formulas evaluated against the shape's
        // coordinate size instead, while the vertices keep the extent-based values.
        if (shape.GetOriginX() != 0 || shape.GetOriginY() != 0) {
            adjusted = ScaleCoordinates(shape, shape.GetCoordSize());
        }
        System.Drawing.PointF[] points = ToScaledPoints(shape.GetVertices(), scaled);
        geometry = new ShapeGeometry(targetSize, sourceSize);
        geometry.Add(PointArrayUtil.GetBounds(shape));
        geometry.Add(GetShapeRectangle(shape, adjusted, null));
        // The builder's result replaces geometry, and the bounds and text rectangle gathered above
        // are carried over into it.
        ShapeGeometry result = GeometryBuilder.Build(shape, points, geometry.GetPath(), targetSize, sourceSize);
        result.Add(geometry.GetItems());
        geometry = result;
        return geometry;
    }
    internal static System.Drawing.PointF[] ToPoints(CoordinatePair[] coordinates) {
        return PointFConverter.ToPointFs(coordinates);
    }
    internal static System.Drawing.PointF[] ToScaledPoints(CoordinatePair[] coordinates, int[] values) {
        return PointFConverter.ToPointFs(coordinates, values);
    }
    internal static System.Drawing.RectangleF GetShapeRectangle(ZenbeMex.Drawing.Shape shape, int[] values, ShapeTransformer transformer) {
        bool horizontal = IsHorizontalText(shape);
        ProtectionKey[] rectangles = shape.GetTextRectangles();
        // A single rectangle is used as it is. With two, the first serves horizontal flow and the
        // second any other flow. Three or six are blended by handle, and any other count, zero
        // included, falls back to the full internal width and height.
        switch (rectangles.Length) {
        case 1:
            return ResolveRectangle(rectangles[0], values, transformer);
        case 2:
            return ResolveRectangle(horizontal ? rectangles[0] : rectangles[1], values, transformer);
        case 3:
            return InterpolateRectangle(shape, rectangles, values, transformer);
        case 6:
            return InterpolateRectangle(shape, rectangles, values, transformer);
        default:
            return new System.Drawing.RectangleF(0f, 0f, (float)shape.GetWidthInternal(), (float)shape.GetHeightInternal());
        }
    }
    private static System.Drawing.RectangleF InterpolateRectangle(ZenbeMex.Drawing.Shape shape, ProtectionKey[] rectangles, int[] values, ShapeTransformer transformer) {
        // With six rectangles and non-horizontal flow, the blend uses entries 3 to 5; otherwise it
        // uses entries 0 to 2.
        int start = GetStartIndex(rectangles, shape);
        // Without handles there is no adjust value to place, so the first rectangle of the set is
        // used.
        if (shape.GetHandles() == null || shape.GetHandles().Length == 0) {
            return ResolveRectangle(rectangles[start], values, transformer);
        }
        float middle;
        int adjustValue = shape.GetAdjustValue(1);
        float minimum = GetRangeMin(shape, values);
        float maximum = GetRangeMax(shape, values);
        middle = Midpoint(minimum, maximum);
        System.Drawing.RectangleF from, to;
        float ratio;
        // Below the midpoint the blend runs from the first rectangle to the second with ratio
        // (value − min) / (mid − min): range 0 to 100 with value 25 gives 25 over 50, so 0.5. A
        // value exactly at the midpoint takes the upper branch with ratio 0 and gives the second
        // rectangle, so the two halves meet there.
        if (adjustValue < middle) {
            from = ResolveRectangle(rectangles[start], values, transformer);
            to = ResolveRectangle(rectangles[start + 1], values, transformer);
            ratio = GetRatio(minimum, middle, adjustValue - minimum);
        } else {
            from = ResolveRectangle(rectangles[start + 1], values, transformer);
            to = ResolveRectangle(rectangles[start + 2], values, transformer);
            // The ratio here is the value less the midpoint over the range, while the lower branch
            // uses the value less the minimum. Example: range 0 to 100, value 75 gives 25 over 50, so 0.5.
            ratio = GetRatio(middle, maximum, adjustValue - middle);
        }
        return Lerp(from, to, ratio);
    }
    private static int GetStartIndex(ProtectionKey[] rectangles, ZenbeMex.Drawing.Shape shape) {
        int index = 0;
        if (rectangles.Length == 6 && !IsHorizontalText(shape)) {
            index = 3;
        }
        return index;
    }
    /// <summary>
    /// When the first handle's position is of Center kind with value 0, the range is read from its
    /// X bounds. Any other position reads the Y bounds.
    /// </summary>
    private static bool IsCentered(ZenbeMex.Drawing.Shape shape) {
        StyleFlags handle = shape.GetHandles()[0];
        return handle.Position.GetKind() == OffsetKind.Center && handle.Position.GetValue() == 0;
    }
    private static float GetRangeMin(ZenbeMex.Drawing.Shape shape, int[] values) {
        StyleFlags handle = shape.GetHandles()[0];
        if (!IsCentered(shape)) {
            return ShapeAttributeReader.ReadNumericProperty(handle.RangeYMin, values);
        }
        return ShapeAttributeReader.ReadNumericProperty(handle.RangeXMin, values);
    }
    private static float GetRangeMax(ZenbeMex.Drawing.Shape shape, int[] values) {
        StyleFlags handle = shape.GetHandles()[0];
        if (!IsCentered(shape)) {
            return ShapeAttributeReader.ReadNumericProperty(handle.RangeYMax, values);
        }
        return ShapeAttributeReader.ReadNumericProperty(handle.RangeXMax, values);
    }
    private static float Midpoint(float low, float high) {
        return low + (high - low) / 2f;
    }
    internal static bool IsHorizontalText(ZenbeMex.Drawing.Shape shape) {
        return shape.TextBox.LayoutFlow == ZenbeMex.Drawing.LayoutFlow.Horizontal || shape.TextBox.LayoutFlow == ZenbeMex.Drawing.LayoutFlow.HorizontalIdeographic;
    }
    /// <summary>
    /// A zero-width range gives ratio 0 instead of dividing by zero. The ratio is not clamped, so
    /// adjust values outside the range extrapolate beyond the end rectangles.
    /// </summary>
    private static float GetRatio(float low, float high, float value) {
        float range = high - low;
        if (range != 0f) {
            return value / range;
        }
        return 0f;
    }
    /// <summary>
    /// The left and top edges and the right and bottom edges are blended separately, and width and
    /// height are rebuilt from them. Ratio 0 therefore gives from, and ratio 1 gives to.
    /// </summary>
    private static System.Drawing.RectangleF Lerp(System.Drawing.RectangleF from, System.Drawing.RectangleF to, float ratio) {
        float left = Lerp(from.X, to.X, ratio);
        float top = Lerp(from.Y, to.Y, ratio);
        float width = Lerp(from.Right, to.Right, ratio) - left;
        float height = Lerp(from.Bottom, to.Bottom, ratio) - top;
        return new System.Drawing.RectangleF(left, top, width, height);
    }
    private static float Lerp(float from, float to, float ratio) {
        return from + (to - from) * ratio;
    }
    private static System.Drawing.RectangleF ResolveRectangle(ProtectionKey rectangle, int[] values, ShapeTransformer transformer) {
        return TextRectangleResolver.Resolve(rectangle, values, transformer);
    }
    /// <summary>
    /// Evaluates the formulas against the shape's own internal width and height instead of an
    /// external size.
    /// </summary>
    internal static int[] GetScaledCoordinates(ZenbeMex.Drawing.Shape shape) {
        return ScaleCoordinates(shape, new System.Drawing.SizeF((float)shape.GetWidthInternal(), (float)shape.GetHeightInternal()));
    }
    /// <summary>
    /// Returns null when the shape has no formulas. Each formula's three operands are literals
    /// unless their flag is set: 32 for Position, 64 for Limit, 128 for Extent. A flagged operand
    /// is looked up as a shape property, with the results array passed along. Results fill in index
    /// order, so at that point only earlier slots hold values and later ones are still 0.
    /// </summary>
    internal static int[] ScaleCoordinates(ZenbeMex.Drawing.Shape shape, System.Drawing.SizeF size) {
        FlagHolder[] formulas = shape.GetFormulas();
        if (formulas == null || formulas.Length == 0) {
            return null;
        }
        int[] results = new int[formulas.Length];
        for (int i = 0; i < formulas.Length; i++) {
            FlagHolder formula = formulas[i];
            int first = formula.IsFlag32Set() ? EvaluateProperty(shape, results, formula.Position, size) : formula.Position;
            int second = formula.IsFlag64Set() ? EvaluateProperty(shape, results, formula.Limit, size) : formula.Limit;
            int third = formula.IsFlag128Set() ? EvaluateProperty(shape, results, formula.Extent, size) : formula.Extent;
            results[i] = EvaluateFormula(formula, first, second, third);
        }
        return results;
    }
    private static int EvaluateFormula(FlagHolder formula, int first, int second, int third) {
        return OperationEvaluator.Evaluate(formula.Operation, first, second, third);
    }
    private static int EvaluateProperty(ZenbeMex.Drawing.Shape shape, int[] values, int id, System.Drawing.SizeF size) {
        return ShapeAttributeReader.ReadShapeProperty(shape, values, id, size);
    }
}
