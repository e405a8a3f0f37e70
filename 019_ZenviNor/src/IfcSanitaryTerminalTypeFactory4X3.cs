/*
 * Returns a new IfcSanitaryTerminalType4X3 entity from each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc;
internal sealed class IfcSanitaryTerminalTypeFactory4X3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcSanitaryTerminalType4X3();
    }
}
