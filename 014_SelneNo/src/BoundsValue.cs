/*
 * Holds four LineStyleBase channel values for alpha, red, green and blue and turns them into a
 * System.Drawing.Color. Instances come only from the two Create factories, and the three-argument
 * factory fills alpha with ValueCatalog.StandardProperties.bvil.
 */
using System.Drawing;

internal sealed class BoundsValue {
    private LineStyleBase red;

    private LineStyleBase green;

    private LineStyleBase blue;

    private LineStyleBase alpha;

    /// <summary>
    /// Arguments arrive alpha first, then red, green and blue, which is the order both Create
    /// overloads pass them in.
    /// </summary>
    private BoundsValue(LineStyleBase p0, LineStyleBase p1, LineStyleBase p2, LineStyleBase p3) {
        this.alpha = p0;
        this.red = p1;
        this.green = p2;
        this.blue = p3;
    }

    public LineStyleBase GetRed() {
        return red;
    }

    public LineStyleBase GetGreen() {
        return green;
    }

    public LineStyleBase GetBlue() {
        return blue;
    }

    public LineStyleBase GetAlpha() {
        return alpha;
    }

    /// <summary>
    /// Each channel's float is truncated toward zero by the int cast, and Color.FromArgb throws
    /// ArgumentException for any result outside 0 to 255, so 255.9 becomes 255 but 256.0 throws.
    /// </summary>
    public Color ToColor() {
        int num2 = (int)GetAlpha().GetFloatValue(1);
        int num4 = (int)GetRed().GetFloatValue(1);
        return Color.FromArgb(num2, num4, (int)GetGreen().GetFloatValue(1), (int)GetBlue().GetFloatValue(1));
    }

    internal static BoundsValue Create(LineStyleBase alpha, LineStyleBase red, LineStyleBase green, LineStyleBase blue) {
        return new BoundsValue(alpha, red, green, blue);
    }

    internal static BoundsValue Create(LineStyleBase r, LineStyleBase g, LineStyleBase b) {
        return new BoundsValue(ValueCatalog.StandardProperties.bvil, r, g, b);
    }
}
