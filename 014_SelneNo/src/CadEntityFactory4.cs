/// <summary>
/// Returns a new CadSunEntity each time GetPage is called.
/// </summary>
internal sealed class CadEntityFactory4 : IPageProvider
{
    public CadEntityFactory4()
    {
    }

    public CadEntity5 GetPage()
    {
        return new CadSunEntity();
    }
}
