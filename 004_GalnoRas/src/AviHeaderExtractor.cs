/*
 * Wraps an AviHeaderSource as a package holder tagged MetadataType.Avi. CanLoadPackage forwards to
 * the source's __n72cb700fe88fa35d51ac107d, and the header from __nb9f9e158ff58f89df9d7191b passes
 * through InitializePackage unchanged.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Video;

internal sealed class AviHeaderExtractor : PackageHolder<AviHeader>
{
    private readonly AviHeaderSource source;

    public AviHeaderExtractor(AviHeaderSource a) : base(MetadataType.Avi, a)
    {
        this.source = a;
    }

    protected override bool CanLoadPackage() => this.source.__n72cb700fe88fa35d51ac107d();

    protected override AviHeader __n5f5dd8b6e62dcf16abcc0d66() => this.source.__nb9f9e158ff58f89df9d7191b();

    protected override AviHeader InitializePackage(AviHeader a) => a;
}
