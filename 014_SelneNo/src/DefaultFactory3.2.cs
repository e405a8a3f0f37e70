/// <summary>
/// GetPage returns a new CadFlipGripRecord, typed as CadEntity8, on every call.
/// </summary>
[Label]
internal sealed class DefaultFactory3 : IPageSource
{
    public DefaultFactory3() : base()
    {
    }

    public CadEntity8 GetPage()
    {
        return new CadFlipGripRecord();
    }
}
