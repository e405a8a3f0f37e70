/// <summary>
/// Page provider whose GetPage returns a new DimensionEntity4 on each call.
/// </summary>
[Label]
sealed class MpeFactory : IPageProvider
{
    public MpeFactory() { }

    public CadEntity5 GetPage()
    {
        return new DimensionEntity4();
    }
}
