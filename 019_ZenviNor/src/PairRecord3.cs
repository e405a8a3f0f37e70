/// <summary>
/// Shape record holding two 16-bit values, width and height, with plain getters and setters and no
/// range checks.
/// </summary>
internal sealed class PairRecord3 : ShapeRecord5
{
    private short width;
    private short height;

    internal short GetWidth()
    {
        return width;
    }

    internal void SetWidth(short a) 
    {
        width = a;
    }

    internal short GetHeight()
    {
        return height;
    }

    internal void SetHeight(short a) 
    {
        height = a;
    }
}
