/// <summary>
/// Option information
/// </summary>
internal sealed class ResourceDescriptor
{
    // Option name
    private string name;
    // Description information
    private string description;
    // Whether it can be set in the configuration
    private bool canSetInConfig;
    // Verbosity
    private int verbosity;

    public ResourceDescriptor(string value, string description, bool canSetInConfig)
    {
        this.name = value;
        this.description = description;
        this.canSetInConfig = canSetInConfig;
        this.verbosity = 0;
    }

    public ResourceDescriptor(string value, string description, bool canSetInConfig, int verbose)
    {
        this.name = value;
        this.description = description;
        this.canSetInConfig = canSetInConfig;
        this.verbosity = verbose;
    }

    /// <summary>
    /// Option Name
    /// </summary>
    public string GetName()
    {
        return this.name;
    }

    /// <summary>
    /// Description information
    /// </summary>
    public string GetPath()
    {
        return this.description;
    }

    /// <summary>
    /// Whether it can be set in the configuration
    /// </summary>
    public bool IsReadOnly()
    {
        return this.canSetInConfig;
    }

    /// <summary>
    /// Verbosity
    /// </summary>
    public int GetFlags()
    {
        return this.verbosity;
    }
}
