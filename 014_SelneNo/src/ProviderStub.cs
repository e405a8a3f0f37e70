/// <summary>
/// LayerData subclass that adds nothing and behaves as its base.
/// </summary>
internal sealed class ProviderStub : LayerData
{
    public ProviderStub()
    {
    }
}
