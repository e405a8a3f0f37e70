/// <summary>
/// Four integer margins, left, top, right and bottom, with plain get and set pairs. All start at
/// zero, and no unit, range or sign check is applied.
/// </summary>
[Label]
internal sealed class PageMargins
{
    private int left;
    private int top;
    private int right;
    private int bottom;

    public int GetLeft()
    {
        return left;
    }

    public void SetLeft(int value)
    {
        left = value;
    }

    public int GetTop()
    {
        return top;
    }

    public void SetTop(int value)
    {
        top = value;
    }

    public int GetRight()
    {
        return right;
    }

    public void SetRight(int value)
    {
        right = value;
    }

    public int GetBottom()
    {
        return bottom;
    }

    public void SetBottom(int value)
    {
        bottom = value;
    }
}
