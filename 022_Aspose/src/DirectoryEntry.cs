/// <summary>
/// Holds an Exif tag and an integer position; Seek only stores the position and moves no stream.
/// </summary>
internal sealed class DirectoryEntry : ISeekable
{
    private ExifTag tag;

    private int position;

    public DirectoryEntry()
    {
    }

    public ExifTag GetTag()
    {
        return this.tag;
    }

    private void SetTag(ExifTag value)
    {
        this.tag = value;
    }

    public int GetPosition()
    {
        return this.position;
    }

    public void Seek(int value)
    {
        this.position = value;
    }
}
