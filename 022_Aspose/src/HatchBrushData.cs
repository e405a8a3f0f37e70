using System.Drawing.Drawing2D;

/// <summary>
/// Hatch brush data
/// </summary>
internal sealed class HatchBrushData : BrushBase
{
    /// <summary>
    /// Never null after construction, because the setter rejects null.
    /// </summary>
    private RgbColor backColor;

    private RgbColor foreColor;

    private HatchStyle hatchStyle;

    /// <summary>
    /// Initializes a new instance of the <see cref="HatchBrushData" /> class.
    /// </summary>
    /// <param name="hatchStyle">The hatch style.</param>
    /// <param name="foreColor">Color of the fore.</param>
    /// <param name="backColor">Color of the back.</param>
    public HatchBrushData(HatchStyle hatchStyle, RgbColor foreColor, RgbColor backColor) : base(BrushKind.Hatch)
    {
        // The constructor goes through the setters, so null colors throw here as well.
        this.SetStyle(hatchStyle);
        this.SetForegroundBrush(foreColor);
        this.SetBackgroundBrush(backColor);
    }

    /// <summary>
    /// Gets the style of the hatch.
    /// </summary>
    /// <returns>The style of the hatch.</returns>
    public HatchStyle Style()
    {
        return this.hatchStyle;
    }

    /// <summary>
    /// Sets the style of the hatch.
    /// </summary>
    /// <param name="value">The style of the hatch.</param>
    public void SetStyle(HatchStyle value)
    {
        this.hatchStyle = value;
    }

    /// <summary>
    /// Gets the fore color.
    /// </summary>
    /// <returns>The color of the fore.</returns>
    public RgbColor ForegroundBrush()
    {
        return this.foreColor;
    }

    /// <summary>
    /// Sets the fore color.
    /// </summary>
    /// <param name="value">The color of the fore.</param>
    public void SetForegroundBrush(RgbColor value)
    {
        // Null is rejected and the stored color is left unchanged.
        if (value == null)
        {
            throw new System.ArgumentNullException("ForeColor");
        }

        this.foreColor = value;
    }

    /// <summary>
    /// Gets the back color.
    /// </summary>
    /// <returns>The color of the back.</returns>
    public RgbColor BackgroundBrush()
    {
        return this.backColor;
    }

    /// <summary>
    /// Sets the back color.
    /// </summary>
    /// <param name="value">The color of the back.</param>
    public void SetBackgroundBrush(RgbColor value)
    {
        // Null is rejected and the stored color is left unchanged.
        if (value == null)
        {
            throw new System.ArgumentNullException("BackColor");
        }

        this.backColor = value;
    }
}
