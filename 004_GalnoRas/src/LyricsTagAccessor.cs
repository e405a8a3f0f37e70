/*
 * Binds a metadata tag's lyrics to the PackageHolder base. Loading is allowed only while the tag
 * reports itself present, reads and writes go through Lyrics and SetLyrics, and a new LyricsTag
 * serves as the default package.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Audio;

internal sealed class LyricsTagAccessor : PackageHolder<LyricsTag>
{
    private readonly IMetadataTag _metadataTag;

    public LyricsTagAccessor(MetadataType metadataType, IMetadataTag metadataTag)
        : base(metadataType, metadataTag)
    {
        _metadataTag = metadataTag;
    }

    protected override bool CanLoadPackage()
    {
        return _metadataTag.IsPresent();
    }

    protected override void ApplyPackageChanges()
    {
        _metadataTag.ApplyChanges();
    }

    protected override LyricsTag LoadPackage()
    {
        return _metadataTag.Lyrics();
    }

    protected override void UpdatePackage(LyricsTag value)
    {
        _metadataTag.SetLyrics(value);
    }

    protected override LyricsTag CreateDefaultPackage()
    {
        return new LyricsTag();
    }
}
