[Label]
internal sealed class ItemFactory : IPageProvider
{
    /// <summary>
    /// Each call returns a new EldeTixEntity.
    /// </summary>
    public CadEntity5 GetPage() => new EldeTixEntity();
}
