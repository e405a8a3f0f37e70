/// <summary>
/// Mutable holder for a text, an index, a size and an enabled flag, each behind a same-named getter
/// and setter. Fields start as null, 0 and false, and no setter checks its value.
/// </summary>
internal sealed class ImageOptions2
{
    private string text;
    private int index;
    private int size;
    private bool enabled;

    public ImageOptions2()
    {
    }

    public string Text()
    {
        return text;
    }

    public void Text(string value)
    {
        text = value;
    }

    public int Index()
    {
        return index;
    }

    public void Index(int value)
    {
        index = value;
    }

    public int Size()
    {
        return size;
    }

    public void Size(int value)
    {
        size = value;
    }

    public bool Enabled()
    {
        return enabled;
    }

    public void Enabled(bool value)
    {
        enabled = value;
    }
}
