/// <summary>
/// Supplies a new CadRegion on every GetPage call and keeps no state.
/// </summary>
internal class DecoderFactory : IPageProvider
{
    public DecoderFactory()
    {
    }

    public CadEntity5 GetPage()
    {
        return new CadRegion();
    }
}
