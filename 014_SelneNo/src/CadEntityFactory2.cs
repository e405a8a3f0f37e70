/// <summary>
/// BlockTableRecord reference block factory
/// </summary>
[LabelAttribute]
internal sealed class CadEntityFactory2 : IPageProvider
{
    public CadEntityFactory2()
    {
    }

    /// <summary>
    /// Create a new BlockTableRecord reference block
    /// </summary>
    public CadEntity5 GetPage()
    {
        return new PolylineEntry();
    }

}
