/// <summary>
/// Page provider whose GetPage returns a new SplineEntity on each call.
/// </summary>
[Label]
internal sealed class CwtEntityFactory : IPageProvider
{

    public CwtEntityFactory()
    {
    }

    public CadEntity5 GetPage()
    {
        return new SplineEntity();
    }
}
