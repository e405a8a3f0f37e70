/// <summary>
/// Holds four integer margins, top, right, bottom and left, each read by a parameterless method and
/// written by a same-named overload that takes the new value; all four start at zero.
/// </summary>
internal sealed class Margins2
{
    private int top;
    private int right;
    private int bottom;
    private int left;

    public int Top()
    {
        return top;
    }

    public void Top(int value)
    {
        top = value;
    }

    public int Right()
    {
        return right;
    }

    public void Right(int value)
    {
        right = value;
    }

    public int Bottom()
    {
        return bottom;
    }

    public void Bottom(int value)
    {
        bottom = value;
    }

    public int Left()
    {
        return left;
    }

    public void Left(int value)
    {
        left = value;
    }
}
