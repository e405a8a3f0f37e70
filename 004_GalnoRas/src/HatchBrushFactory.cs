/// <summary>
/// Builds a hatch brush from a stored style and foreground color when a drawing context asks for
/// output.
/// </summary>
internal sealed class HatchBrushFactory : PriorityItemBase
{
    private readonly HatchStyleValue hatchStyle;

    private readonly ArgbColor3 foreColor;

    public HatchBrushFactory(HatchStyleValue hatchStyle, ArgbColor3 foreColor)
    {
        this.hatchStyle = hatchStyle;
        this.foreColor = foreColor;
    }

    public override Brush2 BuildOutput(DrawingContext2 context)
    {
        // The background comes from the context's active brush only when its scale mode is 2;
        // otherwise ArgbColor3.Empty is used.
        ArgbColor3 backColor = context.GetScaleMode() == (SamplingMode)2 ? context.GetActiveBrush() : ArgbColor3.Empty;
        // The style is cast directly to HatchStyle, so its numeric values must match.
        return new HatchBrushSettings((System.Drawing.Drawing2D.HatchStyle)this.hatchStyle, this.foreColor, backColor);
    }
}
