/// <summary>
/// Exposes an IResolver2 and whether it is ready.
/// </summary>
internal interface IResolverHolder
{
    IResolver2 Resolver();

    bool IsReady();
}
