/// <summary>
/// Dash patterns for the pen dash styles.
/// </summary>
internal static class DashPatterns
{
    private static readonly float[] dashedLineStylePattern;

    private static readonly float[] dottedLineStylePattern;

    private static readonly float[] dashedDottedLineStylePattern;

    private static readonly float[] dashedDottedDottedLineStylePattern;

    /// <summary>
    /// Resolves a dash pattern from pen settings
    /// </summary>
    /// <param name="lineType">The pen settings.</param>
    /// <returns>A dash pattern</returns>
    /// <exception cref="System.ArgumentNullException">lineType</exception>
    public static float[] GetDashPattern(PenSettings lineType)
    {
        if (lineType == null)
        {
            throw new System.ArgumentNullException(
                ResourceStrings2.GetString(-923678596));
        }

        if (lineType.GetDashStyle() == LineDashStyle.Custom)
        {
            return lineType.GetDashPattern();
        }

        return ResolveScaledStyle(ResolveLinePattern(lineType), lineType.GetWidth());
    }

    /// <summary>
    /// Resolve the unscaled pattern of the pen's dash style.
    /// </summary>
    /// <param name="lineType">The pen settings.</param>
    /// <returns>The float array.</returns>
    private static float[] ResolveLinePattern(PenSettings lineType)
    {
        switch (lineType.GetDashStyle())
        {
            case LineDashStyle.Dash:
                return dashedLineStylePattern;
            case LineDashStyle.Dot:
                return dottedLineStylePattern;
            case LineDashStyle.DashDot:
                return dashedDottedLineStylePattern;
            case LineDashStyle.DashDotDot:
                return dashedDottedDottedLineStylePattern;
        }

        // Styles not listed here fall back to the pen's own pattern.
        return lineType.GetDashPattern();
    }

    /// <summary>
    /// Returns a new array, so the shared static patterns are never modified. Absolute values keep
    /// the lengths non-negative even with a negative width.
    /// </summary>
    private static float[] ResolveScaledStyle(float[] styleRef, float scale)
    {
        var result = new float[styleRef.Length];
        for (var i = 0; i < result.Length; i++)
        {
            result[i] = System.Math.Abs((float)(styleRef[i] * scale));
        }

        return result;
    }
}
