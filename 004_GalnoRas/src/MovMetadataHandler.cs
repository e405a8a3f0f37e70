/*
 * Adapts IMovieMetadata to PackageHolder under MetadataType.Mov: the base receives the metadata,
 * and the overrides report whether a MovPackage is present and fetch it.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Video;

internal sealed class MovMetadataHandler : PackageHolder<MovPackage>
{
    private readonly IMovieMetadata metadata;

    public MovMetadataHandler(IMovieMetadata metadata) : base(MetadataType.Mov, metadata)
    {
        this.metadata = metadata;
    }

    protected override bool CanLoadPackage()
    {
        return this.metadata.HasMovPackage();
    }

    protected override MovPackage LoadPackage()
    {
        return this.metadata.GetMovPackage();
    }
}
