/// <summary>
/// Mutable holder for two LayoutNode references and an origin point that starts at (0, 0).
/// </summary>
internal sealed class LcsState
{
    internal LayoutNode left;

    internal LayoutNode right;
    internal LongPoint origin = new LongPoint(0L, 0L);

    public LcsState()
    {
    }
}
