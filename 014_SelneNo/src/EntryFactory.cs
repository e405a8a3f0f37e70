/// <summary>
/// Supplies a new PlaneSurfaceEntity, typed as CadEntity5, on every GetPage call.
/// </summary>
[Label]
internal sealed class EntryFactory : IPageProvider
{
    public EntryFactory()
    {
    }

    public CadEntity5 GetPage()
    {
        return new PlaneSurfaceEntity();
    }
}
