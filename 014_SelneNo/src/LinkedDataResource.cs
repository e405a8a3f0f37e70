using SelneNo.FileFormats.Psd.Layers.LayerResources;

/// <summary>
/// Linked data resource.
/// </summary>
[ConfigurationAttribute(FormatKind.Psd)]
[LabelAttribute]
internal class LinkedDataResource : LinkedLayerResourceBase
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="LinkedDataResource" /> class.
    /// </summary>
    [DefaultConstructorAttribute]
    public LinkedDataResource()
        : base((LinkedLayerData[])null)
    {
        // The source type is set before the links are validated, so validation sees this
        // resource's type.
        SetSourceType(LinkDataSourceType.liFD);
    }

    internal LinkedDataResource(LinkedLayerData[] links)
        : base(links)
    {
        SetSourceType(LinkDataSourceType.liFD);
        // Links passed in here are validated. The default constructor passes null and skips
        // validation.
        ValidateLinks(links);
    }
    #endregion

    /// <summary>
    /// Gets the version.
    /// </summary>
    public override int GetVersion()
    {
        // A fixed version value for this resource kind, returned unchanged for every instance.
        return 1819175730;
    }

    /// <summary>
    /// Gets the link data at the specified index.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerNameAttribute("Links")]
    public PsdLinkDataResource this[int index]
    {
        // The cast throws if the stored link is not a PsdLinkDataResource, and an out-of-range
        // index throws from the list.
        get { return (PsdLinkDataResource)GetLinks()[index]; }
    }
}
