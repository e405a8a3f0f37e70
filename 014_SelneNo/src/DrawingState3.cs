/// <summary>
/// Mutable holder for a TransformType2 pen and four integer edges named left, top, right and
/// bottom. A new instance has a null pen and all edges at zero, and no setter checks that left
/// stays below right or top below bottom.
/// </summary>
internal sealed class DrawingState3
{
    private TransformType2 pen;
    private int left;
    private int top;
    private int right;
    private int bottom;

    public DrawingState3()
    {
    }
  
    public TransformType2 GetPen()
    {
        return pen;
    }

    public void SetPen(TransformType2 value)
    {
        pen = value;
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
