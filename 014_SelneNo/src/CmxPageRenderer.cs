/*
 * Paints a CMX page by visiting the elements of each visible layer in order, skipping any layer
 * whose name matches one fixed string-table entry.
 */
using SelneNo.FileFormats.Cmx.ObjectModel;

internal sealed class CmxPageRenderer : CmxVisitor<CmxPage>
{
    public CmxPageRenderer(CmxPage page) : base(page)
    {
    }

    public override void Paint(VectorRenderer renderer)
    {
        foreach (CmxLayer current in this.source.Layers)
        {
            if (current.IsVisible && !(current.Name == StringTable.GetString(1522912583)))
            {
                this.VisitElements(renderer, current);
            }
        }
    }
}
