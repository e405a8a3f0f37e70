/// <summary>
/// Wraps an ImageDecoder; on managed release it passes the source to CacheRegistry.d, calls
/// source.zFiFd with nulls, and only then runs the base release.
/// </summary>
internal sealed class ReleasingWrapper : DisposableAdapter {
    public ReleasingWrapper(ImageDecoder decoder, int width, int height) : base(decoder, width, height, decoder.irw()) {
    }

    protected override void ReleaseManaged() {
        CacheRegistry.d((ICacheOwner)this.source);
        this.source.zFiFd((IImageOutput)null, default(DataSource2?));
        base.ReleaseManaged();
    }
}
