internal sealed class ResourceLoader
{
  /// <summary>
  /// Any construction or load attempt goes straight to NotSupportedHelper.Throw.
  /// </summary>
  public ResourceLoader(ProviderCallback callback, params object[] args) => NotSupportedHelper.Throw();

  internal oc Load()
  {
    NotSupportedHelper.Throw();
    return null;
  }
}
