/*
 * Gathers a CMX page's extents by walking every visible layer except one whose name matches a
 * decoded string, recursing through nested containers. Each leaf CmxObject that has a spec passes
 * its outline to a handler created from that spec. That call also receives the shared min, max and
 * hasBounds references, so all objects accumulate into the same three variables.
 */
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;
using SelneNo.FileFormats.Cmx.ObjectModel;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

internal sealed class CmxOutlineVisitor : BoundsCalculator3<CmxPage>
{
    public override void AccumulateBounds(CmxOutline outline, ref SelneNo.PointF min, ref SelneNo.PointF max, ref bool hasBounds)
    {
        foreach (CmxLayer layer in CmxObjectContext.Layers)
        {
            if (!layer.IsVisible)
            {
                continue;
            }

            if (layer.Name != StringDecoder.DecodeString(312511629))
            {
                AccumulateContainerBounds(layer, ref min, ref max, ref hasBounds);
            }
        }
    }

    private void AccumulateContainerBounds(ICmxContainer container, ref SelneNo.PointF min, ref SelneNo.PointF max, ref bool hasBounds)
    {
        foreach (ICmxDocElement element in container.Elements)
        {
            // Containers are recursed into before the CmxObject test, so a container itself is
            // never measured as an object.
            if (element is ICmxContainer)
            {
                AccumulateContainerBounds((ICmxContainer)element, ref min, ref max, ref hasBounds);
                continue;
            }

            if (element is CmxObject obj && obj.ObjectSpec != null)
            {
                IdentifierRegistry.CreateIdentifier<ICmxObjectSpec>(obj.ObjectSpec).AccumulateBounds(
                    obj.Outline, ref min, ref max, ref hasBounds);
            }
        }
    }
}
