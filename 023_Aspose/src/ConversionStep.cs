/// <summary>
/// Runs the base processing step only after resetting the scan context of d and replacing its
/// surface with null.
/// </summary>
internal sealed class ConversionStep : ProcessingStepBase
{
    public ConversionStep(PixelEditor source, int desiredQuality, int subsampling) : base(source, desiredQuality, subsampling, source.nbb())
    {
    }

    protected override void ApplyStep()
    {
        ScanFactory.ResetContext(d);
        d.ReplaceSurface(null, default(GridPoint?));
        base.ApplyStep();
    }
}
