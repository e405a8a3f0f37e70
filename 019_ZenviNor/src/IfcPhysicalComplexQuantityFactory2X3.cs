/*
 * Supplies a new IFC2X3 IfcPhysicalComplexQuantity2X3 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcPhysicalComplexQuantityFactory2X3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcPhysicalComplexQuantity2X3();
    }
}
