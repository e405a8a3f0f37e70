/*
 * A paint handler whose painter calls back into it; its painting step fills the whole Graphics
 * surface with a color read from the paint context.
 */
using System.Drawing;

internal sealed class PaintHandler : PaintHandlerBase
{
    private readonly IPainter painter;

    public PaintHandler()
    {
        this.painter = new HandlerPainter(this);
    }

    public override IPainter Painter
    {
        get
        {
            return this.painter;
        }
    }

    protected override void Paint(PaintContext context, ObjectResolver options)
    {
        options.d<Graphics>().Clear(context.d().jnt());
    }
}
