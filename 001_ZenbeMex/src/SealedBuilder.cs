/// <summary>
/// FontRunBuilder where Next sets Flag2.Sealed and Previous sets the current font name on the
/// result builder; both return this same object.
/// </summary>
internal sealed class SealedBuilder : FontRunBuilder
{
    public SealedBuilder(OptionsSource options, IDocumentOpener opener, CacheBase cache, ImageContext imageContext, AssetSource assets)
        : base(options, opener, cache, imageContext, assets)
    {
    }

    public override ITreeNode Next()
    {
        GetResultBuilder().SetFlag(Flag2.Sealed);
        return this;
    }

    public override ITreeNode Previous()
    {
        GetResultBuilder().SetFlag(GetFontName());
        return this;
    }
}
