[LabelAttribute]
internal sealed class LbkFactory : IPageSource
{
    public LbkFactory()
    {
    }

    /// <returns> the new instance of specific CadEntity class.</returns>
    public CadEntity8 GetPage()
    {
        // Each call returns a new AcmDataEntryBlock. Nothing is cached or shared.
        return new AcmDataEntryBlock();
    }
}
