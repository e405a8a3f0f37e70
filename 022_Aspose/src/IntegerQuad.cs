/// <summary>
/// Stores four integers on top of ShapeValueBase, all set once by the internal constructor.
/// </summary>
internal sealed class IntegerQuad : ShapeValueBase
{
    private int first;
    private int second;
    private int third;
    private int fourth;

    internal IntegerQuad(int first, int second, int third, int fourth)
    {
        this.first = first;
        this.second = second;
        this.third = third;
        this.fourth = fourth;
    }
}
