/// <summary>
/// Returns a spacing value for a font, derived from the letter X (GetCapitalXSpacing) or x
/// (GetLowercaseXSpacing). Each method first returns a stored metric if it is nonzero: LineGap for
/// the capital, NumberOfHMetrics for the lowercase. Otherwise it looks up the letter's glyph
/// through a ChannelReader and scans the cyhs value of every point on its path to find the minimum
/// and maximum. The result is the spread divided by ten with integer division, so values running
/// from -20 to 700 give 720 / 10 = 72. A glyph with no points leaves both extremes at 0, giving 0.
/// </summary>
internal sealed class GridSpacing
{
    // Constructors
    public GridSpacing() { }

    // Methods
    public static int GetCapitalXSpacing(FontMetrics2 metrics)
    {
        int spacing = metrics.LineGap();
        if (spacing != 0) return spacing;
        ChannelReader reader = new ChannelReader(metrics, false);
        int min, max;
        int glyphIndex = reader.clgz('X');
        PathBuilder4 path = (PathBuilder4)reader.clhb()[glyphIndex];
        min = 0;
        max = 0;
        System.Collections.Generic.IEnumerator<ChannelSample> points = path.GetPoints().GetEnumerator();
        if (points.MoveNext())
        {
            max = min = points.Current.cyhs();
            while (points.MoveNext())
            {
                int current = points.Current.cyhs();
                if (current > max) max = current;
                if (current < min) min = current;
            }
        }

        spacing = (max - min) / 10;
        return spacing;
    }

    public static int GetLowercaseXSpacing(FontMetrics2 metrics)
    {
        int spacing = metrics.NumberOfHMetrics();
        if (spacing != 0) return spacing;
        ChannelReader reader = new ChannelReader(metrics, false);
        int min, max;
        int glyphIndex = reader.clgz('x');
        PathBuilder4 path = (PathBuilder4)reader.clhb()[glyphIndex];
        min = 0;
        max = 0;
        System.Collections.Generic.IEnumerator<ChannelSample> points = path.GetPoints().GetEnumerator();
        if (points.MoveNext())
        {
            max = min = points.Current.cyhs();
            while (points.MoveNext())
            {
                int current = points.Current.cyhs();
                if (current > max) max = current;
                if (current < min) min = current;
            }
        }

        spacing = (max - min) / 10;
        return spacing;
    }
}
