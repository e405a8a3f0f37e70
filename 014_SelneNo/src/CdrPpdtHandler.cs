/*
 * Applies a clip path for CdrPpdt objects. UpdateBounds builds the path from the object, stores it
 * on the handler and sets the object's pixel bounds from it. BeginObject later sets that stored
 * path as the renderer's clip, so UpdateBounds has to run first.
 */
using SelneNo.FileFormats.Cdr.Objects;
using Aspose.Rendering;

internal sealed class CdrPpdtHandler : CdrTreeRenderer
{
    private GarmenixPath path;

    public CdrPpdtHandler()
    {
    }

    internal override void BeginObject(CdrRasterizer renderer, CdrObject cdrObject)
    {
        // Until UpdateBounds has built a path, no clip is set.
        if (this.path == null)
        {
            return;
        }

        // The second argument is the negation of IsEnabled; the cast throws InvalidCastException
        // for any object that is not a CdrPpdt.
        renderer.GetOptions().SetClipPath(this.path, !((CdrPpdt)cdrObject).IsEnabled);
    }

    internal override void EndObject(CdrRasterizer renderer, CdrObject cdrObject)
    {
    }

    internal override void UpdateBounds(CdrGraphicObject graphicObject, CdrRasterizer renderer)
    {
        CdrPpdt ppdt = graphicObject as CdrPpdt;
        // Other object types leave the stored path as it was.
        if (ppdt == null)
        {
            return;
        }

        this.path = CdrPathBuilder.BuildPath(ppdt);
        ppdt.BoundsInPixels = CdrPathBuilder.GetBounds(this.path);
    }
}
