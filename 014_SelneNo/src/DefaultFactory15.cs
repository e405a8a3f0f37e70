/// <summary>
/// Implements IPageSource, and every GetPage call returns a new BlockFlipParameters instance.
/// </summary>
[Label]
internal sealed class DefaultFactory15:IPageSource
{
  public CadEntity8 GetPage()
  {
    return new BlockFlipParameters();
  }
}
