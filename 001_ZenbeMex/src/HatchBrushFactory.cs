/// <summary>
/// Produces a hatch brush from a fixed pattern and foreground colour. The background is the
/// context's effective position when its flow mode is dgb.azgq, and ColorValue.azgt otherwise. The
/// pattern is cast by its number to System.Drawing's HatchStyle, so WrapKind values must match
/// HatchStyle's numbering.
/// </summary>
internal sealed class HatchBrushFactory : ValueNodeBase
{
    private readonly WrapKind hatchStyle;
    private readonly ColorValue foreColor;

    /// <param name="hatchStyle">Presetns hatch pattern style.</param>
    /// <param name="foreColor">Presents hatch foreground color.</param>
    public HatchBrushFactory(
        WrapKind hatchStyle,
        ColorValue foreColor)
    {
        this.hatchStyle = hatchStyle;
        this.foreColor = foreColor;
    }

    public override AnchorResult Evaluate(
        TextLayoutContext context)
    {
        ColorValue backColor = context.GetFlowMode() == dgb.azgq
            ? context.GetEffectivePosition()
            : ColorValue.azgt;

        HatchBrush brush = new HatchBrush(
            (System.Drawing.Drawing2D.HatchStyle)hatchStyle,
            foreColor,
            backColor);

        return brush;
    }
}
