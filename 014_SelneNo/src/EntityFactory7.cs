/// <summary>
/// Picks a concrete handler for each request: item lists become a ShapeCollectionTransformer, font
/// documents get a handler chosen by type, and stream records pair a source with a TrueType font.
/// </summary>
internal sealed class EntityFactory7 : IMetadataProvider
{
    public IDrawingSurface GetMetadata(CloneableItemList items)
    {
        return new ShapeCollectionTransformer(items);
    }

    public FontProviderBase GetEntry(DocumentBase document)
    {
        if (document is TrueTypeFont)
        {
            // Layout mode 0 gets TrueTypeHinter and any other mode gets ContextualRecordHandler. A
            // FontTypeface gets StyleBuilder, and every other document falls through to
            // ImageFontBuilder.
            if ((int)((TrueTypeFont)document).GetLayoutMode() == 0)
            {
                return new TrueTypeHinter(document);
            }

            return new ContextualRecordHandler(document);
        }

        if (document is FontTypeface)
        {
            return new StyleBuilder(document);
        }

        return new ImageFontBuilder(document);
    }

    public ITextInfo GetEntries(DocumentBase document)
    {
        if (!(document is TrueTypeFont))
        {
            // Any document other than a TrueTypeFont raises the factory's error instead of
            // returning null.
            throw ExceptionFactory.bevw(ErrorCodes2.ckiv);
        }

        return new DirectAccessor(document as TrueTypeFont);
    }

    public ISignedItem GetRecord(StreamSource2 source, TrueTypeFont font)
    {
        return new CompositeHandlerImpl(source, font);
    }
}
