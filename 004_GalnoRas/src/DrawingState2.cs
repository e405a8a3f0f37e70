/// <summary>
/// Holds one set of mutable drawing parameters with fixed defaults: a transform, two colours chosen
/// by a flag, two cap colours, X and Y scale, stroke style, line width, alignment, alpha, layer,
/// order and miter limit. Every getter returns the stored value or reference itself, and every
/// setter stores the value it is given, with no checks. Clone gives a copy whose transform is a
/// separate object, so later changes to one state's matrix stay out of the other. Every other field
/// of the copy starts with the same value or reference as the original.
/// </summary>
internal sealed class DrawingState2 {
    /// <summary>
    /// Left at its default until SetStrokeStyle runs: null for this reference, 0 for the line width
    /// and 0 for alignment, layer and order below.
    /// </summary>
    private FontDescriptorSource strokeStyle;
    private float lineWidth;
    private int alignment;
    private int layer;
    private int order;
    /// <summary>
    /// Each new state starts with a freshly constructed matrix, so two new instances never share a
    /// transform.
    /// </summary>
    private TransformMatrix transform = new TransformMatrix();
    /// <summary>
    /// Both colours start from the value that ColorSpace3.GetGrayscaleSpace returns.
    /// </summary>
    private ColorSpace3 primaryColor = ColorSpace3.GetGrayscaleSpace();
    private ColorSpace3 secondaryColor = ColorSpace3.GetGrayscaleSpace();
    private ArgbColor3 startCap = ArgbColor3.Black;
    private ArgbColor3 endCap = ArgbColor3.Black;
    /// <summary>
    /// Scale and alpha start at 1, and the miter limit starts at 10.
    /// </summary>
    private float scaleX = 1f;
    private float scaleY = 1f;
    private float alpha = 1f;
    private float miterLimit = 10f;

    internal DrawingState2() {
    }

    internal DrawingState2 Clone() {
        // MemberwiseClone copies each field as it stands, so any reference-typed field in the copy
        // points to the same object as in the original.
        DrawingState2 copy = (DrawingState2)MemberwiseClone();
        // The shared matrix reference is replaced with transform.Clone(), so the copy has a matrix
        // of its own.
        copy.transform = transform.Clone();
        return copy;
    }

    internal TransformMatrix GetTransform() {
        // Returns the stored instance, so changing it through this reference changes this state's
        // transform.
        return transform;
    }

    internal void SetTransform(TransformMatrix value) {
        // The given matrix is stored by reference, and only a later Clone separates it from the
        // caller's object.
        transform = value;
    }

    internal ColorSpace3 GetPrimaryColor() {
        return primaryColor;
    }

    internal void SetPrimaryColor(ColorSpace3 value) {
        primaryColor = value;
    }

    internal ColorSpace3 GetSecondaryColor() {
        return secondaryColor;
    }

    internal void SetSecondaryColor(ColorSpace3 value) {
        secondaryColor = value;
    }

    /// <summary>
    /// true selects the primary colour and false the secondary, and SetColor uses the same mapping.
    /// </summary>
    internal ColorSpace3 GetColor(bool primary) {
        if (primary) {
            return GetPrimaryColor();
        }
        return GetSecondaryColor();
    }

    internal void SetColor(bool primary, ColorSpace3 value) {
        if (primary) {
            SetPrimaryColor(value);
            return;
        }
        SetSecondaryColor(value);
    }

    internal ArgbColor3 GetStartCap() {
        return startCap;
    }

    internal void SetStartCap(ArgbColor3 value) {
        startCap = value;
    }

    internal ArgbColor3 GetEndCap() {
        return endCap;
    }

    internal void SetEndCap(ArgbColor3 value) {
        endCap = value;
    }

    /// <summary>
    /// true selects the start cap and false the end cap, and SetCap uses the same mapping.
    /// </summary>
    internal ArgbColor3 GetCap(bool start) {
        if (start) {
            return GetStartCap();
        }
        return GetEndCap();
    }

    internal void SetCap(bool start, ArgbColor3 value) {
        if (start) {
            SetStartCap(value);
            return;
        }
        SetEndCap(value);
    }

    internal float GetScaleX() {
        return scaleX;
    }

    internal void SetScaleX(float value) {
        scaleX = value;
    }

    internal float GetScaleY() {
        return scaleY;
    }

    internal void SetScaleY(float value) {
        scaleY = value;
    }

    internal FontDescriptorSource GetStrokeStyle() {
        return strokeStyle;
    }

    internal void SetStrokeStyle(FontDescriptorSource value) {
        strokeStyle = value;
    }

    internal float GetLineWidth() {
        return lineWidth;
    }

    internal void SetLineWidth(float value) {
        lineWidth = value;
    }

    internal int GetAlignment() {
        return alignment;
    }

    internal void SetAlignment(int value) {
        alignment = value;
    }

    internal float GetAlpha() {
        return alpha;
    }

    internal void SetAlpha(float value) {
        alpha = value;
    }

    internal int GetLayer() {
        return layer;
    }

    internal void SetLayer(int value) {
        layer = value;
    }

    internal int GetOrder() {
        return order;
    }

    internal void SetOrder(int value) {
        order = value;
    }

    internal float GetMiterLimit() {
        return miterLimit;
    }

    internal void SetMiterLimit(float value) {
        miterLimit = value;
    }
}
