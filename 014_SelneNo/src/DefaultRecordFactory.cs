/// <summary>
/// Returns a new DimensionEntity3 from every GetPage call.
/// </summary>
[LabelAttribute]
internal sealed class DefaultRecordFactory : IPageProvider
{
    public DefaultRecordFactory()
    {
    }

    public CadEntity5 GetPage()
    {
        return new DimensionEntity3();
    }
}
