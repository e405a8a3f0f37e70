/// <summary>
/// Holds an image source together with its title, description and kind.
/// </summary>
internal sealed class ImageRequest
{
    private ImageSource2 _source;

    private string _title;

    private string _description;

    private ExportKind _kind;

    /// <summary>
    /// Default Constructor
    /// </summary>
    public ImageRequest()
    {
        // The kind starts at the enum default until the caller sets it.
        this.SetKind(default(ExportKind));
    }

    /// <summary>
    /// Parameterized Constructor
    /// </summary>
    /// <param name="source">The image source.</param>
    /// <param name="title">The title.</param>
    /// <param name="description">The description.</param>
    public ImageRequest(ImageSource2 source, string title, string description)
        : this()
    {
        // The chained default constructor has already set the kind, so only the other three values
        // are assigned.
        this.SetSource(source);
        this.SetTitle(title);
        this.SetDescription(description);
    }

    public ImageSource2 GetSource()
    {
        return this._source;
    }

    public void SetSource(ImageSource2 value)
    {
        this._source = value;
    }

    public string GetTitle()
    {
        return this._title;
    }

    public void SetTitle(string value)
    {
        this._title = value;
    }

    public string GetDescription()
    {
        return this._description;
    }

    public void SetDescription(string value)
    {
        this._description = value;
    }

    public ExportKind GetKind()
    {
        return this._kind;
    }

    public void SetKind(ExportKind value)
    {
        this._kind = value;
    }
}
