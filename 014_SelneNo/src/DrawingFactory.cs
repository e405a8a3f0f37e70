/// <summary>
/// Page source returning a new BlockStretchActionEntity on every GetPage call.
/// </summary>
[Label]internal sealed class DrawingFactory : IPageSource {

  public DrawingFactory() {
  }

  public CadEntity8 GetPage() {
    return new BlockStretchActionEntity();
  }

}
