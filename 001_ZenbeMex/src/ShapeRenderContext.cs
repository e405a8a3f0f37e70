/// <summary>
/// Context holder created with Context5 value 1 that carries a render target and an overlay layer;
/// both stay null until their setters run.
/// </summary>
internal sealed class ShapeRenderContext : ContextHolder
{
  private RenderTarget _renderTarget;
  private OverlayLayer _overlay;

  internal ShapeRenderContext()
    : base((Context5) 1)
  {
  }

  internal RenderTarget GetRenderTarget() => this._renderTarget;

  internal void SetRenderTarget(RenderTarget renderTarget) => this._renderTarget = renderTarget;

  internal OverlayLayer GetOverlay() => this._overlay;

  internal void SetOverlay(OverlayLayer overlay) => this._overlay = overlay;
}
