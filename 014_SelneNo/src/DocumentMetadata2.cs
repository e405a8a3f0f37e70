using System;

/// <summary>
/// Holds document metadata values.
/// </summary>
internal sealed class DocumentMetadata2
{
    private string title;

    private string subject;

    private string author;

    private string keywords;

    private string comments;

    private string manager;

    private string company;

    private string category;

    private string application;

    private string revision;

    /// <summary>
    /// DateTime.MinValue means the date has not been set.
    /// </summary>
    private DateTime createdTime = DateTime.MinValue;

    private DateTime modifiedTime = DateTime.MinValue;

    private DateTime printedTime = DateTime.MinValue;

    #region IImageProperties Members

    /// <summary>
    /// Gets the title.
    /// </summary>
    public string GetTitle()
    {
        return this.title;
    }

    /// <summary>
    /// Sets the title.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetTitle(string value)
    {
        this.title = value;
    }

    /// <summary>
    /// Gets the subject.
    /// </summary>
    public string GetSubject()
    {
        return this.subject;
    }

    /// <summary>
    /// Sets the subject.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetSubject(string value)
    {
        this.subject = value;
    }

    /// <summary>
    /// Gets the keywords.
    /// </summary>
    public string GetKeywords()
    {
        return this.keywords;
    }

    /// <summary>
    /// Sets the keywords.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetKeywords(string value)
    {
        this.keywords = value;
    }

    /// <summary>
    /// Gets the author.
    /// </summary>
    public string GetAuthor()
    {
        return this.author;
    }

    /// <summary>
    /// Sets the author.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetAuthor(string value)
    {
        this.author = value;
    }

    /// <summary>
    /// Gets the comments.
    /// </summary>
    public string GetComments()
    {
        return this.comments;
    }

    /// <summary>
    /// Sets the comments.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetComments(string value)
    {
        this.comments = value;
    }

    /// <summary>
    /// Gets the manager.
    /// </summary>
    public string GetManager()
    {
        return this.manager;
    }

    /// <summary>
    /// Sets the manager.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetManager(string value)
    {
        this.manager = value;
    }

    /// <summary>
    /// Gets the company.
    /// </summary>
    public string GetCompany()
    {
        return this.company;
    }

    /// <summary>
    /// Sets the company.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetCompany(string value)
    {
        this.company = value;
    }

    /// <summary>
    /// Gets the category.
    /// </summary>
    public string GetCategory()
    {
        return this.category;
    }

    /// <summary>
    /// Sets the category.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetCategory(string value)
    {
        this.category = value;
    }

    /// <summary>
    /// Gets the application.
    /// </summary>
    public string GetApplication()
    {
        return this.application;
    }

    /// <summary>
    /// Sets the application.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetApplication(string value)
    {
        this.application = value;
    }

    /// <summary>
    /// Gets the revision.
    /// </summary>
    public string GetRevision()
    {
        return this.revision;
    }

    /// <summary>
    /// Sets the revision.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetRevision(string value)
    {
        this.revision = value;
    }

    /// <summary>
    /// Gets the created time.
    /// If not set returns 01/01/0001 00:00:00.
    /// </summary>
    public System.DateTime GetCreatedDate()
    {
        return this.createdTime;
    }

    /// <summary>
    /// Sets the created time.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetCreatedDate(System.DateTime value)
    {
        this.createdTime = value;
    }

    /// <summary>
    /// Gets the modified time.
    /// If not set returns 01/01/0001 00:00:00.
    /// </summary>
    public System.DateTime GetModifiedDate()
    {
        return this.modifiedTime;
    }

    /// <summary>
    /// Sets the modified time.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetModifiedDate(System.DateTime value)
    {
        this.modifiedTime = value;
    }

    /// <summary>
    /// Gets the printed time.
    /// If not set returns 01/01/0001 00:00:00.
    /// </summary>
    public System.DateTime GetPrintedDate()
    {
        return this.printedTime;
    }

    /// <summary>
    /// Sets the printed time.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetPrintedDate(System.DateTime value)
    {
        this.printedTime = value;
    }
    #endregion
}
