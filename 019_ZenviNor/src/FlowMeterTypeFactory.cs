/*
 * Creates a new, empty IfcFlowMeterType4 entity on each call to GetEntity.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.Types.Primitive;

internal sealed class FlowMeterTypeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcFlowMeterType4();
    }
}
