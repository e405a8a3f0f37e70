/// <summary>
/// Holds a fill color and two blend factors clamped into [0, 1], so 1.7 becomes 1 and -0.2 becomes
/// 0; the parameterless constructor uses the default color with both factors at 0.5. IsNeutral is
/// true only when the color equals default(bcr) and both factors lie strictly between 0.49 and
/// 0.51, which the parameterless instance satisfies.
/// </summary>
internal sealed class BlendParameters {
    private readonly bcr fillColor;
    private readonly float xFactor;
    private readonly float yFactor;
    public BlendParameters() : this(default(bcr), 0.5f, 0.5f) {
    }
    public BlendParameters(bcr color, float x, float y) {
        fillColor = color;
        xFactor = ((x > 1f) ? 1f : ((!(x < 0f)) ? x : 0f));
        yFactor = ((y > 1f) ? 1f : ((!(y < 0f)) ? y : 0f));
    }
    public bcr FillColor() {
        return fillColor;
    }
    public float XFactor() {
        return xFactor;
    }
    public float YFactor() {
        return yFactor;
    }
    public bool IsNeutral() {
        return IsDefaultColor(FillColor()) && IsHalfY(XFactor()) && IsHalfX(YFactor());
    }
    public static bool IsDefaultColor(bcr color) {
        return color == default(bcr);
    }
    public static bool IsHalfX(float value) {
        if (value > 0.49f && value < 0.51f) {
            return true;
        }
        return false;
    }
    public static bool IsHalfY(float value) {
        if (value > 0.49f && value < 0.51f) {
            return true;
        }
        return false;
    }
}
