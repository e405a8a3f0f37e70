/// <summary>
/// Base for holders of a root metadata package, checked with Guard.ThrowIfNull on construction and
/// readable or replaceable by subclasses, which implement saving to a stream or a path.
/// </summary>
internal abstract class MetadataHolder
{
    private GalnoRas.Metadata.Common.RootMetadataPackage package;
    internal abstract void Save(System.IO.Stream stream);
    internal abstract void Save(string path);

    internal MetadataHolder(GalnoRas.Metadata.Common.RootMetadataPackage properties)
    {
        Guard.ThrowIfNull(properties, "properties");

        SetPackage(properties);
    }

    protected GalnoRas.Metadata.Common.RootMetadataPackage GetPackage()
    {
        return package;
    }
    protected void SetPackage(GalnoRas.Metadata.Common.RootMetadataPackage value)
    {
        package = value;
    }
}
