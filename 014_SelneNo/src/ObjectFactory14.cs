/// <summary>
/// Page provider whose GetPage returns a new CadFace3D on every call.
/// </summary>
[Label]
internal sealed class ObjectFactory14 : IPageProvider
{
    public ObjectFactory14()
    {
    }

    public CadEntity5 GetPage()
    {
        return new CadFace3D();
    }
}
