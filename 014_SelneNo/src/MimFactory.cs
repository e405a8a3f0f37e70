[LabelAttribute]
internal sealed class MimFactory : IPageProvider
{
    public MimFactory()
    {
    }

    /// <returns> the new instance of specific CadEntity class.</returns>
    public CadEntity5 GetPage()
    {
        // Each call returns a new CadPointEntity. Nothing is cached or shared.
        return new CadPointEntity();
    }
}
