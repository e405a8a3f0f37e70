/*
 * Renders a CMX procedure by passing the renderer and the base's source to VisitElements.
 */
using SelneNo.FileFormats.Cmx.ObjectModel;

internal sealed class CmxProcedureHandler : CmxVisitor<CmxProcedure>
{
    public CmxProcedureHandler(CmxProcedure value) : base(value)
    {
    }

    public override void Paint(VectorRenderer renderer)
    {
        VisitElements(renderer, source);
    }
}
