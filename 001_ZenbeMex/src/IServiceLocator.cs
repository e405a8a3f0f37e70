/// <summary>
/// Resolves services by Type; ServiceFactory builds an object from a provider and an argument
/// array.
/// </summary>
internal interface IServiceLocator
{
    object Resolve(System.Type serviceType);
}

internal delegate object ServiceFactory(System.IServiceProvider provider, object[] arguments);
