/// <summary>
/// Holds a width and height fixed at construction: the constructor routes both through private
/// setters, and no other member changes them afterwards.
/// </summary>
internal sealed class CadHandle
{
    private int width;
    private int height;
    internal CadHandle(int width, int height)
    {
        SetWidth(width);
        SetHeight(height);
    }
    internal int Width()
    {
        return width;
    }
    private void SetWidth(int value)
    {
        width = value;
    }
    internal int Height()
    {
        return height;
    }
    private void SetHeight(int value)
    {
        height = value;
    }
}
