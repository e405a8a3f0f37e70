/// <summary>
/// Returns a new DbColorObject on every GetPage call and keeps no state.
/// </summary>
[LabelAttribute]
internal sealed class DefaultObjectFactory6 : IPageSource
{
    public DefaultObjectFactory6()
    {
    }

    public CadEntity8 GetPage()
    {
        return new DbColorObject();
    }
}
