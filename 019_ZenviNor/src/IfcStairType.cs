/*
 * Creates a fresh IFC4X3 IfcStairType4X3 entity per GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcStairType : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcStairType4X3();
    }
}
