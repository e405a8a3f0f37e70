/// <summary>
/// Holds a line's width, color and dash pattern, defaulting to width 0, Transparent and a single
/// dash value of 1.
/// </summary>
internal sealed class LineStyle2 {
    private int width;
    private System.Drawing.Color color;
    private float[] dashPattern;
    public LineStyle2() {
        Width(0);
        Color(System.Drawing.Color.Transparent);
        DashPattern(new float[1] {
            1f
        });
    }
    public int Width() {
        return width;
    }
    public void Width(int value) {
        width = value;
    }
    public System.Drawing.Color Color() {
        return color;
    }
    public void Color(System.Drawing.Color value) {
        color = value;
    }
    public float[] DashPattern() {
        return dashPattern;
    }
    public void DashPattern(float[] value) {
        dashPattern = value;
    }
    public bool IsVisible() {
        if (Width() > 0) {
            // Color equality also compares known-color identity, so a zero-alpha color built from
            // ARGB values is not equal to Transparent and counts as visible.
            return Color() != System.Drawing.Color.Transparent;
        }
        return false;
    }
}
