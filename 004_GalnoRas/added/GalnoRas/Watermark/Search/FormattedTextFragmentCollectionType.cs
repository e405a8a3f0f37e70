namespace GalnoRas.Watermark.Search
{
    /// <summary>
    /// How many formatted text fragments a collection may hold.
    /// </summary>
    public enum FormattedTextFragmentCollectionType
    {
        UnlimitedFragments,

        SingleFragment,

        NoFormattedText
    }
}
