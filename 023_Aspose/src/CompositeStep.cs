/// <summary>
/// Runs each CopyStepBase in array order with the same area, pixels and points, so each step
/// receives pixels as the previous step left it.
/// </summary>
internal sealed class CompositeStep : CopyStepBase
{
    private readonly CopyStepBase[] steps;

    public CompositeStep(CopyStepBase[] steps)
    {
        this.steps = steps;
    }

    public void Apply(IntRect area, int[] pixels, PackedPoint first, PackedPoint second)
    {
        foreach (var item in this.steps)
        {
            item.Apply(area, pixels, first, second);
        }
    }
}
