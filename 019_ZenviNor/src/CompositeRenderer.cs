/// <summary>
/// Passes each fill request on to every filler in array order, and all of them work on the same
/// pixel array.
/// </summary>
internal sealed class CompositeRenderer : IRegionFiller {
    private readonly IRegionFiller[] fillers;

    public CompositeRenderer(IRegionFiller[] fillers) {
        this.fillers = fillers;
    }

    public void FillRegion(ZenviNor.Rectangle bounds, int[] pixels, ZenviNor.Point start, ZenviNor.Point end) {
        foreach (IRegionFiller filler in fillers) {
            filler.FillRegion(bounds, pixels, start, end);
        }
    }
};
