/// <summary>
/// Holds four independently settable values: a primary and a secondary IResourceNameProvider, a
/// QuoteType2 and an Enabled flag. Each property reads and writes its own backing field with no
/// checks, and each field starts at its type's default.
/// </summary>
internal sealed class FormatOptions
{
    private IResourceNameProvider primaryNameProvider;

    private IResourceNameProvider secondaryNameProvider;

    private QuoteType2 quoteType;

    private bool enabled;

    public IResourceNameProvider PrimaryNameProvider
    {
        get { return primaryNameProvider; }
        set { primaryNameProvider = value; }
    }

    public IResourceNameProvider SecondaryNameProvider
    {
        get { return secondaryNameProvider; }
        set { secondaryNameProvider = value; }
    }

    public QuoteType2 QuoteType
    {
        get { return quoteType; }
        set { quoteType = value; }
    }

    public bool Enabled
    {
        get { return enabled; }
        set { enabled = value; }
    }
}
