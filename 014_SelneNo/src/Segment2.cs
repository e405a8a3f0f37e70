/// <summary>
/// A numeric interval that tests membership against origin and width and moves values by velocity,
/// clamping them against baseOrigin and span. The constructor copies origin and width into
/// baseOrigin and span, but the setters change only the copies, so the two intervals can drift
/// apart.
/// </summary>
internal sealed class Segment2 : IRangeMapper, IRangeSet {
    private double origin;
    private double width;
    private double baseOrigin;
    private double span;
    private double velocity;
    public Segment2(double origin, double width) {
        this.origin = origin;
        this.width = width;
        baseOrigin = origin;
        span = width;
    }
    public double GetOrigin() {
        return origin;
    }
    public double GetWidth() {
        return width;
    }
    public double GetBaseOrigin() {
        return baseOrigin;
    }
    public void SetBaseOrigin(double value) {
        baseOrigin = value;
    }
    public double GetVelocity() {
        return velocity;
    }
    public void SetVelocity(double value) {
        velocity = value;
    }
    public double GetSpan() {
        return span;
    }
    public void SetSpan(double value) {
        span = value;
    }
    /// <summary>
    /// The first test accepts a positive width widened by the GetMaxIterations tolerance; the
    /// second handles a negative width. With origin 10, width -4 and tolerance 1, the first test
    /// matches nothing and the second accepts 5 to 11.
    /// </summary>
    public bool IsInRange(double value) {
        if (value >= origin - AutoMaskingDefaults.GetInstance().GetMaxIterations() && value <= origin + width + AutoMaskingDefaults.GetInstance().GetMaxIterations()) {
            return true;
        }
        if (value <= origin + AutoMaskingDefaults.GetInstance().GetMaxIterations()) {
            return value >= origin + width - AutoMaskingDefaults.GetInstance().GetMaxIterations();
        }
        return false;
    }
    /// <summary>
    /// If span &gt; 0 and value + velocity leaves [baseOrigin, baseOrigin + span], the result is
    /// placed the threshold inside the crossed edge. For example, baseOrigin 0, span 10, value 8
    /// and velocity 3 give 10 - threshold. A span of zero or less uses [baseOrigin + span,
    /// baseOrigin].
    /// </summary>
    public double Normalize(double value) {
        double result = value + velocity;
        if (span > 0d) {
            if (result > baseOrigin + span) {
                result = baseOrigin + span - AutoMaskingDefaults.GetInstance().GetThreshold();
            } else if (result < baseOrigin) {
                result = baseOrigin + AutoMaskingDefaults.GetInstance().GetThreshold();
            }
        } else {
            if (result < baseOrigin + span) {
                result = baseOrigin + span + AutoMaskingDefaults.GetInstance().GetThreshold();
            }
            if (result > baseOrigin) {
                result = baseOrigin - AutoMaskingDefaults.GetInstance().GetThreshold();
            }
        }
        return result;
    }
}
