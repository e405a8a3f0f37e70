/// <summary>
/// Holds a path gradient brush's settings: an outline path, center color and point, surround
/// colors, blend or interpolation colors, focus scales, wrap mode and a transform matrix. The
/// public constructors store a clone of the path, default the wrap mode to Clamp, and set the
/// center point to the mean of the path's points. GetValue yields a separate brush through the
/// private copy constructor, which clones the arrays and the matrix. The Scale and Translate
/// methods replace the blend, while the Add methods compose a multiply, translate, scale or rotate
/// onto the matrix.
/// </summary>
internal sealed class PathGradientBrush : DisposableResource {
    private Color2 centerColor;
    private Color2[] surroundColors;
    private Offset2D centerPoint;
    private FloatPairBuffer blend;
    private SampleBuffers interpolationColors;
    private Offset2D focusScales;
    private WrapMode2 wrapMode;
    private readonly PathBuilder5 path;

    private AffineMatrix8 matrix = new AffineMatrix8();

    /// <summary>
    /// The points are joined as lines into a new path, which the other constructor then validates
    /// and clones. The Clamp wrap mode it sets is then replaced by mode.
    /// </summary>
    public PathGradientBrush(Offset2D[] points, WrapMode2 mode) : this(CreatePath(points)) {
        SetWrapMode(mode);
    }

    public PathGradientBrush(PathBuilder5 source) {
        FloatRect bounds = source.GetBounds();
        // A path with zero-width or zero-height bounds is rejected, for example one whose points
        // all lie on one horizontal line.
        if (bounds.GetHeight() == 0f || bounds.GetWidth() == 0f) {
            throw new System.OutOfMemoryException();
        }
        path = (PathBuilder5)source.Clone();
        SetWrapMode(WrapMode2.Clamp);
        CalculateCenterPoint();
    }

    private PathGradientBrush(PathGradientBrush source) {
        // The matrix created by the field initializer is disposed before the source's clone
        // replaces it. A null source matrix leaves this one null.
        matrix.Dispose();
        AffineMatrix8 matrixCopy = source.matrix?.Clone();
        matrix = matrixCopy;
        path = (PathBuilder5)source.GetTransform().Clone();
        SetCenterColor(source.GetCenterColor());
        Color2[] colors = source.GetSurroundColors();
        object colorsCopy = null;
        if (colors != null) {
            colorsCopy = colors.Clone();
        }
        SetSurroundColors((Color2[])colorsCopy);
        SetCenterPoint(source.GetCenterPoint());
        // Blend and interpolation colors are rebuilt from cloned arrays. A null field in the
        // source stays null in the copy.
        if (source.GetBlend() != null) {
            FloatPairBuffer blendCopy = new FloatPairBuffer();
            blendCopy.SetPrimary((float[])source.GetBlend().GetPrimary()?.Clone());
            blendCopy.SetSecondary((float[])source.GetBlend().GetSecondary()?.Clone());
            SetBlend(blendCopy);
        }
        if (source.GetInterpolationColors() != null) {
            SampleBuffers colorBlend = new SampleBuffers();
            colorBlend.SetNodeArray((Color2[])source.GetInterpolationColors().GetNodeArray()?.Clone());
            colorBlend.SetWeightArray((float[])source.GetInterpolationColors().GetWeightArray()?.Clone());
            SetInterpolationColors(colorBlend);
        }
        SetFocusScales(source.GetFocusScales());
        SetWrapMode(source.GetWrapMode());
    }

    public Color2 GetCenterColor() {
        PathGradientBrush self = this;
        return self.centerColor;
    }

    public void SetCenterColor(Color2 value) {
        centerColor = value;
    }

    public Color2[] GetSurroundColors() {
        PathGradientBrush self = this;
        return self.surroundColors;
    }

    public void SetSurroundColors(Color2[] value) {
        surroundColors = value;
    }

    public Offset2D GetCenterPoint() {
        PathGradientBrush self = this;
        return self.centerPoint;
    }

    public void SetCenterPoint(Offset2D value) {
        centerPoint = value;
    }

    public FloatRect GetBounds() {
        FloatRect bounds = GetTransform().GetBounds();
        return bounds;
    }

    public FloatPairBuffer GetBlend() {
        PathGradientBrush self = this;
        return self.blend;
    }

    public void SetBlend(FloatPairBuffer value) {
        blend = value;
    }

    public SampleBuffers GetInterpolationColors() {
        PathGradientBrush self = this;
        return self.interpolationColors;
    }

    public void SetInterpolationColors(SampleBuffers value) {
        interpolationColors = value;
    }

    /// <summary>
    /// Returns matrix.Clone() rather than the field. Changes to the result must be passed back
    /// through SetPath to take effect.
    /// </summary>
    public AffineMatrix8 GetPath() {
        PathGradientBrush self = this;
        return self.matrix.Clone();
    }

    public void SetPath(AffineMatrix8 value) {
        // The current matrix is disposed and a clone of value is stored, so value stays with the
        // caller.
        matrix.Dispose();
        matrix = value.Clone();
    }

    public Offset2D GetFocusScales() {
        PathGradientBrush self = this;
        return self.focusScales;
    }

    public void SetFocusScales(Offset2D value) {
        focusScales = value;
    }

    public WrapMode2 GetWrapMode() {
        PathGradientBrush self = this;
        return self.wrapMode;
    }

    public void SetWrapMode(WrapMode2 value) {
        wrapMode = value;
    }

    internal PathBuilder5 GetTransform() {
        PathGradientBrush self = this;
        return self.path;
    }

    public override object GetValue() {
        PathGradientBrush self = this;
        return new PathGradientBrush(self);
    }

    public void Scale(float focus) {
        Scale(focus, 1f);
    }

    public void Scale(float focus, float scale) {
        // Replaces any existing blend. Interpolation colors are left as they are.
        SetBlend(ShapePath.MakeCurve(focus, scale));
    }

    public void Translate(float focus) {
        Translate(focus, 1f);
    }

    public void Translate(float focus, float scale) {
        SetBlend(ShapePath.MakeRotation(focus, scale));
    }

    public void ResetPath() {
        PathGradientBrush self = this;
        self.matrix.Reset();
    }

    public void AddPath(AffineMatrix8 value) {
        // These overloads default to MatrixOrder.Prepend.
        AddPath(value, MatrixOrder.Prepend);
    }

    public void AddPath(AffineMatrix8 value, MatrixOrder order) {
        PathGradientBrush self = this;
        self.matrix.Multiply(value, order);
    }

    public void AddLine(float dx, float dy) {
        AddLine(dx, dy, MatrixOrder.Prepend);
    }

    public void AddLine(float dx, float dy, MatrixOrder order) {
        matrix.Translate(dx, dy, order);
    }

    public void AddArc(float sx, float sy) {
        AddArc(sx, sy, MatrixOrder.Prepend);
    }

    public void AddArc(float sx, float sy, MatrixOrder order) {
        matrix.Scale(sx, sy, order);
    }

    public void AddPolygon(float angle) {
        AddPolygon(angle, MatrixOrder.Prepend);
    }

    public void AddPolygon(float angle, MatrixOrder order) {
        matrix.Rotate(angle, order);
    }

    private static PathBuilder5 CreatePath(Offset2D[] points) {
        PathBuilder5 result = new PathBuilder5();
        PathBuilder5 builder = result;
        Offset2D[] source = points;
        builder.AddLines(source);
        return result;
    }

    private void CalculateCenterPoint() {
        // An empty path leaves the center point at its default value.
        if (path.GetPointCount() == 0) {
            return;
        }
        float sumX = 0f;
        float sumY = 0f;
        foreach (Offset2D point in path.GetPoints()) {
            sumX += point.GetX();
            sumY += point.GetY();
        }
        // This is the mean of the points, not an area centroid. For (0,0), (4,0) and (4,2) it
        // gives (8/3, 2/3), and a repeated point counts twice.
        SetCenterPoint(new Offset2D(sumX / path.GetPointCount(), sumY / path.GetPointCount()));
    }
}
