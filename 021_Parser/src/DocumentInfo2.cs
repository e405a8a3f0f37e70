/// <summary>
/// Holds document properties as plain fields, each read by a parameterless method and written by a
/// one-argument overload of the same name. Nothing is validated or derived; Ratio, for instance, is
/// stored as given rather than computed from other fields. Values stay at their defaults (zero, 0m,
/// null, false) until a caller sets them.
/// </summary>
sealed class DocumentInfo2
{
    private long fileSize;

    private long pageCount;

    private decimal ratio;

    private string title;

    private string author;

    private string subject;

    private bool isEncrypted;

    public long FileSize()
    {
        return fileSize;
    }

    public void FileSize(long value)
    {
        fileSize = value;
    }

    public long PageCount()
    {
        return pageCount;
    }

    public void PageCount(long value)
    {
        pageCount = value;
    }

    public decimal Ratio()
    {
        return ratio;
    }

    public void Ratio(decimal value)
    {
        ratio = value;
    }

    public string Title()
    {
        return title;
    }

    public void Title(string value)
    {
        title = value;
    }

    public string Author()
    {
        return author;
    }

    public void Author(string value)
    {
        author = value;
    }

    public string Subject()
    {
        return subject;
    }

    public void Subject(string value)
    {
        subject = value;
    }

    public bool IsEncrypted()
    {
        return isEncrypted;
    }

    public void IsEncrypted(bool value)
    {
        isEncrypted = value;
    }
}
