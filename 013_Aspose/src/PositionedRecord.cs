/// <summary>
/// State record created from a parent StateBase that holds a 16-bit x, y, width and height behind
/// plain getters and setters with no validation. Each value is therefore limited to the short range
/// of -32768 to 32767.
/// </summary>
internal sealed class PositionedRecord : StateBase
{
    internal PositionedRecord(StateBase d)
        : base(d)
    {
    }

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

    internal short GetWidth()
    {
        return width;
    }

    internal void SetWidth(short value)
    {
        width = value;
    }

    internal short GetHeight()
    {
        return height;
    }

    internal void SetHeight(short value)
    {
        height = value;
    }

    private short x;
    private short y;
    private short width;
    private short height;
}
