/// <summary>
/// Supplies page info by returning a new FeatureFlagStub on every call.
/// </summary>
internal sealed class HandlerFactory : IPageInfoProvider
{
    public HandlerFactory()
    {
        
    }

    public Handler GetPageInfo()
    {
        return new FeatureFlagStub();
    }
}
