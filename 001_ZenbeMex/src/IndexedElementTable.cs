/// <summary>
/// Holds a fixed width and height alongside a list of color values. GetElementOrDefault turns a
/// null entry at an index into ColorValue.Empty. Width and height are only stored and returned.
/// </summary>
internal sealed class IndexedElementTable
{
    readonly int width;
    readonly int height;
    private readonly NodeList2<ColorValue> elements = new NodeList2<ColorValue>();

    public IndexedElementTable(int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    internal ColorValue GetElementOrDefault(int index)
    {
        return GetElements()[index] == null ? ColorValue.Empty : GetElements()[index];
    }


    internal int GetWidth()
    {
        return width;
    }


    internal int GetHeight()
    {
        return height;
    }


    internal NodeList2<ColorValue> GetElements()
    {
        return elements;
    }
}
