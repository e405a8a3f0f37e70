/// <summary>
/// Builder provider whose every GetBuilder call returns a new ReportSection.
/// </summary>
[Tag]
internal sealed class LigFactory : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new ReportSection();
    }
}
