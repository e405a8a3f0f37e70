/// <summary>
/// Mutable holder for four edge values, width, height, depth, and start and end bhc values, each
/// with a getter and a setter. Setters store values as given with no checks, and nothing is
/// derived, so Width and Height are not kept in line with Left, Right, Top and Bottom. The integers
/// start at zero, and Start and End hold their default until set.
/// </summary>
internal sealed class LayoutParameters
{
    private int left;
    private int top;
    private int right;
    private int bottom;
    private int width;
    private int height;
    private int depth;
    private bhc start;
    private bhc end;

    public LayoutParameters()
    {

    }

    public int Left()
    {
        return this.left;
    }

    public void SetLeft(int value)
    {
        this.left = value;
    }

    public int Top()
    {
        return this.top;
    }

    public void SetTop(int value)
    {
        this.top = value;
    }

    public int Right()
    {
        return this.right;
    }

    public void SetRight(int value)
    {
        this.right = value;
    }

    public int Bottom()
    {
        return this.bottom;
    }

    public void SetBottom(int value)
    {
        this.bottom = value;
    }

    public int Width()
    {
        return this.width;
    }

    public void SetWidth(int value)
    {
        this.width = value;
    }

    public int Height()
    {
        return this.height;
    }

    public void SetHeight(int value)
    {
        this.height = value;
    }

    public int Depth()
    {
        return this.depth;
    }

    public void SetDepth(int value)
    {
        this.depth = value;
    }

    public bhc Start()
    {
        return this.start;
    }

    public void SetStart(bhc value)
    {
        this.start = value;
    }

    public bhc End()
    {
        return this.end;
    }

    public void SetEnd(bhc value)
    {
        this.end = value;
    }
}
