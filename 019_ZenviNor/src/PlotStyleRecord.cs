/// <summary>
/// Raster item that carries a plot style together with its width and height.
/// </summary>
internal sealed class PlotStyleRecord : RasterItem
{
    #region Members

    /// <summary>
    /// Style is set to its default by every constructor, while Width and Height stay 0 until set.
    /// </summary>
    protected internal BlockMode Style;
    protected internal float Width;
    protected internal float Height;

    #endregion

    #region Constructors

    /// <summary>
    /// Each constructor passes its arguments to RasterItem and then sets Style to its default
    /// value.
    /// </summary>
    public PlotStyleRecord()
    {
        this.Style = default(BlockMode);
    }

    public PlotStyleRecord(int startX) : base(startX)
    {
        this.Style = default(BlockMode);
    }

    public PlotStyleRecord(int startX, int startY, int descriptorId) : base(startX, startY, descriptorId)
    {
        this.Style = default(BlockMode);
    }

    public PlotStyleRecord(int startX, int startY, int descriptorId, byte[] identificationsSequence) : base(startX, startY, descriptorId, identificationsSequence)
    {
        this.Style = default(BlockMode);
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Creates the color that fills with this style
    /// </summary>
    /// <returns></returns>
    public override Color5 CreateColor()
    {
        // Builds a new color on each call, marked DoubleResolution, whose fill copies start
        // position, descriptor, offset, rotation and enabled flag from the base item and adds this
        // record's style, width and height.
        Color5 color = new Color5();
        color.SetKind(ColorModel3.DoubleResolution);
        DoubleResFill fill = new DoubleResFill(this.StartX, this.StartY, this.DescriptorId);
        fill.SetOffsetX(this.Offset.GetX());
        fill.SetOffsetY(this.Offset.GetY());
        fill.SetRotation(this.Rotation);
        fill.SetIsEnabled(this.IsEnabled);
        color.SetFillPattern(fill);
        fill.SetStyle(this.Style);
        fill.SetWidth(this.Width);
        fill.SetHeight(this.Height);
        return color;
    }

    #endregion

    #region Properties

    public BlockMode GetStyle()
    {
        return this.Style;
    }

    public void SetStyle(BlockMode value)
    {
        this.Style = value;
    }

    public float GetWidth()
    {
        return this.Width;
    }

    public void SetWidth(float value)
    {
        this.Width = value;
    }

    public float GetHeight()
    {
        return this.Height;
    }

    public void SetHeight(float value)
    {
        this.Height = value;
    }

    #endregion
}
