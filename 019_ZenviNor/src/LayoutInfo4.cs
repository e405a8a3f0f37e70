/*
 * Holds a BlockKind2 root and four integer edges (left, top, right and bottom) as independent
 * fields. Each setter stores its value as given: nothing keeps left at most right or top at most
 * bottom, and the root starts null.
 */
using ZenviNor;

internal sealed class LayoutInfo4
{
    private BlockKind2 root;
    public BlockKind2 GetRoot()
    {
        return root;
    }
    public void SetRoot(BlockKind2 value)
    {
        root = value;
    }

    private int left;
    public int GetLeft()
    {
        return left;
    }
    public void SetLeft(int value)
    {
        left = value;
    }

    private int top;
    public int GetTop()
    {
        return top;
    }
    public void SetTop(int value)
    {
        top = value;
    }

    private int right;
    public int GetRight()
    {
        return right;
    }
    public void SetRight(int value)
    {
        right = value;
    }

    private int bottom;
    public int GetBottom()
    {
        return bottom;
    }
    public void SetBottom(int value)
    {
        bottom = value;
    }
}
