/*
 * Computes bounds over a CMX page by walking every visible layer except one whose name matches a
 * fixed string, and recursing into nested containers. Each object with a spec is handed to the
 * visitor from the spec mapper, which updates the shared corner points and empty flag passed by
 * reference through the whole walk.
 */
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class LayerOutlineVisitor : BoundsCalculator2<CmxPage>
{
    public LayerOutlineVisitor(CmxPage doc)
        : base(doc)
    {
    }

    public override void VisitOutline(CmxOutline outline, ref PointF leftTop, ref PointF rightBottom, ref bool isEmpty)
    {
        foreach (CmxLayer layer in state.Layers)
        {
            if (layer.IsVisible && layer.Name != StringTable.GetString(1522912583))
            {
                VisitContainer(layer, ref leftTop, ref rightBottom, ref isEmpty);
            }
        }
    }

    private void VisitContainer(ICmxContainer parent, ref PointF leftTop, ref PointF rightBottom, ref bool isEmpty)
    {
        foreach (ICmxDocElement elem in parent.Elements)
        {
            if (elem is ICmxContainer)
            {
                VisitContainer((ICmxContainer)elem, ref leftTop, ref rightBottom, ref isEmpty);
            }
            else if (elem is CmxObject)
            {
                CmxObject obj = (CmxObject)elem;
                // Objects without a spec add nothing to the bounds.
                if (obj.ObjectSpec != null)
                {
                    CmxSpecMapper.Create<ICmxObjectSpec>(obj.ObjectSpec).VisitOutline(obj.Outline, ref leftTop, ref rightBottom, ref isEmpty);
                }
            }
        }
    }
}
