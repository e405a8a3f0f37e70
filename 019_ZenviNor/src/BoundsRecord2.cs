/// <summary>
/// Stores an integer left, top, right and bottom, plus a print command that the constructor places
/// in the inherited ceoo field. The conversion context goes to the base. The setters overwrite the
/// edges with no checks, so nothing keeps left ≤ right or top ≤ bottom.
/// </summary>
internal sealed class BoundsRecord2 : ElementHolder2
{
    private int left;

    private int top;

    private int right;

    private int bottom;

    public BoundsRecord2(ConvertContext context, PrintCommand command, int leftValue, int topValue, int rightValue, int bottomValue)
        : base(context)
    {
        ceoo = command;
        left = leftValue;
        top = topValue;
        right = rightValue;
        bottom = bottomValue;
    }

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
