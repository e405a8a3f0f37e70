/*
 * Provides a single process-wide holder, created in the static constructor, for a storage backend
 * and an engine provider. They start as ProviderHolder and DefaultEngine, and each setter replaces
 * the value for all later callers of Instance.
 */
using System.Runtime.CompilerServices;

internal sealed class ServiceHost 
{
    private static ServiceHost instance;
    private StorageBackend storage;
    private EngineProvider provider;
    static ServiceHost() 
    {
        instance = new ServiceHost();
    }

    private ServiceHost() 
    {
        this.storage = new ProviderHolder();
        this.provider = new DefaultEngine();
    }

    public static ServiceHost Instance() 
    {
        return instance;
    }

    public StorageBackend GetStorage() 
    {
        return this.storage;
    }

    public void SetStorage(StorageBackend storage) 
    {
        this.storage = storage;
    }

    public EngineProvider GetProvider() 
    {
        return this.provider;
    }

    public void SetProvider(EngineProvider provider) 
    {
        this.provider = provider;
    }
}
