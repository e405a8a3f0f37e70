/*
 * Adapts an image-resource store to the generic package holder for the ImageResourceBlock metadata
 * type. A package loads only when the store reports resources, applying changes reloads the store,
 * and the incoming package is used unchanged.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Image;

internal sealed class ImageResourceBlockHandler : PackageHolder<ImageResourcePackage>
{
    private readonly IImageResources _document;
    
    public ImageResourceBlockHandler(IImageResources resources) : base(MetadataType.ImageResourceBlock, resources) => _document = resources;
    
    protected override bool CanLoadPackage() => _document.HasResources();
    protected override void ApplyPackageChanges() => _document.Reload();
    protected override ImageResourcePackage InitializePackage(
        ImageResourcePackage properties) => properties;
}
