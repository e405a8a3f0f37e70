/// <summary>
/// Supplies a page by returning a new GeometryList on each GetPage call.
/// </summary>
[Label]
internal sealed class DefaultFactory4 : IPageSource
{
  public CadEntity8 GetPage()
  {
    return new GeometryList();
  }
}
