/*
 * Supplies a new IFC2X3 telecom address entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class TelecomAddressFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        IIfcEntity entity = new IfcTelecomAddress2X3();
        return entity;
    }
}
