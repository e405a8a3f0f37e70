/// <summary>
/// Creates resource handlers by name.
/// </summary>
internal sealed class ResourceFactory : IFileOpener
{
    /// <inheritdoc />
    public LayoutInfo5 Open(string name, IStreamStore store)
    {
        // Names are compared in this order with string ==, which is ordinal and case-sensitive.
        if (name == ResourceStrings2.GetString(-923398861))
        {
            return new ContentWriter6(store);
        }

        if (name == ResourceStrings2.GetString(-923399348))
        {
            return new EntrySerializer2(store);
        }

        if (name == ResourceStrings2.GetString(-923392067))
        {
            return new ImageResource(store);
        }

        if (name == ResourceStrings2.GetString(-923392102))
        {
            return new FillResource(store);
        }

        // A name matching none of the four returns null instead of throwing, so callers must check
        // the result.
        return null;
    }
}
