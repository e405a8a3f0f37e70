/// <summary>
/// Page provider whose GetPage returns a new CadExtrudedSurface on every call.
/// </summary>
[LabelAttribute]
sealed class EntityFactory6 : IPageProvider
{
    public EntityFactory6()
    {
    }
    public CadEntity5 GetPage()
    {
        return new CadExtrudedSurface();
    }
}
