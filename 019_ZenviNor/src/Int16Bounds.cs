/// <summary>
/// Represents a rectangular area from (left, top) to (right, bottom).
/// </summary>
internal sealed class Int16Bounds : ShallowCloneable
{
    private short _left;
    private short _top;
    private short _right;
    private short _bottom;

    public short GetLeft()
    {
        return _left;
    }

    public void SetLeft(short value)
    {
        _left = value;
    }

    public short GetTop()
    {
        return _top;
    }

    public void SetTop(short value)
    {
        _top = value;
    }

    public short GetRight()
    {
        return _right;
    }

    public void SetRight(short value)
    {
        _right = value;
    }

    public short GetBottom()
    {
        return _bottom;
    }

    public void SetBottom(short value)
    {
        _bottom = value;
    }

    /// <summary>
    /// Passes left, top, right minus left and bottom minus top. For left 10, top 20, right 50 and
    /// bottom 80 the arguments are 10, 20, 40 and 60. The subtraction happens in int, so it does
    /// not wrap at the short range, and reversed edges give a negative size.
    /// </summary>
    internal IntRectangle ToRectangle()
    {
        return new IntRectangle(GetLeft(), GetTop(), GetRight() - GetLeft(), GetBottom() - GetTop());
    }
}
