/// <summary>
/// Holds a CompositeOperator2 and four float bounds behind plain getters and setters. Nothing
/// checks the bounds, so left may exceed right or top exceed bottom, and every value keeps its
/// default until set.
/// </summary>
internal sealed class LayerEffectSettings : FilterableEntry {
    private CompositeOperator2 mask;
    /// <summary>
    /// The four bounds are independent fields; no width or height is derived from them.
    /// </summary>
    private float leftBound;
    private float topBound;
    private float rightBound;
    private float bottomBound;

    public LayerEffectSettings() {
    }

    public CompositeOperator2 GetMask() {
        return this.mask;
    }

    public void SetMask(CompositeOperator2 value) {
        this.mask = value;
    }

    public float GetLeftBound() {
        return this.leftBound;
    }

    public void SetLeftBound(float value) {
        this.leftBound = value;
    }

    public float GetTopBound() {
        return this.topBound;
    }

    public void SetTopBound(float value) {
        this.topBound = value;
    }

    public float GetRightBound() {
        return this.rightBound;
    }

    public void SetRightBound(float value) {
        this.rightBound = value;
    }

    public float GetBottomBound() {
        return this.bottomBound;
    }

    public void SetBottomBound(float value) {
        this.bottomBound = value;
    }
}
