[Api]
internal static partial class GradientHelper {
    /// <summary>
    /// Changes the caller's list. If the first stop's Spread is not 0, a copy pinned at 0 is
    /// inserted; if the last is not 1, a copy pinned at 1 is appended. So stops at 0.2 and 0.8
    /// become 0, 0.2, 0.8 and 1. An empty list yields an empty array.
    /// </summary>
    [Api]
    public static GradientStop2[] BuildGradientStops(System.Collections.Generic.List<ShadowStyle> stops, bool adjust) {
        if (stops.Count > 0) {
            ShadowStyle first = stops[0];
            if (first.Spread != 0f) {
                ShadowStyle start = new ShadowStyle(first);
                start.Spread = 0f;
                stops.Insert(0, start);
            }
            ShadowStyle last = stops[stops.Count - 1];
            if (last.Spread != 1f) {
                ShadowStyle end = new ShadowStyle(last);
                end.Spread = 1f;
                stops.Add(end);
            }
        }
        GradientStop2[] result = new GradientStop2[stops.Count];
        for (int i = 0; i < stops.Count; i++) {
            ShadowStyle stop = stops[i];
            result[i] = new GradientStop2(stop.ShadowColor.ToArgb(), stop.Spread);
        }
        if (!adjust) {
            return result;
        }
        return AdjustStops(result);
    }
    [Api]
    public static void AppendStops(System.Text.StringBuilder builder, GradientStop2[] stops, int indent) {
        string format = GetIndent(indent) + StringDecoder.DecodeString(312853069);
        foreach (GradientStop2 stop in stops) {
            // The position becomes a whole percent rounded away from zero, so 0.125 gives 13. An
            // alpha of 128 gives an opacity of about 0.502.
            int offset = (int)System.Math.Round((double)(stop.GetPosition() * 100f), System.MidpointRounding.AwayFromZero);
            float opacity = stop.GetColor().GetAlpha() / 255f;
            builder.AppendFormat(format, offset, ToHexColor(stop.GetColor()), opacity);
        }
    }
    /// <summary>
    /// Produces uppercase #RRGGBB and drops alpha. For example, red 255, green 128 and blue 0 give
    /// #FF8000.
    /// </summary>
    [Api]
    public static string ToHexColor(ArgbColor color) {
        return new System.Text.StringBuilder(7).Append('#')
            .Append(color.GetRed().ToString("X2"))
            .Append(color.GetGreen().ToString("X2"))
            .Append(color.GetBlue().ToString("X2"))
            .ToString();
    }
    /// <summary>
    /// A count of zero or less gives no indent.
    /// </summary>
    private static string GetIndent(int count) {
        if (count > 0) {
            return new string('\t', count);
        }
        return string.Empty;
    }
}
