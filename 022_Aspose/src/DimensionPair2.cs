/// <summary>
/// Holds a width and height pair that cannot change after construction, because the setters are
/// private and only the constructor calls them.
/// </summary>
internal sealed class DimensionPair2 : ProfileBase
{
    private int width;
    private int height;

    public DimensionPair2(int a, int b)
    {
        this.SetWidth(a);
        this.SetHeight(b);
    }

    public int GetWidth()
    {
        return this.width;
    }

    private void SetWidth(int a)
    {
        this.width = a;
    }

    public int GetHeight()
    {
        return this.height;
    }

    private void SetHeight(int a)
    {
        this.height = a;
    }
}
