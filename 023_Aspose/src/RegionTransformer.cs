/// <summary>
/// Rescales every layer's control points into the given pixel region, then passes a RegionBatch to
/// d. The region is first turned into fractional bounds, then each point's coordinates are mapped
/// into 0 to 1 within those bounds.
/// </summary>
internal sealed class RegionTransformer : TransformBase {
    public RegionTransformer(ProcessorOptions options) : base(options) { }

    public void Process(IntRect region) {
        this.TransformLayers(region);
        // The HFiFd call sits inside a lambda, so it runs only when that delegate is invoked,
        // after all layers have been rewritten.
        this.d(new RegionBatch(() => this.d().HFiFd(region)));
    }

    private void TransformLayers(IntRect region) {
        var x = this.ToUnitBounds(region);
        this.d(h => this.TransformLayer(h, x));
    }

    private void TransformLayer(Layer layer, FloatRectangle bounds) {
        layer.d(this.NormalizePoints(layer.d(), bounds));
    }

    private ControlPoint[] NormalizePoints(System.Collections.Generic.IEnumerable<ControlPoint> points, FloatRectangle bounds) {
        var result = new System.Collections.Generic.List<ControlPoint>();
        foreach (var point in points) {
            result.Add(this.NormalizePoint(point, bounds));
        }
        return result.ToArray();
    }

    private ControlPoint NormalizePoint(ControlPoint point, FloatRectangle bounds) {
        // X is measured against the horizontal bounds, and v() against the vertical ones.
        return new ControlPoint(
            this.Normalize(point.GetX(), bounds.GetLeft(), bounds.GetRight(), bounds.GetWidth()),
            this.Normalize(point.v(), bounds.GetTop(), bounds.GetBottom(), bounds.GetHeight()));
    }

    private float Normalize(float value, float min, float max, float size) {
        // Values outside the bounds clamp to 0 or 1. Inside, with min 0.25 and size 0.5, a value
        // of 0.5 maps to 0.5; a zero size maps to 0.
        if (value < min) { return 0f; }
        if (value > max) { return 1f; }
        return size == 0f ? 0f : (value - min) / size;
    }

    private FloatRectangle ToUnitBounds(IntRect region) {
        // Scales the region by the reciprocals of two values read from d, so a left of 50 against
        // 200 becomes 0.25.
        float x = 1f / ((ImageBase)this.d()).fFiFd();
        float y = 1f / this.d().fFiFv();

        return new FloatRectangle(
            (region.GetLeft() * x),
            (region.GetTop() * y),
            (region.GetWidth() * x),
            (region.GetHeight() * y));
    }
}
