/// <summary>
/// Page source whose GetPage returns a new DictionaryObject on each call.
/// </summary>
[Label]
internal sealed class FrfEntityFactory : IPageSource
{
    public FrfEntityFactory()
    {
    }

    public CadEntity8 GetPage()
    {
        return new DictionaryObject();
    }
}
