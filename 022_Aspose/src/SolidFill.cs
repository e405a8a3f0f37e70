internal sealed partial class SolidFill : BrushBase
{
    private ArgbColor color;

    public SolidFill(ArgbColor color)
        : base(BrushKind.Solid)
    {
        // The colour is applied through mzs rather than assigned directly to the field.
        mzs(color);
    }
}
