/*
 * Returns a fresh IfcFlowInstrumentType4X3 entity from every GetEntity call through
 * IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class FlowInstrumentTypeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcFlowInstrumentType4X3();
    }
}
