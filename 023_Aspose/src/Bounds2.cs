/// <summary>
/// Holds six independent double values (left, top, right, bottom, scale and offset) on top of what
/// ColorParams supplies, each read and written through its own getter and setter pair. No setter
/// checks or relates the values to each other, and every field starts at zero after the empty
/// constructor runs.
/// </summary>
internal sealed class Bounds2 : ColorParams
{
    private double left;

    private double top;

    private double right;

    private double bottom;

    private double scale;

    private double offset;

    public Bounds2()
    {
    }

    public double GetLeft()
    {
        return left;
    }

    public void SetLeft(double value)
    {
        left = value;
    }

    public double GetTop()
    {
        return top;
    }

    public void SetTop(double value)
    {
        top = value;
    }

    public double GetRight()
    {
        return right;
    }

    public void SetRight(double value)
    {
        right = value;
    }

    public double GetBottom()
    {
        return bottom;
    }

    public void SetBottom(double value)
    {
        bottom = value;
    }

    public double GetScale()
    {
        return scale;
    }

    public void SetScale(double value)
    {
        scale = value;
    }

    public double GetOffset()
    {
        return offset;
    }

    public void SetOffset(double value)
    {
        offset = value;
    }
}
