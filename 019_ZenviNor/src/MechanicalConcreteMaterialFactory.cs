/*
 * Supplies a new IFC2X3 mechanical concrete material properties entity on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class MechanicalConcreteMaterialFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcMechanicalConcreteMaterialProperties2X3();
    }
}
