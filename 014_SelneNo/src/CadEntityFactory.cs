/// <summary>
/// Page provider whose GetPage builds a new CadSolid on every call.
/// </summary>
[LabelAttribute]
internal sealed class CadEntityFactory : IPageProvider
{
    public CadEntity5 GetPage()
    {
        return new CadSolid();
    }
}
