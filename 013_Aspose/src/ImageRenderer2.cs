/*
 * Draws an image from a record's ExtPenObject onto the state's Graphics: the pixel rectangle built
 * from c, t, n and B is drawn at position llv, v.
 */
using Aspose.Drawing;
internal sealed class ImageRenderer2 : eU3
{
    private readonly pU3 handler;
    public ImageRenderer2()
    {
        this.handler = new pU3(this);
    }
    public override bU3 C1iFd()
    {
        return this.handler;
    }
    protected override void eU3iFd(e1 record, DrawingState state)
    {
        Graphics graphics = state.d<Graphics>();
        ExtPenObject source = record.lly();
        Rectangle destRect = new Rectangle(record.c(), record.t(), record.n(), record.B());
        graphics.DrawImage(source.jkg(state.jrp()), record.llv(), record.v(), destRect, GraphicsUnit.Pixel);
    }
}
