/// <summary>
/// Supplies a new OleFrameEntity on every GetPage call, typed as CadEntity5.
/// </summary>
[LabelAttribute]
internal sealed class DefaultFactory5 : IPageProvider
{
    public DefaultFactory5()
    {
    }

    public CadEntity5 GetPage()
    {
        return new OleFrameEntity();
    }
}
