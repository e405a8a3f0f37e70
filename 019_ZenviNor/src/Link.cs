/// <summary>
/// Pairs an input source with a target image format id, both fixed at construction, plus an untyped
/// tag that starts null and can be replaced at any time through SetTag.
/// </summary>
internal sealed class Link
{
    private readonly InputSource source;

    private readonly ImageFormatId target;

    private object tag;

    public InputSource GetSource()
    {
        return source;
    }

    public ImageFormatId GetTarget()
    {
        return target;
    }

    public object GetTag()
    {
        return tag;
    }

    public void SetTag(object value)
    {
        tag = value;
    }

    public Link(InputSource source, ImageFormatId target)
    {
        this.source = source;
        this.target = target;
    }
}
