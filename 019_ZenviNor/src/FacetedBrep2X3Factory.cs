/*
 * Provides a new IfcFacetedBrep2X3 entity object on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc;

internal sealed class FacetedBrep2X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcFacetedBrep2X3();
    }
}
