/// <summary>
/// Holds a width and a height. The constructor sets them through private setters and only getters
/// are exposed, so the values never change afterwards.
/// </summary>
internal sealed class Dimensions6
{
    private double width;
    
    private double height;

    internal Dimensions6(double width, double height)
    {
        SetHeight(height);
        SetWidth(width);
    }

    internal double Width()
    {
        return width;
    }
    
    private void SetWidth(double value)
    {
        width = value;
    }
    
    internal double Height()
    {
        return height;
    }
    
    private void SetHeight(double value)
    {
        height = value;
    }
}
