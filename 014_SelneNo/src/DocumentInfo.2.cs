/// <summary>
/// Plain holder for document metadata: title, author, subject, keywords, page count and a locked
/// flag. Each has a getter and a setter that store values as given.
/// </summary>
internal sealed class DocumentInfo
{
    private string title;
    private string author;
    private string subject;
    private string keywords;
    private int pageCount;
    private bool locked;
    public DocumentInfo()
    {
    }

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string value)
    {
        title = value;
    }

    public string GetAuthor()
    {
        return author;
    }

    public void SetAuthor(string value)
    {
        author = value;
    }

    public string GetSubject()
    {
        return subject;
    }

    public void SetSubject(string value)
    {
        subject = value;
    }

    public string GetKeywords()
    {
        return keywords;
    }

    public void SetKeywords(string value)
    {
        keywords = value;
    }

    public int GetPageCount()
    {
        return pageCount;
    }

    /// <summary>
    /// No range check is made, so zero and negative counts are kept.
    /// </summary>
    public void SetPageCount(int value)
    {
        pageCount = value;
    }

    /// <summary>
    /// The flag is only stored. No setter here checks it, so the other fields stay writable while
    /// it is true.
    /// </summary>
    public bool IsLocked()
    {
        return locked;
    }

    public void SetLocked(bool value)
    {
        locked = value;
    }
}
