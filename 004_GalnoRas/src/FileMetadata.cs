using System;

/// <summary>
/// Holds document properties.
/// </summary>
internal sealed class FileMetadata
{
    /// <summary>
    /// All text properties are null until set. The setters store any value, including null or
    /// empty, without checks.
    /// </summary>
    private string title;
    private string author;
    private string subject;
    private string company;
    private string keywords;
    private string comments;
    private string version;
    private string category;
    private string manager;
    private string revision;
    /// <summary>
    /// A date still equal to DateTime.MinValue has not been set, or was set to that value.
    /// </summary>
    private System.DateTime created = System.DateTime.MinValue;
    private System.DateTime modified = System.DateTime.MinValue;
    private System.DateTime accessed = System.DateTime.MinValue;
    /// <summary>
    /// Starts as a new dictionary, so GetExtendedProperties returns non-null unless
    /// SetExtendedProperties stores null.
    /// </summary>
    private FieldDictionary<object> extendedProperties = new FieldDictionary<object>(false);

    /// <summary>
    /// Gets the title as a string value.
    /// </summary>
    public string GetTitle()
    {
        return this.title;
    }

    /// <summary>
    /// Sets the title as a string value.
    /// </summary>
    public void SetTitle(string value)
    {
        this.title = value;
    }

    /// <summary>
    /// Gets the author as a string value.
    /// </summary>
    public string GetAuthor()
    {
        return this.author;
    }

    /// <summary>
    /// Sets the author as a string value.
    /// </summary>
    public void SetAuthor(string value)
    {
        this.author = value;
    }

    /// <summary>
    /// Gets the company as a string value.
    /// </summary>
    public string GetCompany()
    {
        return this.company;
    }

    /// <summary>
    /// Sets the company as a string value.
    /// </summary>
    public void SetCompany(string value)
    {
        this.company = value;
    }

    /// <summary>
    /// Gets the subject as a string value.
    /// </summary>
    public string GetSubject()
    {
        return this.subject;
    }

    /// <summary>
    /// Sets the subject as a string value.
    /// </summary>
    public void SetSubject(string value)
    {
        this.subject = value;
    }

    /// <summary>
    /// Gets the keywords as a string value.
    /// </summary>
    public string GetKeywords()
    {
        return this.keywords;
    }

    /// <summary>
    /// Sets the keywords as a string value.
    /// </summary>
    public void SetKeywords(string value)
    {
        this.keywords = value;
    }

    /// <summary>
    /// Gets the comments as a string value.
    /// </summary>
    public string GetComments()
    {
        return this.comments;
    }

    /// <summary>
    /// Sets the comments as a string value.
    /// </summary>
    public void SetComments(string value)
    {
        this.comments = value;
    }

    /// <summary>
    /// Gets the version as a string value.
    /// </summary>
    public string GetVersion()
    {
        return this.version;
    }

    /// <summary>
    /// Sets the version as a string value.
    /// </summary>
    public void SetVersion(string value)
    {
        this.version = value;
    }

    /// <summary>
    /// Gets the category as a string value.
    /// </summary>
    public string GetCategory()
    {
        return this.category;
    }

    /// <summary>
    /// Sets the category as a string value.
    /// </summary>
    public void SetCategory(string value)
    {
        this.category = value;
    }

    /// <summary>
    /// Gets the manager as a string value.
    /// </summary>
    public string GetManager()
    {
        return this.manager;
    }

    /// <summary>
    /// Sets the manager as a string value.
    /// </summary>
    public void SetManager(string value)
    {
        this.manager = value;
    }

    /// <summary>
    /// Gets the revision as a string value.
    /// </summary>
    public string GetRevision()
    {
        return this.revision;
    }

    /// <summary>
    /// Sets the revision as a string value.
    /// </summary>
    public void SetRevision(string value)
    {
        this.revision = value;
    }

    /// <summary>
    /// Gets the date the document was created.
    /// </summary>
    public System.DateTime GetCreated()
    {
        return this.created;
    }

    /// <summary>
    /// Sets the date the document was created.
    /// </summary>
    public void SetCreated(System.DateTime value)
    {
        // Stored as given, with no time-zone or Kind conversion; the same holds for the modified
        // and accessed dates.
        this.created = value;
    }

    /// <summary>
    /// Gets the date the document was last modified.
    /// </summary>
    public System.DateTime GetModified()
    {
        return this.modified;
    }

    /// <summary>
    /// Sets the date the document was last modified.
    /// </summary>
    public void SetModified(System.DateTime value)
    {
        this.modified = value;
    }

    /// <summary>
    /// Gets the date the document was last accessed.
    /// </summary>
    public System.DateTime GetAccessed()
    {
        return this.accessed;
    }

    /// <summary>
    /// Sets the date the document was last accessed.
    /// </summary>
    public void SetAccessed(System.DateTime value)
    {
        this.accessed = value;
    }

    /// <summary>
    /// Gets the extended properties.
    /// </summary> 
    public FieldDictionary<object> GetExtendedProperties()
    {
        // Returns the held instance itself, so changes made through it alter this metadata.
        return this.extendedProperties;
    }

    /// <summary>
    /// Sets the extended properties.
    /// </summary> 
    public void SetExtendedProperties(FieldDictionary<object> value)
    {
        // Keeps a reference to the passed dictionary rather than a copy, so later changes to it
        // show here.
        this.extendedProperties = value;
    }
}
