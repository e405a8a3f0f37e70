/// <summary>
/// ResourceBase subclass with only a public parameterless constructor.
/// </summary>
internal sealed class SyncSource : ResourceBase
{
  public SyncSource()
  {
  }
}
