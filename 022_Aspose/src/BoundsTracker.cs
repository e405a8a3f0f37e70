// ReSharper disable once CheckNamespace
internal sealed class BoundsTracker : IBoundsProvider
{
    private dta source;
    /// <summary>
    /// The minimum fields start at float.MaxValue and the maximum fields at its negative, so every
    /// real coordinate is below the minimum and above the maximum.
    /// </summary>
    private float minX = 3.4028235E+38f;
    private float minY = 3.4028235E+38f;
    private float maxX = -3.4028235E+38f;
    private float maxY = -3.4028235E+38f;

    internal BoundsTracker(dta a)
    {
        this.source = a;
    }
}
