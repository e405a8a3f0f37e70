/*
 * CDR renderer whose draw and end-draw callbacks ignore their arguments and do nothing.
 */
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class NullCdrVisitor : CdrObjectRenderer
{
    internal override void DrawObject(CdrRenderContext context, CdrObject cdrObject)
    {
        // empty
    }

    internal override void EndDrawObject(CdrRenderContext context, CdrObject cdrObject)
    {
        // empty
    }
}
