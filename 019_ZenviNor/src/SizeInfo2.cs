/// <summary>
/// Holds an integer width and height as plain get/set pairs; values are stored without range
/// checks.
/// </summary>
internal sealed class SizeInfo2
{
    private int width;
    private int height;

    public int GetWidth()
    {
        return this.width;
    }

    public void SetWidth(int value)
    {
        this.width = value;
    }

    public int GetHeight()
    {
        return this.height;
    }

    public void SetHeight(int value)
    {
        this.height = value;
    }
}
