/// <summary>
/// Holds a document's descriptive metadata: eight text fields, a duration and creation and
/// modification times. The public properties only read, and the setters are internal, so code
/// outside this assembly cannot change the values. Each setter assigns its field directly, with no
/// trimming, parsing or checks.
/// </summary>
[Tag]
internal sealed class DocumentInfo : RecordBase
{
    /// <summary>
    /// The string fields stay null until their setters run, and empty or null text is stored as
    /// given.
    /// </summary>
    private string mTitle;

    private string mAuthor;

    private string mSource;

    private string mCategory;

    private string mLabel;

    private string mComment;

    /// <summary>
    /// The URL is kept as plain text; it is not parsed or checked for form.
    /// </summary>
    private string mUrl;

    /// <summary>
    /// The locale is not checked against known culture names, so any text is accepted.
    /// </summary>
    private string mLocale;

    /// <summary>
    /// This defaults to TimeSpan.Zero until SetDuration is called.
    /// </summary>
    private System.TimeSpan mDuration;

    /// <summary>
    /// Both times default to DateTime.MinValue and are set independently, so no order between
    /// creation and modification is enforced.
    /// </summary>
    private System.DateTime mCreatedAt;

    private System.DateTime mModifiedAt;

    public string Title
    {
        get
        {
            return this.mTitle;
        }
    }

    internal void SetTitle(string value)
    {
        this.mTitle = value;
    }

    public string Author
    {
        get
        {
            return this.mAuthor;
        }
    }

    internal void SetAuthor(string value)
    {
        this.mAuthor = value;
    }

    public string Source
    {
        get
        {
            return this.mSource;
        }
    }

    internal void SetSource(string value)
    {
        this.mSource = value;
    }

    public string Category
    {
        get
        {
            return this.mCategory;
        }
    }

    internal void SetCategory(string value)
    {
        this.mCategory = value;
    }

    public string Label
    {
        get
        {
            return this.mLabel;
        }
    }

    internal void SetLabel(string value)
    {
        this.mLabel = value;
    }

    public string Comment
    {
        get
        {
            return this.mComment;
        }
    }

    internal void SetComment(string value)
    {
        this.mComment = value;
    }

    public string Url
    {
        get
        {
            return this.mUrl;
        }
    }

    internal void SetUrl(string value)
    {
        this.mUrl = value;
    }

    public string Locale
    {
        get
        {
            return this.mLocale;
        }
    }

    internal void SetLocale(string value)
    {
        this.mLocale = value;
    }

    public System.TimeSpan Duration
    {
        get
        {
            return this.mDuration;
        }
    }

    internal void SetDuration(System.TimeSpan value)
    {
        this.mDuration = value;
    }

    public System.DateTime CreatedAt
    {
        get
        {
            return this.mCreatedAt;
        }
    }

    /// <summary>
    /// The value is stored as passed, keeping its DateTimeKind with no conversion to UTC or local
    /// time.
    /// </summary>
    internal void SetCreatedAt(System.DateTime value)
    {
        this.mCreatedAt = value;
    }

    public System.DateTime ModifiedAt
    {
        get
        {
            return this.mModifiedAt;
        }
    }

    internal void SetModifiedAt(System.DateTime value)
    {
        this.mModifiedAt = value;
    }
}
