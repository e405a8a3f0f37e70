/*
 * Holds document summary information. This covers eight strings (title, subject, author, keywords,
 * comments, category, company and manager), a total editing time, and creation and modification
 * times. Each value has a public getter and an internal setter, so only code in the same assembly
 * can change it. Values are stored exactly as given, with no validation or conversion. Unset
 * strings read as null and unset times as TimeSpan.Zero and DateTime.MinValue.
 */
using System;

/// <summary>
/// Represents summary information section.
/// </summary>
[Label]
internal sealed class DocumentMetadata : blz
{
    private string title;

    private string subject;

    private string author;

    private string keywords;

    private string comments;

    private string category;

    private string company;

    private string manager;

    /// <summary>
    /// A duration, not a point in time, so it is a TimeSpan rather than a DateTime.
    /// </summary>
    private TimeSpan totalEditingTime;

    /// <summary>
    /// The DateTimeKind is whatever the caller passes in; no conversion to UTC or local time
    /// happens in this class.
    /// </summary>
    private DateTime createdTime;

    /// <summary>
    /// This can be earlier than createdTime, because the setters do not compare the two.
    /// </summary>
    private DateTime modifiedTime;

    public DocumentMetadata()
    {
    }

    public string Title()
    {
        return this.title;
    }

    internal void SetTitle(string value)
    {
        this.title = value;
    }

    public string Subject()
    {
        return this.subject;
    }

    internal void SetSubject(string value)
    {
        this.subject = value;
    }

    public string Author()
    {
        return this.author;
    }

    internal void SetAuthor(string value)
    {
        this.author = value;
    }

    public string Keywords()
    {
        return this.keywords;
    }

    internal void SetKeywords(string value)
    {
        this.keywords = value;
    }

    public string Comments()
    {
        return this.comments;
    }

    internal void SetComments(string value)
    {
        this.comments = value;
    }

    public string Category()
    {
        return this.category;
    }

    internal void SetCategory(string value)
    {
        this.category = value;
    }

    public string Company()
    {
        return this.company;
    }

    internal void SetCompany(string value)
    {
        this.company = value;
    }

    public string Manager()
    {
        return this.manager;
    }

    internal void SetManager(string value)
    {
        this.manager = value;
    }

    public TimeSpan TotalEditingTime()
    {
        return this.totalEditingTime;
    }

    internal void SetTotalEditingTime(TimeSpan value)
    {
        this.totalEditingTime = value;
    }

    public DateTime CreatedTime()
    {
        return this.createdTime;
    }

    internal void SetCreatedTime(DateTime value)
    {
        this.createdTime = value;
    }

    public DateTime ModifiedTime()
    {
        return this.modifiedTime;
    }

    internal void SetModifiedTime(DateTime value)
    {
        this.modifiedTime = value;
    }
}
