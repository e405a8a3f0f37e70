/*
 * Passes only CdrPage objects on to the base RenderTree, and with a state set, only the page whose
 * Id equals its value. Drawing hooks do nothing for the page itself.
 */
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class PageObjectFilter : CdrObjectRenderer
{
    internal override void RenderTree(CdrRenderContext context, CdrObject cdrObject, ToggleState3 state)
    {
        CdrPage page = cdrObject as CdrPage;
        if (page == null)
        {
            return;
        }

        if (state != null && state.GetValue() != page.Id)
        {
            return;
        }

        base.RenderTree(context, cdrObject, state);
    }

    internal override void DrawObject(CdrRenderContext context, CdrObject cdrObject)
    {
    }

    internal override void EndDrawObject(CdrRenderContext context, CdrObject cdrObject)
    {
    }
}
