/*
 * Produces a new IfcTransportElementType4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class TransportElementTypeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcTransportElementType4();
    }
}
