/// <summary>
/// Returns a new CadSortEntitiesTable each time a page is asked for.
/// </summary>
[Label]
internal sealed class GxtFactory : IPageSource
{
    public GxtFactory()
    {
    }

    public CadEntity8 GetPage()
    {
        return new CadSortEntitiesTable();
    }
}
