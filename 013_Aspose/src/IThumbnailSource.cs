/// <summary>
/// Result provider that also returns a glyph run pipeline factory.
/// </summary>
internal interface IThumbnailSource : IResultProvider
{
    GlyphRunFactoryBase GetPipeline();
}
