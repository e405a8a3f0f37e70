/*
 * Holds a rectangle and an array of long run lengths as given at construction and returns them
 * unchanged through two getters.
 */
using SelneNo;

internal sealed class ClipRegionData
{
    private readonly Rectangle bounds;
    private readonly long[] runLengths;

    public ClipRegionData(Rectangle bounds, long[] runLengths)
    {
        this.bounds = bounds;
        this.runLengths = runLengths;
    }

    public Rectangle GetBounds()
    {
        return this.bounds;
    }

    public long[] GetRunLengths()
    {
        return this.runLengths;
    }
}
