/// <summary>
/// A plain value with two Vector33 values and a ColorRgba between them, assigned in argument order.
/// </summary>
internal struct TripleEntry
{
    public Vector33 First;
    public ColorRgba Color;
    public Vector33 Second;

    public TripleEntry(Vector33 x, ColorRgba a, Vector33 y)
    {
        this.First = x;
        this.Color = a;
        this.Second = y;
    }
}
