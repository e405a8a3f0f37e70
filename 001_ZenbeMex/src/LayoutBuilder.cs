/// <summary>
/// A FontRunBuilder whose Next sets Flag2.Justified on the result builder and returns the builder
/// itself.
/// </summary>
internal sealed class LayoutBuilder : FontRunBuilder
{
	public LayoutBuilder(OptionsSource options, IDocumentOpener opener, CacheBase cache, ImageContext imageContext, AssetSource assets)
		: base(options, opener, cache, imageContext, assets)
	{
	}

	public override ITreeNode Next()
	{
		GetResultBuilder().eiqr(Flag2.Justified);
		return this;
	}
}
