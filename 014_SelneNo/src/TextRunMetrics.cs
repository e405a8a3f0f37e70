/// <summary>
/// Stores layout results for one run of text and derives widths and a height from them. The text,
/// indexes, bounds, size, extra width, vertical offset, baseline and margin are all set once by the
/// constructor. Afterwards only the vertical offset and the location can change. The constructor
/// does not set the location, so it starts at its default.
/// </summary>
[Label]
internal sealed class TextRunMetrics
{
    private int[] indexes;
    private SelneNo.Rectangle bounds;
    private string text;
    private double extraWidth;
    private double offsetY;
    private SelneNo.SizeF size;
    private double baseline;
    private SelneNo.Point location;
    private double margin;
    public TextRunMetrics(string runText, int[] runIndexes, SelneNo.Rectangle runBounds, double runExtraWidth, double runOffsetY, double runBaseline, SelneNo.SizeF runSize, double runMargin)
    {
        SetText(runText);
        SetIndexes(runIndexes);
        SetBounds(runBounds);
        SetExtraWidth(runExtraWidth);
        SetOffsetY(runOffsetY);
        SetSize(runSize);
        SetBaseline(runBaseline);
        SetMargin(runMargin);
    }

    public int[] GetIndexes()
    {
        return indexes;
    }

    private void SetIndexes(int[] value)
    {
        indexes = value;
    }

    public SelneNo.Rectangle GetBounds()
    {
        return bounds;
    }

    private void SetBounds(SelneNo.Rectangle value)
    {
        bounds = value;
    }

    public string GetText()
    {
        return text;
    }

    private void SetText(string value)
    {
        text = value;
    }

    /// <summary>
    /// Takes the larger of the measured width and the bounds width, adds the extra width only when
    /// it is positive, and rounds. Size width 10.4, bounds width 9 and extra 2 give 12. Math.Round
    /// rounds halves to even, so 12.5 becomes 12.
    /// </summary>
    public int GetRoundedWidth()
    {
        return (int)System.Math.Round(System.Math.Max(GetSize().Width, (float)GetBounds().Width) + ((GetExtraWidth() > 0.0) ? GetExtraWidth() : 0.0));
    }

    /// <summary>
    /// Unlike GetRoundedWidth, this ignores the bounds and is not rounded.
    /// </summary>
    public double GetWidth()
    {
        return GetSize().Width + ((GetExtraWidth() > 0.0) ? GetExtraWidth() : 0.0);
    }

    public double GetExtraWidth()
    {
        return extraWidth;
    }

    private void SetExtraWidth(double value)
    {
        extraWidth = value;
    }

    public double GetOffsetY()
    {
        return offsetY;
    }

    public void SetOffsetY(double value)
    {
        offsetY = value;
    }

    /// <summary>
    /// Scales the measured height by 0.75 and adds the baseline, so height 20 and baseline 3 give
    /// 18.
    /// </summary>
    public double GetHeight()
    {
        return GetSize().Height * 0.75 + GetBaseline();
    }

    public SelneNo.SizeF GetSize()
    {
        return size;
    }

    private void SetSize(SelneNo.SizeF value)
    {
        size = value;
    }

    public double GetBaseline()
    {
        return baseline;
    }

    private void SetBaseline(double value)
    {
        baseline = value;
    }

    public SelneNo.Point GetLocation()
    {
        return location;
    }

    public void SetLocation(SelneNo.Point value)
    {
        location = value;
    }

    public double GetMargin()
    {
        return margin;
    }

    private void SetMargin(double value)
    {
        margin = value;
    }
}
