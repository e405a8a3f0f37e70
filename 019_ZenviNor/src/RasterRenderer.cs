/*
 * Draws a palette image into a canvas area. The canvas draws into a fresh bounds state, and the
 * image turns that state's indices into an int array, which the canvas lays out in the target
 * rectangle. The context must be a PaletteImage.
 */
using ZenviNor;

[StringValue]
internal sealed class RasterRenderer : DrawingElementBase
{
    public override void Draw(Rectangle targetRect, RasterCanvas canvas, Point xyMin, Point xyMax)
    {
        PaletteImage paletteImage = (PaletteImage)GetContext();
        BoundsState2 bounds = new BoundsState2();
        canvas.Draw(canvas.__n18bb25ccec122b23cebc0db1(), bounds);
        Pair5<int[], Rectangle> result = paletteImage.__n14c2b68473733df14c871e8a(targetRect, bounds.GetIndices(), xyMin, xyMax);
        canvas.Layout(targetRect, result.GetFirst());
    }
}
