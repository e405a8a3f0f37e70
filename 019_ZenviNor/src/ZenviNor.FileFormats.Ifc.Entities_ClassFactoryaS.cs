/*
 * Entity provider that returns a new IfcCurrencyRelationship2X3 entity from the IFC2X3 set on
 * every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class CurrencyRelationshipEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCurrencyRelationship2X3();
    }
}
