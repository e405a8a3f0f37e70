/// <summary>
/// Each GetPage call returns a new CadDimension as the page.
/// </summary>
[Label]
internal sealed class ProcessorFactory : IPageProvider
{
    public ProcessorFactory()
    {
    }

    public CadEntity5 GetPage()
    {
        return new CadDimension();
    }
}
