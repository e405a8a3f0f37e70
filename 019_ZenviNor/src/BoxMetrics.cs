/// <summary>
/// Holds an opacity byte and an integer width and height behind plain getter/setter pairs, with no
/// validation, limits or derived values.
/// </summary>
internal sealed class BoxMetrics
{
    private byte opacity;

    private int width;

    private int height;

    public byte GetOpacity()
    {
        return opacity;
    }

    public void SetOpacity(byte a)
    {
        opacity = a;
    }

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int a)
    {
        width = a;
    }

    public int GetHeight()
    {
        return height;
    }

    public void SetHeight(int a)
    {
        height = a;
    }
}
