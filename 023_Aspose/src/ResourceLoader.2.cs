internal sealed class ResourceLoader
{
  /// <summary>
  /// Any construction or load attempt goes straight to NotSupportedHelper.d.
  /// </summary>
  public ResourceLoader(ProviderCallback callback, params object[] args) => NotSupportedHelper.d();

  internal oc Load()
  {
    NotSupportedHelper.d();
    return null;
  }
}
