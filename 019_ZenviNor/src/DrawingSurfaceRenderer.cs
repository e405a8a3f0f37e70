/*
 * Passes each SetBounds rectangle on to a bounds handler, together with the two render option
 * objects captured at construction, so the handler receives the same options on every call.
 */
using ZenviNor;

internal sealed class DrawingSurfaceRenderer : IBoundsAware
{
    private readonly IBoundsHandler boundsHandler;
    private readonly IRenderOptions2 renderOptions;
    private readonly RenderOptions6 renderOptionsOut;

    public DrawingSurfaceRenderer(IBoundsHandler converter, IRenderOptions2 currEldeTix, RenderOptions6 currEldeTixOut)
    {
        this.boundsHandler = converter;
        this.renderOptions = currEldeTix;
        this.renderOptionsOut = currEldeTixOut;
    }

    public void SetBounds(Rectangle r)
    {
        this.boundsHandler.__n65e748f6ab4c4ca69ea6f46b(r, renderOptionsOut, this.renderOptions);
    }
}
