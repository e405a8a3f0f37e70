/*
 * Passes each visible layer of the owning page, in order, to VisitContainer, except a layer whose
 * name matches one fixed decoded string.
 */
using SelneNo.FileFormats.Cmx.ObjectModel;

/// <summary>
/// Implements layer rasterization functionality
/// </summary>
internal sealed class PageLayerProcessor : CmxVisitor<CmxPage>
{
    public override void Visit(CmxRenderContext context)
    {
        foreach (CmxLayer layer in this.owner.Layers)
        {
            if (!layer.IsVisible)
            {
                continue;
            }

            if (layer.Name != StringDecoder.DecodeString(312511629))
            {
                this.VisitContainer(context, layer);
            }
        }
    }
}
