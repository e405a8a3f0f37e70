/*
 * Supplies a new IFC2X3 structural analysis model entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class StructuralAnalysisModelFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcStructuralAnalysisModel2X3();
    }
}
