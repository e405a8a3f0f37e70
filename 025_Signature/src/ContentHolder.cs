/// <summary>
/// Keeps a file path and a content byte array side by side through plain getters and setters,
/// storing each value as given without checks.
/// </summary>
internal sealed class ContentHolder
{
    private string filePath;

    private byte[] content;

    public ContentHolder()
    {
    }

    internal string GetFilePath()
    {
        return this.filePath;
    }

    internal void SetFilePath(string value)
    {
        this.filePath = value;
    }

    internal byte[] GetContent()
    {
        return this.content;
    }

    internal void SetContent(byte[] value)
    {
        this.content = value;
    }
}
