/// <summary>
/// Tests drawing entities against a depth limit. FilterContext stores an owner, an include-all flag
/// and a limit, and its Test hands off to IsWithinDepth. That check accepts everything when
/// includeAll or the override flag is set, and otherwise requires depth below the limit: with the
/// default of 100, depth 99 passes and 100 fails. ResetDepthOverride clears the override and
/// returns true.
/// </summary>
internal sealed class DrawingEntityFilter
{
    private readonly ZenviNor.Image image;
    private bool ignoreDepthLimit;

    internal DrawingEntityFilter(ZenviNor.Image image)
    {
        this.image = image;
    }

    private bool IsWithinDepth(ZenviNor.IDrawingEntity entity, int depth, bool includeAll, int depthLimit)
    {
        if (includeAll || ignoreDepthLimit)
        {
            return true;
        }
        return depth < depthLimit;
    }

    private bool ResetDepthOverride()
    {
        ignoreDepthLimit = false;
        return true;
    }

    private int GetDefaultDepthLimit()
    {
        return 100;
    }

    private sealed class FilterContext
    {
        public DrawingEntityFilter owner;
        public bool includeAll;
        public int depthLimit;

        internal bool Test(ZenviNor.IDrawingEntity entity, int depth)
        {
            return owner.IsWithinDepth(entity, depth, includeAll, depthLimit);
        }
    }
}
