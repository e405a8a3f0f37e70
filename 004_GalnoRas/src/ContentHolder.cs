/// <summary>
/// Pairs a replaceable content node with a name fixed at construction; only the content can be read
/// or changed afterward.
/// </summary>
internal sealed class ContentHolder
{
    private ContentNode _content;
    private string _name;

    internal ContentHolder(ContentNode content, string name)
    {
        _content = content;
        _name = name;
    }

    internal ContentNode GetContent()
    {
        return _content;
    }

    internal void SetContent(ContentNode content)
    {
        _content = content;
    }
}
