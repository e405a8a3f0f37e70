/// <summary>
/// Contract that returns an object for a requested System.Type, in the same shape as
/// IServiceProvider.
/// </summary>
internal interface IServiceLocator2
{
  object GetService(System.Type serviceType);
}
