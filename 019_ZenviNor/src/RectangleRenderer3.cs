/*
 * Renders a region in tiles. Each method builds a new drawer over the shared context and passes
 * it, with the content from stateHolder, to TileWriter2.WriteTiles; they differ only in the drawer
 * used and the options it receives.
 */
using ZenviNor;

internal sealed class RectangleRenderer3 : DrawableBase3
{
    internal override void DrawBounds(Rectangle bounds, IRegionFiller filler)
    {
        RectangleDrawer drawer = new RectangleDrawer(context, filler);
        TileWriter2.WriteTiles(bounds, (IBoundsAware)drawer, (IContentSource)stateHolder.euhp());
    }
    internal override void DrawWithEffects(Rectangle bounds, RenderOptions6 options, IRenderOptions2 renderOptions)
    {
        DrawingSurfaceRenderer renderer = new DrawingSurfaceRenderer(context, renderOptions, options);
        TileWriter2.WriteTiles(bounds, (IBoundsAware)renderer, (IContentSource)stateHolder.euhp());
    }
}
