/// <summary>
/// Holds one ContentBlock, starting with a fresh one so GetContent is non-null until SetContent
/// replaces it.
/// </summary>
internal sealed class ContentHolder
{
    private ContentBlock content;
    public ContentHolder()
    {
        SetContent(new ContentBlock());
    }

    public ContentBlock GetContent()
    {
        return content;
    }

    public void SetContent(ContentBlock value)
    {
        content = value;
    }
}
