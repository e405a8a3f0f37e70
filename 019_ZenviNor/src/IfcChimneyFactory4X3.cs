/*
 * Creates a new IfcChimney4X3 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc;
internal sealed class IfcChimneyFactory4X3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcChimney4X3();
    }
}
