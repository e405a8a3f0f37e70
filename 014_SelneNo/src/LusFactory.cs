[Label]
internal sealed class LusFactory : IPageProvider
{
    public CadEntity5 GetPage()
    {
        return new CadDimensionEntity3();
    }
}
