/*
 * Supplies the PackageHolder hooks for an APE package by delegating every one of them to the
 * IApeMetadata object passed to the constructor, which is also handed to the base.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Audio;

internal sealed class ApePackageHandler : PackageHolder<ApePackage>
{
    private readonly IApeMetadata _metadata;

    public ApePackageHandler(MetadataType metadataType, IApeMetadata metadata) : base(metadataType, metadata)
    {
        _metadata = metadata;
    }

    protected override bool CanLoadPackage()
    {
        return _metadata.IsValid();
    }

    /// <summary>
    /// Applying changes here only resets the metadata object; this override writes no package back.
    /// </summary>
    protected override void ApplyPackageChanges()
    {
        _metadata.Reset();
    }

    protected override ApePackage ReadPackage()
    {
        return _metadata.GetPackage();
    }

    protected override void UpdatePackage(ApePackage package)
    {
        _metadata.SetPackage(package);
    }

    protected override ApePackage CreateDefaultPackage()
    {
        return new ApePackage();
    }
}
