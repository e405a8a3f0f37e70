/*
 * Captures two scalar offsets from a document's point binders and replays them. WriteDocument
 * stores them only when every binder is a corner or first-smooth node. WriteStyle and WriteLayer
 * then emit the stored pair, which stays 0,0 until WriteDocument succeeds.
 */
#pragma warning disable RCS1160 // Abstract type should not have public constructors.
using Aspose.PSD;
using Aspose.PSD.FileFormats.Ai;

internal sealed class AiVersionRecord : IAiDocumentWriter
{
    private float offsetX;
    private float offsetY;

    public float OffsetX()
    {
        return this.offsetX;
    }

    private void SetOffsetX(float value)
    {
        this.offsetX = value;
    }

    public float OffsetY()
    {
        return this.offsetY;
    }

    private void SetOffsetY(float value)
    {
        this.offsetY = value;
    }

    public void WriteDocument(AiDocument document, AiDocumentContext context, string name, AiFormatVersion version, ValueConverter converter)
    {
        IRendererBinder[] kyo = document.wlr(2);
        if (this.AreCornerPoints(kyo))
        {
            // Index 1 supplies X and index 0 supplies Y, so the stored pair is the reverse of
            // array order.
            this.SetOffsetX(((ScalarFilterBase)kyo[1]).GetValue());
            this.SetOffsetY(((ScalarFilterBase)kyo[0]).GetValue());
        }
    }

    public void WriteStyle(IAttributeSetter setter)
    {
        setter.SetAttribute(new PointF(this.OffsetX(), this.OffsetY()));
    }

    private bool AreCornerPoints(IRendererBinder[] points)
    {
        for (int i = 0; i < points.Length; i++)
        {
            // Returns false at the first node of any other type; an empty array passes and yields
            // true.
            if (points[i].hid() != AiNodeType.Corner && points[i].hid() != AiNodeType.SmoothFirst)
            {
                return false;
            }
        }

        return true;
    }

    public void WriteLayer(CanvasContext canvas, IGraphicsState state)
    {
        canvas.SetClipFlag(false);

        canvas.SetZoomX(this.OffsetX());
        canvas.SetZoomY(this.OffsetY());
    }
}
