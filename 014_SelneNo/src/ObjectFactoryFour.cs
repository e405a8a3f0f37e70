/// <summary>
/// Each GetPage call returns a new BlockRotationGrip as a CadEntity8.
/// </summary>
[Label]
internal sealed class ObjectFactoryFour : IPageSource
{
    public ObjectFactoryFour()
    {
    }

    public CadEntity8 GetPage()
    {
        return new BlockRotationGrip();
    }
}
