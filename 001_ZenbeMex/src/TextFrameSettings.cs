/// <summary>
/// Holds a count, a width, a height and CertNode options with plain accessors. The constructor
/// supplies a new CertNode, so options start non-null and only SetOptions can change that.
/// </summary>
internal sealed class TextFrameSettings
{
    private int count;

    private float width;

    private float height;

    private CertNode options;

    internal TextFrameSettings()
    {
        SetOptions(new CertNode());
    }

    internal int GetCount()
    {
        return count;
    }

    internal void SetCount(int d)
    {
        count = d;
    }

    internal float GetWidth()
    {
        return width;
    }

    internal void SetWidth(float d)
    {
        width = d;
    }

    internal float GetHeight()
    {
        return height;
    }

    internal void SetHeight(float d)
    {
        height = d;
    }

    internal CertNode GetOptions()
    {
        return options;
    }

    internal void SetOptions(CertNode d)
    {
        options = d;
    }
}
