/// <summary>
/// Holds a CipherSource, given directly or looked up by ResourceKey2 in CipherSource.ByKey. Both
/// constructors pass the caching mode and 0 to the base and throw ArgumentNullException on null;
/// the lookup constructor also throws ArgumentException for an unknown key.
/// </summary>
internal sealed class LookupBinding : CountedItem
{
    #region Declarations

    private readonly CipherSource target;

    #endregion

    #region Public

    public LookupBinding(RandomSource3 cachingMode, CipherSource grouping)
        : base(cachingMode, 0)
    {
        target = grouping ?? throw new System.ArgumentNullException("grouping");
    }

    public LookupBinding(RandomSource3 cachingMode, ResourceKey2 barGrouping)
        : base(cachingMode, 0)
    {
        if (barGrouping == null)
            throw new System.ArgumentNullException("barDir");

        if (!CipherSource.ByKey.TryGetValue(barGrouping, out target))
            throw new System.ArgumentException("The specified barDir does not correspond to a known grouping.", nameof(barGrouping));
    }

    public CipherSource GetTarget()
    {
        return target;
    }

    #endregion       
}
