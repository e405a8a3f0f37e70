/*
 * Returns a fresh IFC4X3 U-shape profile definition entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class UShapeProfileDefFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcUShapeProfileDef4X3();
    }
}
