/// <summary>
/// Returns a new CadAttribEntity from each GetPage call.
/// </summary>
[Label]
internal sealed class ObjectFactory8 : IPageProvider
{
    public ObjectFactory8()
    {
    }

    public CadEntity5 GetPage()
    {
        return new CadAttribEntity();
    }
}
