/*
 * Forwards each bounds assignment to the handler's Draw, together with the filler given at
 * construction.
 */
using ZenviNor;

internal sealed class RectangleDrawer : IBoundsAware
{
  private readonly IBoundsHandler handler;
  private readonly IRegionFiller filler;

  public RectangleDrawer(IBoundsHandler handler, IRegionFiller filler)
  {
    this.handler = handler;
    this.filler = filler;
  }

  public void SetBounds(Rectangle bounds)
  {
    this.handler.Draw(bounds, this.filler);
  }
}
