/// <summary>
/// Holds two border lines, primary and secondary, each a CellColor plus a cev line style, and turns
/// their colors into System.Drawing.Color through the workbook taken from the format data. Both
/// lines start as cev.Thin; the primary line starts at RGB value 0 and the secondary line at a
/// different fixed RGB value. The color setters write a new ARGB value into the CellColor already
/// stored, while the line setters replace the stored CellColor.
/// </summary>
internal sealed class BorderStyle3
{
    private CellColor primaryLine;

    private cev primaryStyle;

    private CellColor secondaryLine;

    private cev secondaryStyle;

    /// <summary>
    /// GetPrimaryColor and GetSecondaryColor need this workbook, because they resolve each stored
    /// CellColor against it.
    /// </summary>
    [Tracked]
    private Workbook workbook;

    internal BorderStyle3(CellFormatData formatData)
    {
        this.workbook = formatData.bfwl.arps.bkfg.oph();
        CellColor primary = new CellColor(false);
        primary.anii(ColorModel.Rgb, 0);
        this.primaryLine = primary;
        this.primaryStyle = cev.Thin;
        CellColor secondary = new CellColor(false);
        secondary.anii(ColorModel.Rgb, 16711680);
        this.secondaryLine = secondary;
        this.secondaryStyle = cev.Thin;
    }

    /// <summary>
    /// Copies every field, the workbook included, so colors in the target then resolve against the
    /// source's workbook.
    /// </summary>
    internal void CopyFrom(BorderStyle3 source)
    {
        this.workbook = source.workbook;
        this.primaryLine = source.primaryLine;
        this.primaryStyle = source.primaryStyle;
        this.secondaryLine = source.secondaryLine;
        this.secondaryStyle = source.secondaryStyle;
    }

    internal CellColor GetPrimaryLine()
    {
        return this.primaryLine;
    }

    internal void SetPrimaryLine(CellColor line)
    {
        this.primaryLine = line;
    }

    public System.Drawing.Color GetPrimaryColor()
    {
        return this.primaryLine.anii(this.workbook);
    }

    public void SetPrimaryColor(System.Drawing.Color color)
    {
        // Stores color.ToArgb() under ColorModel.Rgb, so the alpha byte goes into the stored
        // integer as well.
        this.primaryLine.anii(ColorModel.Rgb, color.ToArgb());
    }

    public cev GetPrimaryStyle()
    {
        return this.primaryStyle;
    }

    public void SetPrimaryStyle(cev style)
    {
        this.primaryStyle = style;
    }

    internal CellColor GetSecondaryLine()
    {
        return this.secondaryLine;
    }

    internal void SetSecondaryLine(CellColor line)
    {
        this.secondaryLine = line;
    }

    public System.Drawing.Color GetSecondaryColor()
    {
        return this.secondaryLine.anii(this.workbook);
    }

    public void SetSecondaryColor(System.Drawing.Color color)
    {
        this.secondaryLine.anii(ColorModel.Rgb, color.ToArgb());
    }

    public cev GetSecondaryStyle()
    {
        return this.secondaryStyle;
    }

    public void SetSecondaryStyle(cev style)
    {
        this.secondaryStyle = style;
    }
}
