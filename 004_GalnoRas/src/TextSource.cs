/// <summary>
/// A comparison target that carries only a caption, fixed at construction, and always reports a
/// null Self.
/// </summary>
internal sealed class TextSource : IComparisonTarget
{
    private string caption;

    public TextSource(string caption)
    {
        this.caption = caption;
    }

    public QueryNode Self
    {
        get { return null; }
    }

    public string Caption
    {
        get { return caption; }
    }
}
