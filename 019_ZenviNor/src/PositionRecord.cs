/// <summary>
/// Adds two 16-bit values, x and y, to a shape record, with plain getters and setters.
/// </summary>
internal sealed class PositionRecord : ShapeRecord5
{
    private short x;

    private short y;
    internal short GetX()
    {
        return x;
    }
    internal void SetX(short value)
    {
        x = value;
    }
    internal short GetY()
    {
        return y;
    }
    internal void SetY(short value)
    {
        y = value;
    }
}
