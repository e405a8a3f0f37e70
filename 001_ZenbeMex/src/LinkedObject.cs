/// <summary>
/// Holds a link's title, description, reference, child container and two URL strings. It exposes
/// the URLs as resolved LinkTarget2 objects and offers a lazily built reader over the owner's
/// custom properties. The plain properties store and return their fields without checks.
/// </summary>
internal sealed class LinkedObject : FieldBase2
{
    private PropertyReader items;
    private AlignmentKind2 reference;
    private string title;
    private ChildContainer container;
    private string description;
    private string sourceUrl;
    private string targetUrl;

    public LinkedObject(StyleIndex styles) : base(styles)
    {
    }

    public AlignmentKind2 Reference
    {
        get { return reference; }
        set { reference = value; }
    }

    public string Title
    {
        get { return title; }
        set { title = value; }
    }

    internal ChildContainer Container
    {
        get { return container; }
        set { container = value; }
    }

    public string Description
    {
        get { return description; }
        set { description = value; }
    }

    public string SourceUrl
    {
        get { return sourceUrl; }
        set { sourceUrl = value; }
    }

    public string TargetUrl
    {
        get { return targetUrl; }
        set { targetUrl = value; }
    }

    /// <summary>
    /// Returns null when StringHelper rejects SourceUrl. Otherwise the URL is resolved again on
    /// every read and cast, so a resolver result of another type throws InvalidCastException.
    /// </summary>
    public LinkTarget2 SourceLink
    {
        get
        {
            if (!StringHelper.IsValid(SourceUrl))
                return null;

            return (LinkTarget2)TypeResolver2.Resolve(SourceUrl, StringTable2.Lookup(-2076794031));
        }
    }

    public LinkTarget2 TargetLink
    {
        get
        {
            if (!StringHelper.IsValid(TargetUrl))
                return null;

            return (LinkTarget2)TypeResolver2.Resolve(TargetUrl, StringTable2.Lookup(-2076794031));
        }
    }

    /// <summary>
    /// Built from the owner's custom properties on the first read and reused on every later read.
    /// </summary>
    public PropertyReader Items
    {
        get
        {
            if (items == null)
                items = new PropertyReader(GetOwner().GetCustomProperties());

            return items;
        }
    }
}
