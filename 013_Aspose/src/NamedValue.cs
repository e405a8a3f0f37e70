/// <summary>
///  File data source.
/// </summary>
[CodecAttribute(MarkerKind.Class)]
internal sealed class NamedValue : ResourceNodeBase
{
    private readonly string path;
    private readonly bool keepFile;

    /// <summary>
    /// A cache folder path defaults to keeping the file after close.
    /// </summary>
    public NamedValue(string cacheFolderPath)
        : this(cacheFolderPath, true)
    {
    }

    /// <summary>Initilizing class.</summary>
    /// <overload>Initilizing class.</overload>
    /// <param name="path">Path to file with data.</param>
    /// <param name="keepFile">Keep file after close flag.</param>
    [ConstructorAttribute]
    public NamedValue(string path, bool keepFile)
    {
        this.path = path;
        this.keepFile = keepFile;
    }

    /// <summary>Data path.</summary>
    [ExposedAttribute]
    public string Text => this.path;

    /// <summary>Keep data flag.</summary>
    [ExposedAttribute]
    public override bool IsEnabled => this.keepFile;

    /// <summary>Creates the data source.</summary>
    public override DataSource CreateDescriptor()
    {
        return Vv.d(this.path, this.keepFile);
    }
}
