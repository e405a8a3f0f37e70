using System.Linq;

/// <summary>
/// Layer layerInfo Helper for Psd images
/// </summary>
internal static class ColorBlender
{
    /// <summary>
    /// Gets the specified colors.
    /// </summary>
    /// <param name="hasAlpha">if set to <c>true</c> [has alpha].</param>
    /// <param name="leftTop">The left top.</param>
    /// <param name="rightBottom">The right bottom.</param>
    /// <param name="lt">The lt.</param>
    /// <param name="rb">The rb.</param>
    public static void BlendColors(bool hasAlpha, SelneNo.Color leftTop, SelneNo.Color rightBottom, out SelneNo.Color lt, out SelneNo.Color rb)
    {
        if (hasAlpha)
        {
            topColorFromColors(leftTop, rightBottom, out lt);
            rb = SelneNo.Color.FromArgb(0, 0, 0, 0);
        }
        else
        {
            gradientColors(leftTop, rightBottom, out lt, out rb);
        }
    }

    /// <summary>
    /// Gradients the colors.
    /// </summary>
    /// <param name="c1">The c1.</param>
    /// <param name="c2">The c2.</param>
    /// <param name="c1a">The c1a.</param>
    /// <param name="c2a">The c2a.</param>
    private static void gradientColors(SelneNo.Color c1, SelneNo.Color c2, out SelneNo.Color c1a, out SelneNo.Color c2a)
    {
        c1a = SelneNo.Color.FromArgb((byte)((c1.R * 2 + c2.R) / 3), (byte)((c1.G * 2 + c2.G) / 3), (byte)((c1.B * 2 + c2.B) / 3));
        c2a = SelneNo.Color.FromArgb((byte)((c1.R + c2.R * 2) / 3), (byte)((c1.G + c2.G * 2) / 3), (byte)((c1.B + c2.B * 2) / 3));
    }

    /// <summary>
    /// Gets the top color from colors.
    /// </summary>
    /// <param name="c1">The c1.</param>
    /// <param name="c2">The c2.</param>
    /// <param name="c">The c.</param>
    private static void topColorFromColors(SelneNo.Color c1, SelneNo.Color c2, out SelneNo.Color c)
    {
        c = SelneNo.Color.FromArgb((byte)((c1.R + c2.R) / 2), (byte)((c1.G + c2.G) / 2), (byte)((c1.B + c2.B) / 2));
    }
}
