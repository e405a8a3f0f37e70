/// <summary>
/// Holds a start anchor, an end anchor and an offset that starts at (0, 0).
/// </summary>
internal sealed class BorderSettings2
{
    internal Anchor2 start;

    internal Anchor2 end;

    internal Point2 offset = new Point2(0L, 0L);
}
