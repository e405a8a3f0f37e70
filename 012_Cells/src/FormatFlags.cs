/// <summary>
/// Holds text-style flags and an enabled flag for a chart item, each exposed through a get/set
/// pair. Visible, italic, underlined, strikeout and enabled start true, while bold starts false.
/// ResetFlags clears italic, underlined, strikeout and bold but leaves visible and enabled as they
/// were. CopyFrom takes every flag from another instance, but not its chart reference.
/// </summary>
internal sealed class FormatFlags
{
    private ChartItem chart;
    private bool bold;
    internal bool enabled = true;
    private bool visible = true;
    private bool italic = true;
    private bool underlined = true;
    private bool strikeout = true;

    /// <summary>
    /// Only code inside this class can build an instance without a chart item.
    /// </summary>
    private FormatFlags()
    {
    }

    internal FormatFlags(ChartItem chart)
    {
        this.chart = chart;
    }

    public bool GetVisible()
    {
        return visible;
    }

    public void SetVisible(bool value)
    {
        visible = value;
    }

    public bool GetItalic()
    {
        return italic;
    }

    public void SetItalic(bool value)
    {
        italic = value;
    }

    public bool GetUnderlined()
    {
        return underlined;
    }

    public void SetUnderlined(bool value)
    {
        underlined = value;
    }

    public bool GetStrikeout()
    {
        return strikeout;
    }

    public void SetStrikeout(bool value)
    {
        strikeout = value;
    }

    public bool GetBold()
    {
        return bold;
    }

    public void SetBold(bool value)
    {
        bold = value;
    }

    internal void CopyFrom(FormatFlags other)
    {
        // enabled is copied as a field because it has no accessor pair.
        enabled = other.enabled;
        SetVisible(other.GetVisible());
        SetItalic(other.GetItalic());
        SetUnderlined(other.GetUnderlined());
        SetStrikeout(other.GetStrikeout());
        SetBold(other.GetBold());
    }

    internal void ResetFlags()
    {
        SetItalic(false);
        SetUnderlined(false);
        SetStrikeout(false);
        SetBold(false);
    }
}
