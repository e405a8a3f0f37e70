/// <summary>
/// Mutable bag of drawing state, with a getter and setter of the same name for each value. The
/// default constructor sets an identity transform, black fill and stroke, opacity and both scales
/// at 1, no pen, no clip, zero rotation and no dash pattern, and leaves bounds at the default empty
/// rectangle. The copy constructor carries over most values, but it resets opacity and ScaleX to 1
/// instead of copying them.
/// </summary>
internal sealed class GraphicsState3 {
    private TransformMatrix transform;
    private ColorValue2 fillBrush;
    private ColorValue2 strokeBrush;
    private float opacity;
    private float scaleX;
    private float scaleY;
    private PenKind pen;
    private float rotation;
    private float[] dashPattern;
    private ParagraphFlow clipRegion;
    private System.Drawing.RectangleF bounds;
    internal GraphicsState3() {
        // Identity matrix: unit scale on the diagonal and zero shear and offset.
        Transform(new TransformMatrix(1f, 0f, 0f, 1f, 0f, 0f));
        FillBrush(ColorValue2.Black);
        StrokeBrush(ColorValue2.Black);
        Opacity(1f);
        ScaleX(1f);
        ScaleY(1f);
        Pen(PenKind.None);
        ClipRegion(ParagraphFlow.None);
        Rotation(0f);
        DashPattern((float[])null);
    }
    /// <summary>
    /// The other state must have a non-null transform, because its components are read directly and
    /// a null one throws NullReferenceException.
    /// </summary>
    internal GraphicsState3(GraphicsState3 other) {
        // The transform is copied here, and the setter copies it again, so the two states never
        // share a matrix instance.
        Transform(new TransformMatrix(other.Transform().M11(), other.Transform().M12(), other.Transform().M21(), other.Transform().M22(), other.Transform().OffsetX(), other.Transform().OffsetY()));
        FillBrush(other.FillBrush());
        StrokeBrush(other.StrokeBrush());
        ScaleY(other.ScaleY());
        Pen(other.Pen());
        ClipRegion(other.ClipRegion());
        Bounds(other.Bounds());
        // Opacity and ScaleX start at 1 in the copy instead of taking the source's values, while
        // ScaleY and rotation are copied.
        Opacity(1f);
        ScaleX(1f);
        // The dash array is shared by reference, so changing its elements affects both states.
        DashPattern(other.DashPattern());
        Rotation(other.Rotation());
    }
    internal TransformMatrix Transform() {
        // Returns the stored matrix itself, not a copy.
        return transform;
    }
    internal void Transform(TransformMatrix matrix) {
        // Null is stored as null. Any other matrix is copied, so later changes to the caller's
        // matrix do not reach this state.
        transform = matrix == (TransformMatrix)null ? null : new TransformMatrix(matrix.M11(), matrix.M12(), matrix.M21(), matrix.M22(), matrix.OffsetX(), matrix.OffsetY());
    }
    internal ColorValue2 FillBrush() {
        return fillBrush;
    }
    internal void FillBrush(ColorValue2 brush) {
        fillBrush = brush;
    }
    internal ColorValue2 StrokeBrush() {
        return strokeBrush;
    }
    internal void StrokeBrush(ColorValue2 brush) {
        strokeBrush = brush;
    }
    internal float Opacity() {
        return opacity;
    }
    internal void Opacity(float value) {
        opacity = value;
    }
    internal float ScaleX() {
        return scaleX;
    }
    internal void ScaleX(float value) {
        scaleX = value;
    }
    internal float ScaleY() {
        return scaleY;
    }
    internal void ScaleY(float value) {
        scaleY = value;
    }
    internal PenKind Pen() {
        return pen;
    }
    internal void Pen(PenKind value) {
        pen = value;
    }
    internal float Rotation() {
        return rotation;
    }
    internal void Rotation(float value) {
        rotation = value;
    }
    internal float[] DashPattern() {
        return dashPattern;
    }
    internal void DashPattern(float[] value) {
        // Stores the caller's array without copying it.
        dashPattern = value;
    }
    internal ParagraphFlow ClipRegion() {
        return clipRegion;
    }
    internal void ClipRegion(ParagraphFlow value) {
        clipRegion = value;
    }
    internal System.Drawing.RectangleF Bounds() {
        return bounds;
    }
    internal void Bounds(System.Drawing.RectangleF value) {
        bounds = value;
    }
}
