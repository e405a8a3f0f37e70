/*
 * Procedure visitor whose render-context visit passes the context and owner to VisitContainer.
 */
using SelneNo.FileFormats.Cmx.ObjectModel;

internal sealed class CmxProcedureProcessor : CmxVisitor<CmxProcedure>
{
    public override void Visit(CmxRenderContext a)
    {
        VisitContainer(a, owner);
    }
}
