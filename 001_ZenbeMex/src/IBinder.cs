/// <summary>
/// Binds a resource provider, or binds a key payload and returns a result provider.
/// </summary>
internal interface IBinder
{
    void Bind(IResourceProvider2 provider);

    IResultProvider BindWithResult(KeyPayload payload);
}
