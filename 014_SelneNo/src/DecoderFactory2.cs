/// <summary>
/// Each GetPage call returns a new SeqendEntity as the page.
/// </summary>
[Label]
internal sealed class DecoderFactory2 : IPageProvider
{
    public DecoderFactory2()
    {
    }

    public CadEntity5 GetPage()
    {
        return new SeqendEntity();
    }
}
