/// <summary>
/// Each GetPage call returns a new CadPageEntity as a CadEntity5.
/// </summary>
[Label]
internal sealed class ObjectFactoryOne : IPageProvider
{
    public ObjectFactoryOne()
    {
    }

    public CadEntity5 GetPage()
    {
        return new CadPageEntity();
    }
}
