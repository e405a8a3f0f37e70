/// <summary>
/// Derives a line's ascent, descent and line spacing from the margins in TextRunProperties. The
/// constructor optionally snaps the margins to a grid of one thousandth of the width, optionally
/// adds padding and, for collapsed properties, optionally adds extra spacing. It records base
/// values first through SetBaseMetrics, then final values through SetLineMetrics, converting each
/// with ConvertUnits at the given scale. Subclasses supply per-code-point values, and SumNamedSizes
/// totals the start values.
/// </summary>
internal abstract class BoxLayout : IMetricsProvider
{
    private float ascent;

    private float descent;

    private float lineSpacing;

    private float baseAscent;

    private float baseDescent;

    private readonly TextRunProperties properties;

    private readonly bool roundedLayout;

    private readonly CodePointEnumerable codePoints = new CodePointEnumerable(string.Empty);

    public abstract float ComputeIndexStart(int codePoint, float scale);

    public abstract float ComputeIndexEnd(int codePoint, float scale);

    protected BoxLayout(TextRunProperties properties, float scale, bool applyExtraSpacing, bool roundToGrid, bool addPadding)
    {
        // Must be assigned first, because every later GetMetrics() call in the constructor reads
        // this field.
        this.properties = properties;
        float top = properties.GetMarginStart();
        float bottom = properties.GetMarginEnd();
        float spacing = properties.GetMarginBase();
        roundedLayout = roundToGrid;
        float padding;
        if (roundToGrid)
        {
            // The gap comes from the raw margins before they are snapped, so the rebuilt spacing
            // is the snapped margins plus the snapped gap; the gap may be negative.
            float gap = spacing - (top + bottom);
            gap = SnapToGrid(gap, this.GetMetrics().GetWidth());
            top = SnapToGrid(top, this.GetMetrics().GetWidth());
            bottom = SnapToGrid(bottom, this.GetMetrics().GetWidth());
            spacing = top + bottom + gap;
        }
        if (addPadding)
        {
            // One sixty-fourth of the width, rounded up: a width of 2048 gives 32.
            padding = (float)System.Math.Ceiling((double)(properties.GetWidth() / 64f));
            if (roundToGrid)
            {
                padding = SnapToGrid(padding, this.GetMetrics().GetWidth());
            }
            // A negative gap is clamped to zero here, so after padding the spacing is never less
            // than top plus bottom.
            float remainingGap = System.Math.Max(0f, spacing - (top + bottom));
            top += padding;
            bottom += padding;
            spacing = top + bottom + remainingGap;
        }
        // Base metrics use the padded margins before any extra spacing is added.
        this.SetBaseMetrics(top, bottom, scale);
        if (applyExtraSpacing && properties.GetCollapsed())
        {
            bool roundUp = !roundToGrid & addPadding;
            this.ApplyExtraSpacing(top, bottom, spacing, scale, roundUp);
        }
        else
        {
            this.SetLineMetrics(top, bottom, spacing, scale);
        }
    }

    public float SumNamedSizes(string text, float scale)
    {
        float total = 0f;
        codePoints.ejdz(text);
        foreach (int codePoint in codePoints)
        {
            total += ComputeIndexStart(codePoint, scale);
        }
        return total;
    }

    public float GetAscent() => ascent;

    public void SetAscent(float value) => ascent = value;

    public float GetDescent() => descent;

    public void SetDescent(float value) => descent = value;

    public float GetLineSpacing() => lineSpacing;

    public void SetLineSpacing(float value) => lineSpacing = value;

    public float GetBaseAscent() => baseAscent;

    public void SetBaseAscent(float value) => baseAscent = value;

    public float GetBaseDescent() => baseDescent;

    public void SetBaseDescent(float value) => baseDescent = value;

    private void ApplyExtraSpacing(float top, float bottom, float spacing, float scale, bool roundUp)
    {
        if (this.GetMetrics().GetTertiaryBorder().akrs())
        {
            // Adds 30% of the spacing, truncated: 2000 becomes 2600.
            float newSpacing = spacing + (int)(0.3f * spacing);
            int doubledBottom = (int)(bottom * 2f);
            // Descent is doubled only if the doubled value plus the ascent still fits within the
            // new spacing.
            if (doubledBottom + top <= newSpacing)
            {
                bottom = doubledBottom;
            }
            this.SetLineMetrics(top, bottom, newSpacing, scale);
        }
        else
        {
            double extra = 0.3 * (top + bottom);
            // roundUp is set when padding is added without grid rounding, and it rounds the 30%
            // extra up instead of truncating it.
            int extraSpace = roundUp ? (int)System.Math.Ceiling(extra) : (int)extra;
            float newSpacing = top + bottom + extraSpace;
            // The difference between the margins and the width is split; integer division
            // truncates toward zero, so an odd value such as -47 gives top -23 and bottom -24.
            int excess = (int)(top + bottom - this.GetMetrics().GetWidth());
            int topShare = excess / 2;
            int bottomShare = excess - topShare;
            float newTop = top + topShare;
            float newBottom = bottom + bottomShare;
            // Example: top 1600, bottom 400 and width 2048 give spacing 2600, excess -48, top 1576
            // and bottom 376, which doubles to 752 because 752 plus 1576 is at most 2600.
            int doubledBottom = (int)(newBottom * 2f);
            if (doubledBottom + newTop <= newSpacing)
            {
                newBottom = doubledBottom;
            }
            this.SetLineMetrics(newTop, newBottom, newSpacing, scale);
        }
    }

    private void SetLineMetrics(float top, float bottom, float spacing, float scale)
    {
        SetAscent(this.GetMetrics().ConvertUnits(top, scale));
        SetDescent(this.GetMetrics().ConvertUnits(bottom, scale));
        SetLineSpacing(this.GetMetrics().ConvertUnits(spacing, scale));
    }

    private void SetBaseMetrics(float top, float bottom, float scale)
    {
        SetBaseAscent(this.GetMetrics().ConvertUnits(top, scale));
        SetBaseDescent(this.GetMetrics().ConvertUnits(bottom, scale));
    }

    /// <summary>
    /// Rounds to a multiple of unit/1000 with halves away from zero: 10 with unit 2048 becomes
    /// 10.24.
    /// </summary>
    private static float SnapToGrid(float value, int unit) => (float)System.Math.Round((double)(value * 1000f / unit), System.MidpointRounding.AwayFromZero) * unit / 1000f;

    /// <summary>
    /// Scales the rounded thousandths of unit, then truncates to a multiple of 1/4096.
    /// </summary>
    protected static float SnapToGridScaled(float value, int unit, float scale) => (int)((float)System.Math.Round((double)(value * 1000f / unit), System.MidpointRounding.AwayFromZero) * scale / 1000f * 4096f) / 4096f;

    protected TextRunProperties GetMetrics() => properties;

    protected bool HasRoundedLayout() => roundedLayout;
}
